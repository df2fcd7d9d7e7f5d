using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace App.Screens
{
    public sealed partial class CategoryListPage : PhoneApplicationPage
    {
        public CategoryListPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded_1(object sender, RoutedEventArgs e)
        {
            CategoryList.ItemsSource = Account.GetBalances();
        }

        private void GoToCreate(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/PageBudgetItem.xaml", UriKind.Relative));
        }

        private void CategoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CategoryList.SelectedItems.Count > 0)
            {
                Account favoriteSeries = (Account)CategoryList.SelectedItems[0];

                // The ADD_NEW_SERIES placeholder row is not navigable.
                if (favoriteSeries.GetCode() != Result.ADD_NEW_SERIES)
                {
                    NavigationService.Navigate(new Uri("/PageBudgetItem.xaml?Edit=" + favoriteSeries.GetCode(), UriKind.Relative));
                }
            }
        }

        void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Account item = (menuItem as FrameworkElement).DataContext as Account;
            // A category with transactions is refused with a toast and left in place.
            if (item.HasTransactions())
            {
                ToastNotifier.ShowToast(Result.ERROR_SERIES_USING);
                return;
            }

            item.Delete();
            CategoryList.ItemsSource = Account.GetBalances();
        }

        void MenuItem_Click_Play(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Account item = (menuItem as FrameworkElement).DataContext as Account;
            NavigationService.Navigate(new Uri("/PageBudgetItem.xaml?Edit=" + item.GetCode(), UriKind.Relative));
        }

        /// <summary>
        /// Handling the tap on the placeholder row keeps its context menu from opening.
        /// </summary>
        private void ListBoxItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var voteBindTypeMenuItem = (sender as FrameworkElement).DataContext as Account;

            if (voteBindTypeMenuItem != null && voteBindTypeMenuItem.GetCode() == Result.ADD_NEW_SERIES)
            {
                e.Handled = true;
            }
        }
    }
}
