#pragma warning disable 1591

namespace App.Screens
{
    public partial class CategoryListPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.ListBox CategoryList;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/CategoryListPage.xaml", global::System.UriKind.Relative));
            this.CategoryList = ((global::System.Windows.Controls.ListBox)(this.FindName("CategoryList")));
        }
    }
}

#pragma warning restore 1591
