#pragma warning disable 1591

namespace App.Screens
{
    public partial class TransactionChartPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal global::System.Windows.Controls.ListBox TransactionList;
        internal global::AmCharts.Windows.QuickCharts.PieChart PieChart;
        internal global::AmCharts.Windows.QuickCharts.SerialChart SerialChart;
        private bool contentLoaded;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/VBDCPT;component/App/Screens/TransactionChartPage.xaml", global::System.UriKind.Relative));
            this.TransactionList = ((global::System.Windows.Controls.ListBox)(this.FindName("TransactionList")));
            this.PieChart = ((global::AmCharts.Windows.QuickCharts.PieChart)(this.FindName("PieChart")));
            this.SerialChart = ((global::AmCharts.Windows.QuickCharts.SerialChart)(this.FindName("SerialChart")));
        }
    }
}

#pragma warning restore 1591
