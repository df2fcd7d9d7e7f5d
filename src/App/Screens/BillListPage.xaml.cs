/*
 * Shows a two-level list of groups, each holding leaves that open another page for a group key and
 * a numeric mode. The constructor builds the groups once, and OnNavigatedTo binds them to
 * GroupList. The tap handlers toggle a group open or closed, or navigate from a leaf.
 */
namespace App.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Phone.Controls;

    public sealed partial class CategoryTreePage : PhoneApplicationPage
    {
        /// <summary>
        /// Filled once in the constructor with eight groups, so later navigations rebind the same
        /// instances.
        /// </summary>
        private List<TreeGroup> groups = new List<TreeGroup>();

        public CategoryTreePage()
        {
            this.InitializeComponent();

            // Helper for the leaf lists below. Each leaf carries a display name, the group key of
            // its group and a mode number.
            Func<string, string, int, TreeLeaf> createLeaf = (name, groupKey, mode) =>
            {
                var leaf = new TreeLeaf();
                leaf.Name = name;
                leaf.SetGroupKey(groupKey);
                leaf.SetMode(mode);
                return leaf;
            };

            // The first five groups repeat the same three leaf names with modes 0, 1 and 2, and
            // differ only in group key. The last three groups have two, two and one leaves, and
            // the final group's only leaf uses mode 1.
            this.groups.Add(new TreeGroup { Name = StringTable.Get(173582967), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582948), StringTable.Get(173582993), 0), createLeaf(StringTable.Get(173582979), StringTable.Get(173582993), 1), createLeaf(StringTable.Get(173582984), StringTable.Get(173582993), 2), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583029), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582948), StringTable.Get(173583018), 0), createLeaf(StringTable.Get(173582979), StringTable.Get(173583018), 1), createLeaf(StringTable.Get(173582984), StringTable.Get(173583018), 2), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583061), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582948), StringTable.Get(173583046), 0), createLeaf(StringTable.Get(173582979), StringTable.Get(173583046), 1), createLeaf(StringTable.Get(173582984), StringTable.Get(173583046), 2), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583088), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582948), StringTable.Get(173583073), 0), createLeaf(StringTable.Get(173582979), StringTable.Get(173583073), 1), createLeaf(StringTable.Get(173582984), StringTable.Get(173583073), 2), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583084), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582948), StringTable.Get(173583619), 0), createLeaf(StringTable.Get(173582979), StringTable.Get(173583619), 1), createLeaf(StringTable.Get(173582984), StringTable.Get(173583619), 2), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583628), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582948), StringTable.Get(173583677), 0), createLeaf(StringTable.Get(173582979), StringTable.Get(173583677), 1), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583659), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173582984), StringTable.Get(173583700), 0), createLeaf(StringTable.Get(173583680), StringTable.Get(173583700), 1), }, });

            this.groups.Add(new TreeGroup { Name = StringTable.Get(173583693), Items = new List<TreeLeaf> { createLeaf(StringTable.Get(173583742), StringTable.Get(173583723), 1), }, });
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            this.GroupList.ItemsSource = this.groups;
        }

        /// <summary>
        /// Relies on the item template placing the header TextBlock and the leaf ListBox in one
        /// StackPanel, with the ListBox at child index 1. Each tap switches that list between
        /// collapsed and visible.
        /// </summary>
        private void GroupHeader_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var header = sender as TextBlock;
            var parent = (VisualTreeHelper.GetParent(header) as StackPanel);
            var items = (parent.Children[1] as ListBox);
            if (items.Visibility == System.Windows.Visibility.Collapsed)
            {
                items.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                items.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The target URI is the prefix, the group key, a separator string and the mode number. For
        /// example, the third leaf of the first group sends that group's key and mode 2.
        /// </summary>
        private void Leaf_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            TreeLeaf item = (sender as FrameworkElement).DataContext as TreeLeaf;
            string linkUri = StringTable.Get(173583760) + item.GetGroupKey() + StringTable.Get(173583757) + item.GetMode();
            this.NavigationService.Navigate(new Uri(linkUri, UriKind.Relative));
        }
    }
}
