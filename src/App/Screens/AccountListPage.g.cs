#pragma warning disable 1591

namespace App.Screens
{
    public partial class AccountListPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.ListBox AccountList;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/AccountListPage.xaml", global::System.UriKind.Relative));
            this.AccountList = ((global::System.Windows.Controls.ListBox)(this.FindName("AccountList")));
        }
    }
}

#pragma warning restore 1591
