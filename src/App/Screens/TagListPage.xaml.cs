/*
 * Lists the Members from Member.GetAll and opens one create/edit page. That page gets an id query
 * value with the member's code on selection or Edit, and no query from the create button. Delete
 * is refused for a Member that IsInUse reports as used; otherwise the list is rebound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace App.Screens
{
    public sealed partial class TagListPage : PhoneApplicationPage
    {
        public TagListPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Rebinds on each Loaded event so returning to the page shows current data.
            TagList.ItemsSource = Member.GetAll();
        }

        private void GoToCreate(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/CreateFilterPage.xaml", UriKind.Relative));
        }

        private void TagList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // There is no placeholder check here; any selected Member navigates.
            if (TagList.SelectedItems.Count > 0)
            {
                Member selected = (Member)TagList.SelectedItems[0];
                NavigationService.Navigate(new Uri("/CreateFilterPage.xaml?id=" + selected.GetCode(), UriKind.Relative));
            }
        }

        void MenuItem_Click_Delete(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Member item = (menuItem as FrameworkElement).DataContext as Member;
            // A Member in use is kept, and the user is told why by toast.
            if (item.IsInUse())
            {
                ToastNotifier.ShowToast(Result.ERROR_MEMBER_USING);
                return;
            }

            item.Delete();

            // Rebinding from GetAll removes the deleted Member from the list.
            TagList.ItemsSource = Member.GetAll();
        }

        private void MenuItem_Click_Edit(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            Member item = (menuItem as FrameworkElement).DataContext as Member;
            NavigationService.Navigate(new Uri("/CreateFilterPage.xaml?id=" + item.GetCode(), UriKind.Relative));
        }
    }
}
