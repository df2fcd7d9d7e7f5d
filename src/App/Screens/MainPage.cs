/*
 * Shows categories under two pivot tabs, each list filled by filtering categories with its own
 * string-table code. LoadCategories runs on page load and again after each delete, so the lists
 * match the stored data. Add, edit and tap handlers navigate to relative URIs made of a
 * string-table prefix with a code appended. Delete handlers refuse categories that have
 * transactions; only the primary handler also refuses categories with children.
 */
#pragma warning disable 1591

namespace App.Screens
{
    using System;
    
    
    public sealed class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        
        internal System.Windows.Controls.Grid RootGrid;
        internal Microsoft.Phone.Controls.Pivot MainPivot;
        internal System.Windows.Controls.ListBox PrimaryItemsList;
        internal System.Windows.Controls.ListBox SecondaryItemsList;
        /// <summary>
        /// Set by InitializeComponent on its first run, so later calls return early and the markup
        /// is loaded only once.
        /// </summary>
        private bool contentLoaded;
        public MainPage()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Each call rebinds both lists to fresh query results, which is how a deleted category
        /// drops out of view.
        /// </summary>
        private void LoadCategories()
        {
            this.PrimaryItemsList.ItemsSource = Category.FilterByCode(StringTable.Get(173582993));
            this.SecondaryItemsList.ItemsSource = Category.FilterByCode(StringTable.Get(173583018));
        }
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs args)
        {
            this.LoadCategories();
        }
        private void OnAddClick(object sender, System.EventArgs args)
        {
            string code;
            // Index 0 is the primary tab; any other index uses the secondary code, so a new
            // category goes to the tab in view.
            if ((this.MainPivot.SelectedIndex == 0))
            {
                code = StringTable.Get(173582993);
            }
            else
            {
                code = StringTable.Get(173583018);
            }
            // The code is appended directly to the prefix, with nothing added between them.
            base.NavigationService.Navigate(new System.Uri((StringTable.Get(173582321) + code), System.UriKind.Relative));
        }
        private void OnPrimaryDeleteClick(object sender, System.Windows.RoutedEventArgs args)
        {
            // The category is the DataContext of the context-menu item, which is the row the menu
            // was opened on.
            Category category = ((sender as Microsoft.Phone.Controls.MenuItem).DataContext as Category);
            // Transactions are checked before children; the first failed check shows a toast and
            // returns, so nothing is deleted.
            if (category.HasTransactions())
            {
                ToastNotifier.ShowToast(StringTable.Get(173582098));
                return;
            }
            if ((category.Children.Count > 0))
            {
                ToastNotifier.ShowToast(StringTable.Get(173582139));
                return;
            }
            category.Delete();
            this.LoadCategories();
        }
        private void OnPrimaryEditClick(object sender, System.Windows.RoutedEventArgs args)
        {
            Category category = ((sender as Microsoft.Phone.Controls.MenuItem).DataContext as Category);
            // Edit and tap on a primary row go to the same destination.
            base.NavigationService.Navigate(new System.Uri((StringTable.Get(173581840) + category.GetCode()), System.UriKind.Relative));
        }
        private void OnPrimaryItemTap(object sender, System.Windows.Input.GestureEventArgs args)
        {
            Category category = ((sender as System.Windows.Controls.StackPanel).DataContext as Category);
            base.NavigationService.Navigate(new System.Uri((StringTable.Get(173581840) + category.GetCode()), System.UriKind.Relative));
        }
        private void OnSecondaryDeleteClick(object sender, System.Windows.RoutedEventArgs args)
        {
            Category category = ((sender as Microsoft.Phone.Controls.MenuItem).DataContext as Category);
            if (category.HasTransactions())
            {
                ToastNotifier.ShowToast(StringTable.Get(173582098));
                return;
            }
            category.Delete();
            this.LoadCategories();
        }
        private void OnSecondaryEditClick(object sender, System.Windows.RoutedEventArgs args)
        {
            Category category = ((sender as Microsoft.Phone.Controls.MenuItem).DataContext as Category);
            // Secondary rows use a different destination prefix than primary rows.
            base.NavigationService.Navigate(new System.Uri((StringTable.Get(173581873) + category.GetCode()), System.UriKind.Relative));
        }
        private void OnSecondaryItemTap(object sender, System.Windows.Input.GestureEventArgs args)
        {
            // Unlike the primary tap handler, any FrameworkElement sender is accepted here.
            System.Windows.FrameworkElement element = (sender as System.Windows.FrameworkElement);
            Category category = (element.DataContext as Category);
            base.NavigationService.Navigate(new System.Uri((StringTable.Get(173581873) + category.GetCode()), System.UriKind.Relative));
        }
        /// <summary>
        /// Loads the page markup, then fills the four control fields by name; the handlers use
        /// these fields.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri(StringTable.Get(173581913), System.UriKind.Relative));
            this.RootGrid = ((System.Windows.Controls.Grid)(this.FindName(StringTable.Get(173582352))));
            this.MainPivot = ((Microsoft.Phone.Controls.Pivot)(this.FindName(StringTable.Get(173583315))));
            this.PrimaryItemsList = ((System.Windows.Controls.ListBox)(this.FindName(StringTable.Get(173581926))));
            this.SecondaryItemsList = ((System.Windows.Controls.ListBox)(this.FindName(StringTable.Get(173581954))));
        }
    }
}

#pragma warning restore 1591
