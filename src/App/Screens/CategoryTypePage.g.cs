#pragma warning disable 1591

namespace App.Screens
{
    public partial class EntryEditPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::Microsoft.Phone.Controls.Pivot ModePivot;
        internal global::System.Windows.Controls.TextBox NameBox;
        internal global::System.Windows.Controls.TextBox DescriptionBox;
        internal global::System.Windows.Controls.TextBox MemberNameBox;
        internal global::System.Windows.Controls.TextBox MemberDescriptionBox;
        internal global::Microsoft.Phone.Controls.ListPicker OwnerPicker;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/CategoryTypePage.xaml", global::System.UriKind.Relative));
            this.ModePivot = ((global::Microsoft.Phone.Controls.Pivot)(this.FindName("ModePivot")));
            this.NameBox = ((global::System.Windows.Controls.TextBox)(this.FindName("NameBox")));
            this.DescriptionBox = ((global::System.Windows.Controls.TextBox)(this.FindName("DescriptionBox")));
            this.MemberNameBox = ((global::System.Windows.Controls.TextBox)(this.FindName("MemberNameBox")));
            this.MemberDescriptionBox = ((global::System.Windows.Controls.TextBox)(this.FindName("MemberDescriptionBox")));
            this.OwnerPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("OwnerPicker")));
        }
    }
}

#pragma warning restore 1591
