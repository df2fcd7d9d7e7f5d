#pragma warning disable 1591

namespace App.Screens
{
    public partial class ManageItemsPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.StackPanel EmptyPanel;
        internal global::System.Windows.Controls.ListBox ItemList;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/ManageItemsPage.xaml", global::System.UriKind.Relative));
            this.EmptyPanel = ((global::System.Windows.Controls.StackPanel)(this.FindName("EmptyPanel")));
            this.ItemList = ((global::System.Windows.Controls.ListBox)(this.FindName("ItemList")));
        }
    }
}

#pragma warning restore 1591
