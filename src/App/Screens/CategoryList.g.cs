#pragma warning disable 1591

namespace App.Screens
{
    public partial class HelpPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/CategoryList.xaml", global::System.UriKind.Relative));
        }
    }
}

#pragma warning restore 1591
