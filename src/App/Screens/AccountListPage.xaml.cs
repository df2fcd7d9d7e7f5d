/*
 * Shows the Borrowers returned by Borrower.GetAll in a list and sends the user to one create/edit
 * page. The create button opens that page with no query. Selection and the Play menu item add an
 * Edit query value holding the item's code. The delete menu item refuses a Borrower that IsUsed
 * reports as in use, and rebinds the list after a successful delete. Rows whose code equals
 * Result.ADD_NEW_ITEM act as placeholders: selecting them does not navigate, and their taps are
 * marked handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace App.Screens
{
    public sealed partial class AccountListPage : PhoneApplicationPage
    {
        public AccountListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebinds on each Loaded event, so the list reflects the store whenever the page is shown
        /// again.
        /// </summary>
        private void PhoneApplicationPage_Loaded_1(object sender, RoutedEventArgs e)
        {
            AccountList.ItemsSource = Borrower.GetAll();
        }

        private void GoToCreate(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/PageArticleType.xaml", UriKind.Relative));
        }

        private void AccountList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first selected item is used; an empty selection, such as after the source
            // is rebound, does nothing.
            if (AccountList.SelectedItems.Count > 0)
            {
                Borrower selected = (Borrower)AccountList.SelectedItems[0];

                // The ADD_NEW_ITEM entry is a placeholder row, so selecting it does not
                // navigate.
                if (selected.GetCode() != Result.ADD_NEW_ITEM)
                {
                    NavigationService.Navigate(new Uri("/PageArticleType.xaml?Edit=" + selected.GetCode(), UriKind.Relative));
                }
            }
        }

        void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            // The menu item's DataContext is the Borrower of the row that owns the context menu.
            Borrower item = (menuItem as FrameworkElement).DataContext as Borrower;
            // A Borrower still in use is kept, and the user gets a toast instead.
            if (item.IsUsed())
            {
                ToastNotifier.ShowToast(Result.ERROR_BORROWER_USING);
                return;
            }

            item.Delete();
            // After a delete the list is rebound from GetAll, as on load.
            AccountList.ItemsSource = Borrower.GetAll();
        }

        void MenuItem_Click_Play(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Borrower item = (menuItem as FrameworkElement).DataContext as Borrower;
            // Unlike selection, this path does not check for the ADD_NEW_ITEM code before
            // navigating.
            NavigationService.Navigate(new Uri("/PageArticleType.xaml?Edit=" + item.GetCode(), UriKind.Relative));
        }

        private void ListBoxItem_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as Borrower;

            // Marking the tap handled stops it from going further for the placeholder row; other
            // rows are left to the normal selection handling.
            if (item != null && item.GetCode() == Result.ADD_NEW_ITEM)
            {
                e.Handled = true;
            }
        }
    }
}
