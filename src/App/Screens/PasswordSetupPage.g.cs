#pragma warning disable 1591

namespace App.Screens
{
    public partial class PasswordSetupPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::PrideMex.Controls.Password PasswordInput;
        internal global::System.Windows.Controls.Button ClearButton;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/PasswordSetupPage.xaml", global::System.UriKind.Relative));
            this.PasswordInput = ((global::PrideMex.Controls.Password)(this.FindName("PasswordInput")));
            this.ClearButton = ((global::System.Windows.Controls.Button)(this.FindName("ClearButton")));
        }
    }
}

#pragma warning restore 1591
