#pragma warning disable 1591

namespace App.Screens
{
    public partial class SyncPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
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
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/SyncPage.xaml", global::System.UriKind.Relative));
            this.ProgressOverlay = ((global::Coding4Fun.Toolkit.Controls.ProgressOverlay)(this.FindName("ProgressOverlay")));
        }
    }
}

#pragma warning restore 1591
