/*
 * Lists the backups from BackupStore and lets the user create, delete or restore them. Each
 * change, like each navigation to the page, ends in LoadContent, which shows either the list or an
 * empty panel. Delete needs two confirmations and restore one, and each success shows a toast.
 * Tapping a row opens its context menu, which carries the delete and restore items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace App.Screens
{
    public sealed partial class ManageItemsPage : PhoneApplicationPage
    {
        public ManageItemsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reloads on every navigation to the page, including returning from another page.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            LoadContent();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // The new backup appears only after LoadContent re-reads the store.
            BackupStore.CreateBackup();

            LoadContent();
        }

        private void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            // Delete needs two OK answers in a row; cancelling either dialog leaves the backup in
            // place.
            if (MessageBox.Show(Result.DIALOG_CONFIRM_DELETE, Result.DIALOG_DELETE_TITLE, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            if (MessageBox.Show(Result.DIALOG_CONFIRM_DELETE_AGAIN, Result.DIALOG_DELETE_TITLE, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            var menuItem = sender as FrameworkElement;
            BackupItem item = menuItem.DataContext as BackupItem;
            // The file name from the row's BackupItem identifies which backup is removed.
            BackupStore.DeleteBackup(item.GetFileName());
            ToastNotifier.ShowToast(Result.OK_DELETE);

            LoadContent();
        }

        private void MenuItem_Click_Restore(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Result.DIALOG_CONFIRM_RESTORE, Result.DIALOG_RESTORE_TITLE, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return;
            }

            var menuItem = sender as FrameworkElement;
            BackupItem item = menuItem.DataContext as BackupItem;
            // Restore asks for one confirmation only, then reloads the list afterwards.
            BackupStore.RestoreBackup(item.GetFileName());
            ToastNotifier.ShowToast(Result.OK_RESTORE);

            LoadContent();
        }

        void LoadContent()
        {
            // LoadBackups is called twice when backups exist, once for the count and once for the
            // source. When none exist, the old ItemsSource is left in place and only hidden.
            if (BackupStore.LoadBackups().Count > 0)
            {
                ItemList.Visibility = Visibility.Visible;
                EmptyPanel.Visibility = Visibility.Collapsed;
                ItemList.ItemsSource = BackupStore.LoadBackups();
            }
            else
            {
                ItemList.Visibility = Visibility.Collapsed;
                EmptyPanel.Visibility = Visibility.Visible;
            }
        }

        private void ItemPanel_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            UIElement item = sender as UIElement;
            // Tapping a row opens that row's context menu directly, so delete and restore are
            // reachable with a single tap.
            ContextMenu menu = ContextMenuService.GetContextMenu(item);
            if (menu.Parent == null)
            {
                menu.IsOpen = true;
            }
        }
    }
}
