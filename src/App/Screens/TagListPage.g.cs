#pragma warning disable 1591

namespace App.Screens
{
    public partial class TagListPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.ListBox TagList;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/TagListPage.xaml", global::System.UriKind.Relative));
            this.TagList = ((global::System.Windows.Controls.ListBox)(this.FindName("TagList")));
        }
    }
}

#pragma warning restore 1591
