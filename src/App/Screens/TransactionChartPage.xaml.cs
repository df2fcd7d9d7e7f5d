/*
 * Builds report rows from two query values and shows them three ways. The list and the pie chart
 * get the signed rows as built. The serial chart gets copies with absolute amounts. Selecting a
 * list row opens a results page with that row's query string, escaped.
 */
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
            // int.Parse throws on a non-numeric period.
            string kind = NavigationContext.QueryString["issueno"];
            string period = NavigationContext.QueryString["lotteryType"];
            // The first value is passed through as text and the second parsed as an int before
            // ReportBuilder.BuildReport produces the rows.
            List<ReportRow> rows = ReportBuilder.BuildReport(kind, int.Parse(period));
            TransactionList.ItemsSource = rows;
            PieChart.DataSource = rows;

            // The serial chart gets copies holding only Name and the absolute Amount, so -120
            // becomes 120 there, while the list and pie chart keep the signed value.
            var columns = new List<ReportRow>();
            foreach (var item in rows)
            {
                var column = new ReportRow();
                column.Amount = Math.Abs(item.Amount);
                column.Name = item.Name;
                columns.Add(column);
            }
            this.SerialChart.DataSource = columns;
        }

        private void TransactionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TransactionList.SelectedItems.Count == 0)
                return;

            ReportRow row = (ReportRow)TransactionList.SelectedItems[0];
            // EscapeDataString keeps characters such as & or = in the row's query from breaking
            // the hm value.
            NavigationService.Navigate(new Uri("/OpenResultPage.xaml?hm=" + Uri.EscapeDataString(row.GetQuery()), UriKind.Relative));
        }
    }
}
