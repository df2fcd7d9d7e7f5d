#pragma warning disable 1591

namespace App.Screens
{
    public partial class PasswordUnlockPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::PrideMex.Controls.Password PasswordInput;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/PasswordUnlockPage.xaml", global::System.UriKind.Relative));
            this.PasswordInput = ((global::PrideMex.Controls.Password)(this.FindName("PasswordInput")));
        }
    }
}

#pragma warning restore 1591
