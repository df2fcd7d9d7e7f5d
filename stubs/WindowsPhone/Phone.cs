// Stands in for the Windows Phone 8 platform (Microsoft.Phone and the phone toolkit): pages, the
// navigation frame, the application service and the toolkit's controls, headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        public IApplicationBar ApplicationBar { get; set; }

        internal Uri Source;

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    /// <summary>
    /// Opens the page whose XAML stands at a path of the app, keeps the pages left behind for
    /// GoBack, and raises the frame's and the page's navigation events in the phone's order.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        private readonly NavigationService service;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
            PhoneScreen.Frame = this;
        }

        public event NavigatingCancelEventHandler Navigating;

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>
        /// Navigation finishes before this returns, so Navigated, OnNavigatedTo and Loaded all run
        /// inside the call. On the phone, Navigate only starts navigation and those events follow
        /// later.
        /// </summary>
        public bool Navigate(Uri source)
        {
            NavigatingCancelEventArgs navigating = new NavigatingCancelEventArgs(source);
            if (Navigating != null) Navigating(this, navigating);
            if (navigating.Cancel) return false;

            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            PhoneApplicationPage page;
            try
            {
                page = CreatePage(parts[0]);
            }
            catch (Exception ex)
            {
                Exception cause = ex;
                while (cause is TargetInvocationException && cause.InnerException != null) cause = cause.InnerException;
                NavigationFailedEventArgs failed = new NavigationFailedEventArgs(source, cause);
                if (NavigationFailed != null) NavigationFailed(this, failed);
                if (!failed.Handled)
                {
                    Deployment.Current.Dispatcher.BeginInvoke(() => ExceptionDispatchInfo.Capture(cause).Throw());
                }
                return false;
            }

            Dictionary<string, string> query = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
                }
            }
            page.NavigationService = service;
            page.NavigationContext = new NavigationContext(query);
            page.Source = source;

            PhoneApplicationPage current = Content as PhoneApplicationPage;
            if (current != null)
            {
                backStack.Push(current);
            }
            Show(page);
            return true;
        }

        public void GoBack()
        {
            // Going back raises no Navigating event here, so no handler can cancel it as it can on
            // the phone. The page shown again is the instance that was kept, taken from the top of
            // the stack.
            Show(backStack.Pop());
        }

        /// <summary>
        /// Returns nothing in this stub. The phone's RemoveBackEntry returns the JournalEntry it
        /// removed.
        /// </summary>
        public void RemoveBackEntry()
        {
            backStack.Pop();
        }

        /// <summary>
        /// Only the page being shown hears of the navigation. The page being left gets no
        /// OnNavigatingFrom or OnNavigatedFrom call, as it would on the phone.
        /// </summary>
        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            NavigationEventArgs e = new NavigationEventArgs(page, page.Source);
            if (Navigated != null) Navigated(this, e);
            page.NavigatedTo(e);
            page.RaiseLoaded();
        }

        private static PhoneApplicationPage CreatePage(string path)
        {
            Assembly app = Application.Current.GetType().Assembly;
            Stream xaml = app.GetManifestResourceStream(path.TrimStart('/'));
            if (xaml == null)
            {
                throw new InvalidOperationException("No XAML was found at the location '" + path + "'.");
            }
            string className;
            using (xaml)
            {
                className = XElement.Load(xaml).Attribute(XamlLoader.X + "Class").Value;
            }
            return (PhoneApplicationPage)Activator.CreateInstance(app.GetType(className, true));
        }
    }

    public class PhoneTextBox : TextBox
    {
        public string Hint { get; set; }
    }

    public class WrapPanel : Panel
    {
    }

    public class Pivot : Selector
    {
        internal override bool AlwaysSelects
        {
            get { return true; }
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class ListPicker : Selector
    {
        public static readonly DependencyProperty ItemCountThresholdProperty = new DependencyProperty();

        internal override bool AlwaysSelects
        {
            get { return true; }
        }
    }

    public class DatePicker : Control
    {
        public DatePicker()
        {
            Value = DateTime.Now.Date;
        }

        public DateTime? Value { get; set; }
    }

    public class ContextMenu : ItemsControl
    {
        internal FrameworkElement Owner;

        public bool IsOpen { get; set; }

        internal override FrameworkElement InheritanceParent
        {
            get { return base.InheritanceParent ?? Owner; }
        }
    }

    public class MenuItem : ButtonBase
    {
        public object Header { get; set; }
    }

    public static class ContextMenuService
    {
        private static readonly DependencyProperty ContextMenuProperty = new DependencyProperty();

        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            value.Owner = element as FrameworkElement;
            element.SetValue(ContextMenuProperty, value);
        }
    }

    public static class TiltEffect
    {
        private static readonly List<Type> tiltableItems = new List<Type>();

        public static IList<Type> TiltableItems
        {
            get { return tiltableItems; }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>The app's lifetime events, raised by the phone shell that hosts it.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
            State = new Dictionary<string, object>();
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// Only Launching and Closing have raisers here. Activated and Deactivated are never raised
        /// in this stub, so handlers for tombstoning and resuming do not run.
        /// </summary>
        internal void RaiseLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }

        internal void RaiseClosing()
        {
            if (Closing != null) Closing(this, new ClosingEventArgs());
        }
    }

    public interface IApplicationBar
    {
        IList Buttons { get; }
    }

    public class ApplicationBar : IApplicationBar, IAddChild
    {
        private readonly List<object> buttons = new List<object>();

        public IList Buttons
        {
            get { return buttons; }
        }

        void IAddChild.AddChild(object child)
        {
            buttons.Add(child);
        }
    }

    public class ApplicationBarIconButton
    {
        public ApplicationBarIconButton()
        {
            IsEnabled = true;
        }

        public string Text { get; set; }

        public bool IsEnabled { get; set; }

        public event EventHandler Click;

        internal void RaiseClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Navigation
{
    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack
        {
            get { return frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }

        public void RemoveBackEntry()
        {
            frame.RemoveBackEntry();
        }
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }

        public Uri Uri { get; private set; }
    }

    public class NavigatingCancelEventArgs : EventArgs
    {
        public NavigatingCancelEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }

        public bool Cancel { get; set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }

        public Exception Exception { get; private set; }

        public bool Handled { get; set; }
    }

    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);
}

namespace Coding4Fun.Toolkit.Controls
{
    public class ToastPrompt
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public double FontSize { get; set; }

        public Orientation TextOrientation { get; set; }

        public TextWrapping TextWrapping { get; set; }

        public void Show()
        {
            PhoneScreen.Report("toast", Title == null ? Message : Title + ": " + Message);
        }
    }

    /// <summary>While one is shown the page waits for work to come back, and the shell waits too.</summary>
    public class ProgressOverlay : ContentControl
    {
        public void Show()
        {
            Visibility = Visibility.Visible;
            PhoneScreen.Waiting.Add(this);
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
            PhoneScreen.Waiting.Remove(this);
        }
    }
}

namespace AmCharts.Windows.QuickCharts
{
    public class PieChart : Control
    {
        public IEnumerable DataSource { get; set; }
    }

    public class SerialChart : Control
    {
        private readonly List<ColumnGraph> graphs = new List<ColumnGraph>();

        public IEnumerable DataSource { get; set; }

        public IList<ColumnGraph> Graphs
        {
            get { return graphs; }
        }
    }

    public class ColumnGraph : DependencyObject
    {
    }
}
