/*
 * Lists the Accounts from Account.GetBalances and routes to one create/edit page. That page is
 * opened with an Edit query value carrying the account's code on selection or Play, and with no
 * query from the create button. Delete is refused for an Account whose HasTransactions is true;
 * otherwise the list is rebound. Rows coded Result.ADD_NEW_ITEM are placeholders that neither
 * navigate nor pass their taps on.
 */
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
            // The list is bound from GetBalances, not a plain list of accounts, and rebinds on
            // every Loaded event.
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
                Account selected = (Account)CategoryList.SelectedItems[0];

                // The ADD_NEW_ITEM placeholder row is not navigable.
                if (selected.GetCode() != Result.ADD_NEW_ITEM)
                {
                    NavigationService.Navigate(new Uri("/PageBudgetItem.xaml?Edit=" + selected.GetCode(), UriKind.Relative));
                }
            }
        }

        void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Account item = (menuItem as FrameworkElement).DataContext as Account;
            // An Account with transactions cannot be deleted; the toast explains why and the list
            // stays unchanged.
            if (item.HasTransactions())
            {
                ToastNotifier.ShowToast(Result.ERROR_ACCOUNT_USING);
                return;
            }

            item.Delete();
            // Rebinding from GetBalances after the delete removes the deleted row from view.
            CategoryList.ItemsSource = Account.GetBalances();
        }

        void MenuItem_Click_Play(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Account item = (menuItem as FrameworkElement).DataContext as Account;
            // The Play menu item skips the ADD_NEW_ITEM check that selection performs.
            NavigationService.Navigate(new Uri("/PageBudgetItem.xaml?Edit=" + item.GetCode(), UriKind.Relative));
        }

        private void ListBoxItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as Account;

            // A tap on the placeholder row is marked handled so it goes no further.
            if (item != null && item.GetCode() == Result.ADD_NEW_ITEM)
            {
                e.Handled = true;
            }
        }
    }
}
