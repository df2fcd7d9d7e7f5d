#pragma warning disable 1591

namespace App.Screens
{
    public partial class RegisterPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.TextBox UserNameBox;
        internal global::System.Windows.Controls.TextBox EmailBox;
        internal global::System.Windows.Controls.PasswordBox PasswordBox;
        internal global::System.Windows.Controls.PasswordBox ConfirmPasswordBox;
        internal global::Coding4Fun.Toolkit.Controls.ProgressOverlay ProgressOverlay;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/RegisterPage.xaml", global::System.UriKind.Relative));
            this.UserNameBox = ((global::System.Windows.Controls.TextBox)(this.FindName("UserNameBox")));
            this.EmailBox = ((global::System.Windows.Controls.TextBox)(this.FindName("EmailBox")));
            this.PasswordBox = ((global::System.Windows.Controls.PasswordBox)(this.FindName("PasswordBox")));
            this.ConfirmPasswordBox = ((global::System.Windows.Controls.PasswordBox)(this.FindName("ConfirmPasswordBox")));
            this.ProgressOverlay = ((global::Coding4Fun.Toolkit.Controls.ProgressOverlay)(this.FindName("ProgressOverlay")));
        }
    }
}

#pragma warning restore 1591
