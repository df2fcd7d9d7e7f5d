/*
 * Screens of a Windows Phone app, plus the application object that routes navigation between them.
 * Each page loads its own XAML in InitializeComponent and looks up its named elements there; all
 * other members assume those lookups have already run. The pages read and write the shared
 * AppSettings singleton and call static helpers such as Account, Borrower, DataBootstrap and
 * LoanLookup. LoginPage and PhoneApp share one flag, "NeedNavigateToDetail", through
 * PhoneApplicationService state. LoginPage writes it, and PhoneApp reads it to decide whether a
 * navigation to the login page is redirected to the start page. Two value converters pick a brush
 * and a short title for each Transaction in list bindings.
 */
namespace App.Screens
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using Coding4Fun.Toolkit.Controls;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>
    /// Login form whose values are stored in AppSettings, not checked against any service.
    /// </summary>
    public sealed class LoginPage : PhoneApplicationPage
    {
        // Fields
        internal Grid LayoutRoot;
        internal StackPanel ContentPanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid FormGrid;
        internal TextBlock UsernameLabel;
        internal TextBox UsernameBox;
        internal TextBlock PasswordLabel;
        internal PasswordBox PasswordBox;
        internal CheckBox RememberCheckBox;
        /// <summary>
        /// OnNavigatedTo collapses this button whenever a stored user account is non-empty.
        /// </summary>
        internal Button ClearButton;
        internal TextBlock NoteText;

        // Methods
        public LoginPage()
        {
            // Must run before any field below is read, since the fields stay null until
            // InitializeComponent has found them in the loaded XAML.
            this.InitializeComponent();
        }

        private void OnSaveClick(object sender, EventArgs e)
        {
            // The cast from the nullable IsChecked to bool expects the box to hold true or false.
            // The three setters only stage values; Save persists them all at once.
            AppSettings.Instance().SetLoggedIn((bool)this.RememberCheckBox.IsChecked);
            AppSettings.Instance().SetUserAccount(this.UsernameBox.Text);
            AppSettings.Instance().SetPassword(this.PasswordBox.Password);
            AppSettings.Instance().Save();
            // A "Home" query key means the page was opened through the login redirect, so the flag
            // set here lets PhoneApp's Navigating handler allow the next navigation to the login
            // page instead of sending it to the start page.
            if (base.NavigationContext.QueryString.ContainsKey("Home"))
            {
                PhoneApplicationService.Current.State["NeedNavigateToDetail"] = true;
            }
            // Returns to the page that opened this one instead of pushing a new page on the back
            // stack.
            base.NavigationService.GoBack();
        }

        /// <summary>
        /// Runs on every arrival, so the form always shows the values most recently saved in
        /// AppSettings, including after returning from RegisterPage.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            this.RememberCheckBox.IsChecked = AppSettings.Instance().IsLoggedIn();
            this.UsernameBox.Text = AppSettings.Instance().GetUserAccount();
            this.PasswordBox.Password = AppSettings.Instance().GetPassword();
            // An empty stored account (length 0) leaves the button visible; any stored account
            // hides it for the rest of this page instance, because nothing here makes it visible
            // again.
            if (AppSettings.Instance().GetUserAccount().Length > 0)
            {
                this.ClearButton.Visibility = Visibility.Collapsed;
            }
        }

        private void OnRegisterClick(object sender, RoutedEventArgs e)
        {
            // The path is relative to the application package root.
            base.NavigationService.Navigate(new Uri("/App/Screens/RegisterPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// The contentLoaded flag makes repeated calls do nothing, so the XAML is loaded only once
        /// per instance. FindName returns null for a name the XAML lacks, and each cast throws if
        /// the element has a different type.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/PageLogin.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.ContentPanel = (StackPanel)base.FindName("ContentPanel");
                this.ApplicationTitle = (TextBlock)base.FindName("tbTitle");
                this.PageTitle = (TextBlock)base.FindName("Copyright");
                this.FormGrid = (Grid)base.FindName("ContentGrid");
                this.UsernameLabel = (TextBlock)base.FindName("tbDanger");
                this.UsernameBox = (TextBox)base.FindName("txtPhone");
                this.PasswordLabel = (TextBlock)base.FindName(StringTable.Get(173582435));
                this.PasswordBox = (PasswordBox)base.FindName("txtPassword");
                this.RememberCheckBox = (CheckBox)base.FindName("cbxAutoLogin");
                this.ClearButton = (Button)base.FindName("btnLogin");
                this.NoteText = (TextBlock)base.FindName(StringTable.Get(173582482));
            }
        }

        // Fields
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;

    /// <summary>
    /// Static page that only loads its XAML and looks up five layout elements; it has no behaviour
    /// of its own.
    /// </summary>
    public sealed class AboutPage : PhoneApplicationPage
    {
        // Fields
        internal Grid LayoutRoot;
        internal StackPanel ContentPanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid FormGrid;

        // Methods
        public AboutPage()
        {
            // Same one-time XAML load as the other pages; the fields are null until it returns.
            this.InitializeComponent();
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/AddArticleType.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.ContentPanel = (StackPanel)base.FindName("ContentPanel");
                this.ApplicationTitle = (TextBlock)base.FindName("tbTitle");
                this.PageTitle = (TextBlock)base.FindName("Copyright");
                this.FormGrid = (Grid)base.FindName("ContentGrid");
            }
        }

        // Fields
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Navigation;
    using PrideMex.Controls;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;

    /// <summary>
    /// Application object: it creates the root frame, installs global error and navigation
    /// handlers, and shows the frame after the first navigation completes.
    /// </summary>
    public sealed class PhoneApp : Application
    {

        // Methods
        public PhoneApp()
        {
            // Subscribed first so that exceptions raised during the remaining setup already reach
            // Application_UnhandledException.
            base.UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(this.Application_UnhandledException);
            this.InitializeComponent();
            // Creates the root frame; it must come before any GetRootFrame call, which returns
            // null until then.
            this.InitializePhoneApplication();
            if (Debugger.IsAttached)
            {
                // While a debugger is attached, idle detection is turned off so the phone does not
                // lock the screen during a debug session.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
            // Adds the two button types to the tilt effect's list, so they get the tilt animation
            // on press.
            Microsoft.Phone.Controls.TiltEffect.TiltableItems.Add(typeof(IconButton));
            Microsoft.Phone.Controls.TiltEffect.TiltableItems.Add(typeof(DetailButton));

            // Depends on InitializePhoneApplication having set rootFrame; moved above that call,
            // this line would dereference null.
            this.GetRootFrame().Navigating += new NavigatingCancelEventHandler(this.RootFrame_Navigating);

        }
        /// <summary>
        /// Set exactly once, by InitializePhoneApplication; null before that call.
        /// </summary>
        private PhoneApplicationFrame rootFrame;

        public PhoneApplicationFrame GetRootFrame()
        {
            return this.rootFrame;
        }

        private void SetRootFrame(PhoneApplicationFrame frame)
        {
            this.rootFrame = frame;
        }

        void RootFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // The check is a substring match on the whole URI, so a query string after
            // "/PageLogin.xaml" still matches.
            if (e.Uri.ToString().Contains("/PageLogin.xaml"))
            {
                // With no stored account (empty string), the login page always opens.
                if (AppSettings.Instance().GetUserAccount().Length > 0)
                {
                    bool needNavigateToDetail = false;
                    // A missing key counts as false, so redirecting is the default once an account
                    // exists.
                    if (PhoneApplicationService.Current.State.ContainsKey("NeedNavigateToDetail"))
                    {
                        needNavigateToDetail = (bool)PhoneApplicationService.Current.State["NeedNavigateToDetail"];
                    }

                    if (!needNavigateToDetail)
                    {
                        // Cancelling stops the login page; the start page is then opened through
                        // the dispatcher, so the new navigation begins after this handler returns
                        // rather than during the cancelled one.
                        e.Cancel = true;
                        this.GetRootFrame().Dispatcher.BeginInvoke(new Action(this.NavigateToStart));
                    }
                }
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // On a fresh launch, default data is seeded through DataBootstrap.SeedIfMissing;
            // ResetPage calls DataBootstrap.Bootstrap instead.
            DataBootstrap.SeedIfMissing();
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // Breaks into the debugger only when one is attached; otherwise the failure is
                // ignored.
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Shows the message followed directly by the stack trace, with no separator between
            // them.
            MessageBox.Show(e.ExceptionObject.Message + e.ExceptionObject.StackTrace);
            // Marking the exception handled keeps the application running after the message box
            // closes instead of letting it terminate.
            e.Handled = true;
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void InitializePhoneApplication()
        {
            // The flag prevents a second frame and duplicate handlers if the method is called
            // again.
            if (!this.phoneApplicationInitialized)
            {
                this.SetRootFrame(new PhoneApplicationFrame());
                // The handler is attached before any navigation, so the frame becomes the root
                // visual as soon as the first page has loaded.
                this.GetRootFrame().Navigated += new NavigatedEventHandler(this.CompleteInitializePhoneApplication);
                this.GetRootFrame().NavigationFailed += new NavigationFailedEventHandler(this.RootFrame_NavigationFailed);
                this.phoneApplicationInitialized = true;
            }
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // The frame is assigned only once it has content, so no empty frame is shown during
            // startup.
            if (base.RootVisual != this.GetRootFrame())
            {
                base.RootVisual = this.GetRootFrame();
            }
            // Unsubscribing makes this a one-time step; delegate equality compares target and
            // method, so the new delegate removes the one added earlier.
            this.GetRootFrame().Navigated -= new NavigatedEventHandler(this.CompleteInitializePhoneApplication);
        }

        /// <summary>
        /// Loads the application XAML once; later calls see contentLoaded and return.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/App.xaml", UriKind.Relative));
            }
        }

        private void NavigateToStart()
        {
           // Target of the redirect in RootFrame_Navigating; always queued through the dispatcher
           // from there.
           this.GetRootFrame().Navigate(new Uri("/PageStastics.xaml", UriKind.Relative));
        }

        // Fields
        private bool phoneApplicationInitialized;
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using Coding4Fun.Toolkit.Controls;
    using Microsoft.Phone.Controls;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    /// <summary>
    /// Page that, after two confirmations, rebuilds the app's data on a background thread while an
    /// overlay is shown.
    /// </summary>
    public sealed class ResetPage : PhoneApplicationPage
    {
        // Fields
        internal Grid LayoutRoot;
        internal StackPanel ContentPanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid FormGrid;
        internal TextBlock StatusText;
        internal Button ResetButton;
        internal ProgressOverlay ProgressOverlay;
        internal TextBlock ProgressText;

        // Methods
        public ResetPage()
        {
            this.InitializeComponent();
        }

        private void OnResetClick(object sender, RoutedEventArgs e)
        {
            // Both prompts must return OK; cancelling either one leaves the data untouched, and
            // the second prompt is only shown after the first is accepted.
            if ((MessageBox.Show(StringTable.Get(173576474), StringTable.Get(173576495), MessageBoxButton.OKCancel) == MessageBoxResult.OK) && (MessageBox.Show(StringTable.Get(173576542), StringTable.Get(173576495), MessageBoxButton.OKCancel) == MessageBoxResult.OK))
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(this.OnResetWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnResetCompleted);
                // The overlay is shown and the button disabled before the worker starts, so a
                // second tap cannot start a parallel reset.
                this.ProgressOverlay.Visibility = Visibility.Visible;
                this.ResetButton.IsEnabled = false;
                // OnResetWork runs on a pool thread; OnResetCompleted is raised back on the UI
                // thread, which is why it may touch controls.
                worker.RunWorkerAsync();
            }
        }

        private void OnResetCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // ResetButton is not re-enabled here; after one reset only its content changes.
            this.ProgressOverlay.Visibility = Visibility.Collapsed;
            ToastNotifier.ShowToast(StringTable.Get(173576551));
            this.ResetButton.Content = StringTable.Get(173576596);
        }

        private void OnResetWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread, so it must not touch controls. The one-second pause keeps
            // the overlay visible even when Bootstrap finishes quickly.
            Thread.Sleep(1000);
            DataBootstrap.Bootstrap();
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/PageExit.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.ContentPanel = (StackPanel)base.FindName("ContentPanel");
                this.ApplicationTitle = (TextBlock)base.FindName("tbTitle");
                this.PageTitle = (TextBlock)base.FindName("Copyright");
                this.FormGrid = (Grid)base.FindName("ContentGrid");
                this.StatusText = (TextBlock)base.FindName("tbDanger");
                this.ResetButton = (Button)base.FindName("btnDelete");
                this.ProgressOverlay = (ProgressOverlay)base.FindName("ApplicationStatus");
                this.ProgressText = (TextBlock)base.FindName("tPassword");
            }
        }

        // Fields
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;

    /// <summary>
    /// Add and edit form for Borrower records, with the mode chosen by the query string.
    /// </summary>
    public sealed class ItemEditPage : PhoneApplicationPage
    {

        // Fields
        private bool isEditing;
        /// <summary>
        /// Empty until OnLoaded reads the "Edit" key; OnSave and OnDelete look the record up again
        /// by this id.
        /// </summary>
        private string editId;
        internal Grid LayoutRoot;
        internal StackPanel ContentPanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid FormGrid;
        internal TextBlock NameLabel;
        internal TextBlock DescriptionLabel;
        internal TextBox NameBox;
        internal TextBox DescriptionBox;

        // Methods
        public ItemEditPage() { this.editId = string.Empty; this.InitializeComponent(); }

        /// <summary>
        /// An "Edit" key in the query string that names a stored account puts the page in edit
        /// mode; an empty or unknown one leaves a save to add a new account.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (base.NavigationContext.QueryString.ContainsKey("Edit"))
            {
                this.editId = base.NavigationContext.QueryString["Edit"];
                if (!string.IsNullOrEmpty(this.editId))
                {
                    Borrower borrower = Borrower.Find(this.editId);
                    if (borrower != null)
                    {
                        this.NameBox.Text = borrower.Name;
                        this.DescriptionBox.Text = borrower.Description;
                        this.isEditing = true;
                    }
                }
            }
            else
            {
                // Without an "Edit" key, the second application bar button is removed, which
                // assumes the bar holds at least two buttons.
                base.ApplicationBar.Buttons.RemoveAt(1);
            }
        }

        private void OnSave(object sender, EventArgs e)
        {
            // An empty name (length 0) is rejected with a toast, and the page stays open.
            if (this.NameBox.Text.Length == 0) { ToastNotifier.ShowToast(StringTable.Get(173582726)); } else
            {
                Borrower borrower;
                if (this.isEditing)
                {
                    // In edit mode the record is fetched again by id instead of being kept from
                    // OnLoaded, so the edits are applied to a fresh copy.
                    borrower = Borrower.Find(this.editId);
                } else borrower = new Borrower();

                borrower.Name = this.NameBox.Text;
                borrower.Description = this.DescriptionBox.Text;
                if (this.isEditing)
                {
                    // Update changes the existing record; Insert adds a new one, and the choice
                    // follows isEditing as set in OnLoaded.
                    borrower.Update();
                }
                else
                {
                    borrower.Insert();
                }
                base.NavigationService.GoBack();
            }
        }

        private void OnDelete(object sender, EventArgs e)
        {
            // A borrower that is still in use is not deleted; the user gets a toast instead.
            if (Borrower.Find(this.editId).IsUsed())
            {
                ToastNotifier.ShowToast(StringTable.Get(173581364));

            }
            else
            {
                // The record is looked up again by the same editId before Delete; the page returns
                // only after deleting.
                Borrower.Find(this.editId).Delete();
                base.NavigationService.GoBack();
            }
        }

        /// <summary>
        /// One-time XAML load; NameBox and DescriptionBox must be found here before OnLoaded fills
        /// them.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/PageArticleType.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.ContentPanel = (StackPanel)base.FindName("ContentPanel");
                this.ApplicationTitle = (TextBlock)base.FindName("tbTitle");
                this.PageTitle = (TextBlock)base.FindName("Copyright");
                this.FormGrid = (Grid)base.FindName("ContentGrid");
                this.NameLabel = (TextBlock)base.FindName("tbDanger");
                this.DescriptionLabel = (TextBlock)base.FindName("tbName");
                this.NameBox = (TextBox)base.FindName("txtName");
                this.DescriptionBox = (TextBox)base.FindName("txtDescription");
            }
        }

        // Fields
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using AmCharts.Windows.QuickCharts;
    using Coding4Fun.Toolkit.Controls;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Navigation;

    /// <summary>
    /// Feedback form that checks a phone number and a message, then posts both to the loan service
    /// and reports the result with a toast.
    /// </summary>
    public sealed class FeedbackPage : PhoneApplicationPage
    {
        // Fields
        internal Grid LayoutRoot;
        internal StackPanel ContentPanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid FormGrid;
        internal TextBlock PhoneLabel;
        internal TextBox PhoneBox;
        internal TextBlock BodyLabel;
        internal TextBox BodyBox;
        internal TextBlock HintText;
        internal ProgressOverlay SendingOverlay;
        internal TextBlock SendingText;

        // Methods
        public FeedbackPage()
        {
            this.InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
               // The phone box is prefilled with the number saved by the last send that passed the
               // phone check.
               this.PhoneBox.Text = AppSettings.Instance().GetPhone();
        }

        private void OnSendClick(object sender, EventArgs e)
        {
            // The phone number is trimmed before validation and before
            // it is stored.
            string phone =PhoneBox.Text.Trim();

            string message =this.BodyBox.Text;
            // An invalid number stops here, before anything is saved or sent.
            if (!Utility.IsValidPhone(phone))
            {
               ToastNotifier.ShowToast(StringTable.Get(173586631)); 
                return ;
            }
            // The number is saved before the message is checked, so a valid number is kept even
            // when the message is then rejected as too short.
            AppSettings.Instance().SetPhone(phone);
            AppSettings.Instance().Save();

            // The message is not trimmed, and spaces count: 19 characters are rejected, 20 pass.
            if (message.Length < 20)
            {
                ToastNotifier.ShowToast(StringTable.Get(173586682));
                return;
}
            // Both handlers are attached before SendPost, so neither completion nor failure can be
            // missed.
            WebRequestClient client = new WebRequestClient();
            client.AddCompleted(new EventHandler<MessageEventArgs>(this.OnSendCompleted));
            client.AddFailed(new EventHandler<EventArgs>(this.OnSendFailed));
            client.GetFormData().Add("SuggestByBar", phone);
            // This field holds a fixed prefix joined directly to the phone number, while
            // SuggestByBar holds the bare number.
            client.GetFormData().Add("SuggestContent", StringTable.Get(173587259) + phone);
            client.GetFormData().Add("SuggestMessage", message);
            // The endpoint is the shared service base URL plus "/SuggestAdd".
            client.SendPost(LoanLookup.ServiceUrl() + "/SuggestAdd");
            (base.ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = false;
            // The first application bar button stays disabled until OnSendCompleted or
            // OnSendFailed enables it again, which blocks duplicate posts.
            this.SendingOverlay.Show();
        }

        private void OnSendFailed(object sender, EventArgs e)
        {
            this.SendingOverlay.Hide();
            // The message text is kept on failure, so the user can send again without retyping.
            ToastNotifier.ShowToast(StringTable.Get(173587320));
            (base.ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = true;
        }

        private void OnSendCompleted(object sender, MessageEventArgs e)
        {
            this.SendingOverlay.Hide();
            ToastNotifier.ShowToast(StringTable.Get(173587351));
            // Only the message is cleared after success; the phone number stays for the next send.
            BodyBox.Text = string.Empty;
            (base.ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = true;
        }

        /// <summary>
        /// One-time XAML load; PhoneBox, BodyBox and SendingOverlay must exist before the
        /// navigation and send handlers use them.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/PageSuggest.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.ContentPanel = (StackPanel)base.FindName("ContentPanel");
                this.ApplicationTitle = (TextBlock)base.FindName("tbTitle");
                this.PageTitle = (TextBlock)base.FindName("Copyright");
                this.FormGrid = (Grid)base.FindName("ContentGrid");
                this.PhoneLabel = (TextBlock)base.FindName("tbDanger");
                this.PhoneBox = (TextBox)base.FindName("txtCaption");
                this.BodyLabel = (TextBlock)base.FindName(StringTable.Get(173582482));
                this.BodyBox = (TextBox)base.FindName("txtContent");
                this.HintText = (TextBlock)base.FindName(StringTable.Get(173582435));
                this.SendingOverlay = (ProgressOverlay)base.FindName("ApplicationStatus");
                this.SendingText = (TextBlock)base.FindName("tPassword");
            }
        }

        // Fields
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using Microsoft.Phone.Controls;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    /// <summary>
    /// Add and edit form for Account records, with a kind chosen in a ListPicker and an amount
    /// parsed from text.
    /// </summary>
    public sealed class AccountEditPage : PhoneApplicationPage
    {

        // Fields
        private bool isEditing;
        private string editId;
        /// <summary>
        /// Loaded can fire again when the picker's full-screen list closes; this flag limits setup
        /// to the first Loaded event.
        /// </summary>
        private bool firstLoad;
        internal Grid LayoutRoot;
        internal StackPanel ContentPanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid FormGrid;
        internal TextBlock NameLabel;
        internal TextBlock AmountLabel;
        internal TextBlock KindLabel;
        internal TextBlock DescriptionLabel;
        internal TextBox NameBox;
        internal TextBox AmountBox;
        internal TextBox DescriptionBox;
        internal ListPicker KindPicker;

        // Methods
        public AccountEditPage()
        {
            // Empty until OnLoaded reads the "Edit" key.
            this.editId = string.Empty;
            this.firstLoad = true;
            this.InitializeComponent();
            // Passing a threshold of 10 makes the picker switch to a full-screen list once it
            // holds more than ten kinds.
            this.KindPicker.SetValue(ListPicker.ItemCountThresholdProperty, 10);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (base.NavigationContext.QueryString.ContainsKey("Edit"))
            {
                if (this.firstLoad)
                {
                    this.firstLoad = false;
                    this.editId = base.NavigationContext.QueryString["Edit"];
                    // The kind list is loaded whether or not the record is found, so OnSave
                    // always has a kind to read.
                    this.KindPicker.ItemsSource = LoanLookup.GetAccountKinds();
                    if (!string.IsNullOrEmpty(this.editId))
                    {
                        Account account = Account.FindByCode(this.editId);
                        if (account != null)
                        {
                            this.NameBox.Text = account.Name;
                            // Amount is written with the current culture's format, the same
                            // culture that double.TryParse in OnSave reads back.
                            this.AmountBox.Text = account.Amount.ToString();
                            this.DescriptionBox.Text = account.Description;
                            foreach (KeyValuePair<string, string> pair in this.KindPicker.Items)
                            {
                                // The picker is matched by key, so the stored kind must equal one
                                // of the keys returned by GetAccountKinds.
                                if (pair.Key == account.GetKind())
                                {
                                    this.KindPicker.SelectedItem = pair;
                                    break;
                                }
                            }
                            // Only a found record is edited; else a save adds a new one.
                            this.isEditing = true;
                        }
                    }
                    // Later Loaded events in edit mode skip everything, so returning from the
                    // picker's list does not reset the form.
                    return;
                }
            }
            else if (this.firstLoad)
            {
                // Filled on the first Loaded only, as in edit mode, so the choice made in the
                // picker's full-screen list stays.
                this.firstLoad = false;
                this.KindPicker.ItemsSource = LoanLookup.GetAccountKinds();
                // Add mode drops the second application bar button, which assumes there are at
                // least two.
                base.ApplicationBar.Buttons.RemoveAt(1);
            }
        }

        private void OnSave(object sender, EventArgs e)
        {
            if (this.NameBox.Text.Length == 0)
            {
                // An empty name (length 0) blocks saving with a toast; the other fields are not
                // checked.
                ToastNotifier.ShowToast(StringTable.Get(173582726));
            }
            else
            {
                Account item;
                if (this.isEditing)
                {
                    // In edit mode the account is fetched again by code, so the changes go onto a
                    // fresh copy.
                    item = Account.FindByCode(this.editId);
                }
                else
                {
                    item = new Account();
                }
                item.Name = this.NameBox.Text;
                // SelectedItem must not be null here; the cast to KeyValuePair throws if no
                // kind is selected.
                item.SetKind(((KeyValuePair<string, string>)this.KindPicker.SelectedItem).Key);
                double result = 0.0;
                // A failed parse leaves result at 0, so "abc" or an empty box saves an amount of
                // 0, and "0.00" also parses to 0.
                double.TryParse(this.AmountBox.Text, out result);
                item.Amount = result;
                item.Description = this.DescriptionBox.Text;
                if (this.isEditing)
                {
                    item.Update();
                }
                else
                {
                    // New accounts are stored with Save, existing ones with Update, chosen by
                    // isEditing from OnLoaded.
                    item.Save();
                }
                base.NavigationService.GoBack();
            }
        }

        private void OnDelete(object sender, EventArgs e)
        {
            // An account that still has transactions cannot be deleted.
            if (Account.FindByCode(this.editId).HasTransactions()) { ToastNotifier.ShowToast(StringTable.Get(173582779)); } else
            {
                // The account is looked up again by code before Delete; the page returns only
                // after deleting.
                Account.FindByCode(this.editId).Delete();
                base.NavigationService.GoBack();
            }
        }

        private void AmountBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the box only when it holds exactly "0.00" after trimming, so a real amount
            // such as "0.50" is kept for editing.
            if (this.AmountBox.Text.Trim() == "0.00") { this.AmountBox.Text = string.Empty; }
        }

        private void AmountBox_LostFocus(object sender, RoutedEventArgs e)
        {
          // An empty or whitespace-only box is reset to "0.00" when focus leaves it, so the field
          // never stays blank.
          if (this.AmountBox.Text.Trim().Length == 0) {  this.AmountBox.Text = "0.00";}
        }

        /// <summary>
        /// One-time XAML load; KindPicker must be found here, because the constructor sets its
        /// threshold right after this call.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/PageBudgetItem.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.ContentPanel = (StackPanel)base.FindName("ContentPanel");
                this.ApplicationTitle = (TextBlock)base.FindName("tbTitle");
                this.PageTitle = (TextBlock)base.FindName("Copyright");
                this.FormGrid = (Grid)base.FindName("ContentGrid");
                this.NameLabel = (TextBlock)base.FindName("tbDanger");
                this.AmountLabel = (TextBlock)base.FindName(StringTable.Get(173582435));
                this.KindLabel = (TextBlock)base.FindName(StringTable.Get(173582482));
                this.DescriptionLabel = (TextBlock)base.FindName("tbName");
                this.NameBox = (TextBox)base.FindName("txtName");
                this.AmountBox = (TextBox)base.FindName("txtAmount");
                this.DescriptionBox = (TextBox)base.FindName("txtDescription");
                this.KindPicker = (ListPicker)base.FindName("ddUnit");
            }
        }

        // Fields
        private bool contentLoaded;
    }
}

