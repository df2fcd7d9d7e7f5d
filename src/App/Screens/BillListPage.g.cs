#pragma warning disable 1591

namespace App.Screens
{
    public partial class CategoryTreePage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.ListBox GroupList;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/BillListPage.xaml", global::System.UriKind.Relative));
            this.GroupList = ((global::System.Windows.Controls.ListBox)(this.FindName("GroupList")));
        }
    }
}

#pragma warning restore 1591
