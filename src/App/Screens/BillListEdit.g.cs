#pragma warning disable 1591

namespace App.Screens
{
    public partial class TransactionFilterPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::Microsoft.Phone.Controls.DatePicker StartDatePicker;
        internal global::Microsoft.Phone.Controls.DatePicker EndDatePicker;
        internal global::System.Windows.Controls.TextBox MinAmountBox;
        internal global::System.Windows.Controls.TextBox MaxAmountBox;
        internal global::Microsoft.Phone.Controls.ListPicker BillKindPicker;
        internal global::Microsoft.Phone.Controls.ListPicker CategoryPicker;
        internal global::Microsoft.Phone.Controls.ListPicker SubCategoryPicker;
        internal global::Microsoft.Phone.Controls.ListPicker AccountPicker;
        internal global::Microsoft.Phone.Controls.ListPicker MemberPicker;
        internal global::Microsoft.Phone.Controls.ListPicker BorrowerPicker;
        internal global::System.Windows.Controls.TextBox NoteBox;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/BillListEdit.xaml", global::System.UriKind.Relative));
            this.StartDatePicker = ((global::Microsoft.Phone.Controls.DatePicker)(this.FindName("StartDatePicker")));
            this.EndDatePicker = ((global::Microsoft.Phone.Controls.DatePicker)(this.FindName("EndDatePicker")));
            this.MinAmountBox = ((global::System.Windows.Controls.TextBox)(this.FindName("MinAmountBox")));
            this.MaxAmountBox = ((global::System.Windows.Controls.TextBox)(this.FindName("MaxAmountBox")));
            this.BillKindPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("BillKindPicker")));
            this.CategoryPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("CategoryPicker")));
            this.SubCategoryPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("SubCategoryPicker")));
            this.AccountPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("AccountPicker")));
            this.MemberPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("MemberPicker")));
            this.BorrowerPicker = ((global::Microsoft.Phone.Controls.ListPicker)(this.FindName("BorrowerPicker")));
            this.NoteBox = ((global::System.Windows.Controls.TextBox)(this.FindName("NoteBox")));
        }
    }
}

#pragma warning restore 1591
