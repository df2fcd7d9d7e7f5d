using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;

namespace App.Screens
{
    public sealed partial class TransactionChartPage : PhoneApplicationPage
    {
        public TransactionChartPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Both query keys must be present; a missing key makes the indexer throw, and
            // int.Parse throws on a non-numeric lotteryType.
            string issueNo = NavigationContext.QueryString["issueno"];
            string lotteryType = NavigationContext.QueryString["lotteryType"];
            List<ReportRow> investList = ReportBuilder.BuildReport(issueNo, int.Parse(lotteryType));
            TransactionList.ItemsSource = investList;
            PieChart.DataSource = investList;

            // The column chart gets copies with absolute amounts so negative values draw as upward
            // columns, while the list and pie keep the signed rows.
            var flow = new List<ReportRow>();
            foreach (var item in investList)
            {
                var m = new ReportRow();
                m.Amount = Math.Abs(item.Amount);
                m.Name = item.Name;
                flow.Add(m);
            }
            this.SerialChart.DataSource = flow;
        }

        private void TransactionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TransactionList.SelectedItems.Count == 0)
                return;

            ReportRow i = (ReportRow)TransactionList.SelectedItems[0];
            // The row's query text is escaped so characters like & or = cannot split the hm
            // parameter.
            NavigationService.Navigate(new Uri("/OpenResultPage.xaml?hm=" + Uri.EscapeDataString(i.GetQuery()), UriKind.Relative));
        }
    }
}