namespace App.Screens
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Binding converter that colours a Transaction by its kind: red for expense, green for income,
    /// gray for transfer, yellow for any other kind.
    /// </summary>
    public sealed class TransactionColorConverter : IValueConverter
    {
        // Methods
        public TransactionColorConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Red is also the result when the value is not a Transaction, for example null.
            SolidColorBrush brush = new SolidColorBrush(Colors.Red);
            Transaction data = value as Transaction;
            if (data != null)
            {
                // Here GetType is Transaction's own method returning a TransactionKind, not
                // object.GetType.
                if (data.GetType() == TransactionKind.Expense)
                {
                    brush = new SolidColorBrush(Colors.Red);
                }
                else if (data.GetType() == TransactionKind.Income)
                {
                    brush = new SolidColorBrush(Colors.Green);
                }
                else if (data.GetType() == TransactionKind.Transfer)
                {
                    brush = new SolidColorBrush(Colors.Gray);
                }
                else
                {
                    brush = new SolidColorBrush(Colors.Yellow);
                }
            }
            return brush;
        }

        /// <summary>
        /// Returns its input unchanged; this binding is only used one way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

namespace App.Screens
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Binding converter that builds a short list title for a Transaction from its kind and its
    /// related category, subcategory, payee or borrower.
    /// </summary>
    public sealed class TransactionTitleConverter : IValueConverter
    {
        // Methods
        public TransactionTitleConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-Transaction value, including null, leaves this empty, which yields an empty
            // title.
            string str = string.Empty;
            Transaction data = value as Transaction;
            if (data != null)
            {
                // For spending and income the title reads subcategory, separator, category, with a
                // fixed placeholder string used for whichever part is null.
                if ((data.GetType() == TransactionKind.Expense) || (data.GetType() == TransactionKind.Income))
                {
                    if (data.GetCategory() != null)
                    {
                        str = data.GetCategory().Name;
                    }
                    else
                    {
                        str = StringTable.Get(173584196);
                    }
                    if (data.GetSubcategory() != null)
                    {
                        str = data.GetSubcategory().Name + StringTable.Get(173581797) + str;
                    }
                    else
                    {
                        // A missing subcategory puts the placeholder directly before the category,
                        // with no separator between them.
                        str = StringTable.Get(173584196) + str;
                    }
                }
                else if (data.GetType() == TransactionKind.Transfer)
                {
                    // A transfer title is a fixed prefix followed by either the separator and the
                    // payee name or a fixed fallback string.
                    str = StringTable.Get(173581331);
                    if (data.GetPayee() != null)
                    {
                        str = str + StringTable.Get(173581797) + data.GetPayee().Name;
                    }
                    else
                    {
                        str = str + StringTable.Get(173581336);
                    }
                }
                else
                {
                    // Any other kind is treated as a loan: the kind's name, lower-cased, is looked
                    // up in LoanLookup.LoanKind, and an unknown kind gives an empty prefix.
                    if (LoanLookup.LoanKind.ContainsKey(data.GetType().ToString().ToLower()))
                    {
                        str = LoanLookup.LoanKind[data.GetType().ToString().ToLower()];
                    }
                    else
                    {
                        str = string.Empty;
                    }
                    if (data.GetBorrower() != null)
                    {
                        str = str + StringTable.Get(173581797) + data.GetBorrower().Name;
                    }
                    else
                    {
                        str = str + StringTable.Get(173581336);
                    }
                }
            }
            // Titles over 12 characters are cut to the first 12 plus "...": a 20-character title
            // becomes 15 characters, while one of exactly 12 is left alone.
            if (str.Length > 12)
            {
                str = str.Substring(0, 12) + "...";
            }
            return str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

namespace App.Screens
{
    using AmCharts.Windows.QuickCharts;
    using Microsoft.Phone.Controls;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Navigation;

    /// <summary>
    /// Start page that shows a menu of summary entries and clears the navigation history whenever
    /// it is reached.
    /// </summary>
    public sealed class HomePage : PhoneApplicationPage
    {
        // Fields
        internal Grid LayoutRoot;
        internal ScrollViewer MenuScrollViewer;
        internal WrapPanel MenuPanel;
        internal ListBox MenuList;

        // Methods
        public HomePage()
        {
            this.InitializeComponent();
            // The handler subscribed here has an empty body.
            base.Loaded += new RoutedEventHandler(this.OnLoaded);
        }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Removing every back entry makes this page the bottom of the stack, so Back from here
            // leaves the app instead of returning to an earlier page.
            while (base.NavigationService.CanGoBack)
            {
                base.NavigationService.RemoveBackEntry();
            }
            // The list is rebuilt on every arrival, so the dates and counts below reflect the
            // current day and data.
            List<MenuEntry> list = new List<MenuEntry>();

            // The first entry embeds today's date, formatted with a format string from
            // StringTable, between two fixed strings.
            list.Add(MenuFactory.GetOne(StringTable.Get(173576035), StringTable.Get(173576040) + DateTime.Today.ToString(StringTable.Get(173581153)) + StringTable.Get(173581200)));
            // The second entry is built the same way, with AddDays(-1.0) giving yesterday's date.
            list.Add(MenuFactory.GetOne(StringTable.Get(173576088), StringTable.Get(173576040) + DateTime.Today.AddDays(-1.0).ToString(StringTable.Get(173581153)) + StringTable.Get(173581200)));
            // The entry's second line wraps Utility.SpendCount between two fixed strings; the next
            // entry does the same with IncomeCount.
            list.Add(MenuFactory.GetOne("支出类型过滤", string.Concat(StringTable.Get(173586969), Utility.SpendCount(), StringTable.Get(173586953))));
            list.Add(MenuFactory.GetOne("收入类型过滤", string.Concat(StringTable.Get(173586969), Utility.IncomeCount(), StringTable.Get(173586953))));
            // The current year appears twice, each time between fixed strings; string.Concat with
            // an object array converts the integers to text.
            list.Add(MenuFactory.GetOne(StringTable.Get(173582984), string.Concat(new object[] { StringTable.Get(173576069), DateTime.Today.Year, StringTable.Get(173586977), DateTime.Today.Year, StringTable.Get(173576116) })));

            this.MenuList.ItemsSource = list;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Expects the tapped element's parent to be a StackPanel whose second child is a ListBox;
        /// each tap switches that list between visible and collapsed.
        /// </summary>
        private void OnHeaderTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            StackPanel panel = VisualTreeHelper.GetParent(sender as FrameworkElement) as StackPanel;
            ListBox box = panel.Children[1] as ListBox;
            if (box.Visibility == Visibility.Visible) { box.Visibility = Visibility.Collapsed; } else { box.Visibility = Visibility.Visible; }
        }

        /// <summary>
        /// One-time XAML load; MenuList must be found here before OnNavigatedTo sets its
        /// ItemsSource.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
            }
            else
            {
                this.contentLoaded = true;
                Application.LoadComponent(this, new Uri("/VBDCPT;component/PageStastics.xaml", UriKind.Relative));
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
                this.MenuScrollViewer = (ScrollViewer)base.FindName("myGridBus");
                this.MenuPanel = (WrapPanel)base.FindName("myListBus");
                this.MenuList = (ListBox)base.FindName("exlist");
            }
        }

        // Fields
        private bool contentLoaded;
    }
}
