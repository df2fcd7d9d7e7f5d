/*
 * Adds or edits a category or a subcategory, chosen by the query string, and can delete an
 * existing one. Page_Loaded reads the query once, trims the pivot to the matching form, and fills
 * the boxes and the parent picker. SaveButton_Click and DeleteButton_Click then act on the
 * itemCode, groupCode, isChild and isEdit values it set.
 */
namespace App.Screens
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;

    public sealed partial class EntryEditPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set to true only after Page_Loaded finds an item key, and decides between Update and
        /// Insert on save.
        /// </summary>
        private bool isEdit;
        private string itemCode = string.Empty;
        /// <summary>
        /// Default group key, the same table entry used by the first group in CategoryTreePage. It
        /// is replaced from the query string or from the loaded item.
        /// </summary>
        private string groupCode = StringTable.Get(173582993);
        private bool isChild = false;
        /// <summary>
        /// Guards Page_Loaded so that repeated Loaded events do not reload the boxes or the picker
        /// over the user's input.
        /// </summary>
        private bool isFirstLoad = true;

        public EntryEditPage()
        {
            this.InitializeComponent();
        }

        private void ModePivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // For a subcategory the item key is matched through FindChildByCode, and for a category
            // through FindByCode.
            this.isChild = this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173581540));

            if (this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173582751)))
            {
                if (isFirstLoad)
                {
                    isFirstLoad = false;
                    itemCode = NavigationContext.QueryString[StringTable.Get(173582751)];

                    Category item;
                    if (this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173581540)))
                    {
                        // Editing a subcategory drops the first pivot item, so only the
                        // subcategory form remains. The parent picker lists the categories of the
                        // item's group, and the parent is selected by matching codes.
                        if (this.ModePivot.Items.Count > 1) { this.ModePivot.Items.RemoveAt(0); }
                        item = Category.FindChildByCode(itemCode);
                        groupCode = item.GetGroupCode();
                        this.OwnerPicker.ItemsSource = Category.FilterByCode(groupCode);

                        foreach (var candidate in this.OwnerPicker.Items)
                        {
                            if (((Category)candidate).GetCode() == item.GetParentCode())
                            {
                                this.OwnerPicker.SelectedItem = candidate;
                                break;
                            }
                        }

                        this.MemberNameBox.Text = item.Name;
                        this.MemberDescriptionBox.Text = item.Description;
                    }
                    else
                    {
                        // Editing a category drops the second pivot item instead, leaving only the
                        // category form.
                        if (this.ModePivot.Items.Count > 1) { this.ModePivot.Items.RemoveAt(1); }
                        item = Category.FindByCode(itemCode);
                        groupCode = item.GetGroupCode();
                        this.NameBox.Text = item.Name;
                        this.DescriptionBox.Text = item.Description;
                        this.OwnerPicker.ItemsSource = Category.FilterByCode(groupCode);
                    }

                    isEdit = true;
                }
            }
            else if (isFirstLoad)
            {
                // Adding: the group comes from the query string, and dropping the second app bar
                // button removes delete because nothing exists to delete yet. Done on the first
                // Loaded only, so the parent chosen in the picker's full-screen list stays.
                isFirstLoad = false;
                groupCode = this.NavigationContext.QueryString[StringTable.Get(173583217)];
                this.OwnerPicker.ItemsSource = Category.FilterByCode(groupCode);
                if (this.ApplicationBar.Buttons.Count > 1) { this.ApplicationBar.Buttons.RemoveAt(1); }
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // When adding, the pivot decides, and index 1 is the subcategory form. When editing,
            // only one pivot item is left, so the value from Page_Loaded is kept.
            if (!this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173582751)))
            {
                this.isChild = (this.ModePivot.SelectedIndex == 1);
            }

            Category item;
            if (!this.isChild)
            {
                // An empty name shows a toast and nothing is saved; the same check guards the
                // subcategory form.
                if (NameBox.Text.Length == 0) { ToastNotifier.ShowToast(StringTable.Get(173582726)); return; }

                if (isEdit)
                {
                    item = Category.FindByCode(itemCode);
                }
                else
                {
                    item = new Category();
                }
                item.SetGroupCode(groupCode);
                item.Name = this.NameBox.Text;
                item.Description = this.DescriptionBox.Text;
            }
            else
            {
                if (MemberNameBox.Text.Length == 0) { ToastNotifier.ShowToast(StringTable.Get(173582726)); return; }

                if (isEdit)
                {
                    item = Category.FindChildByCode(itemCode);
                }
                else
                {
                    item = new Category();
                }
                // A subcategory takes its group and its parent from the picked owner, not from
                // groupCode, so a change of parent is saved along with the name.
                var parent = OwnerPicker.SelectedItem as Category;
                item.SetGroupCode(parent.GetGroupCode());
                item.SetParentCode(parent.GetCode());
                item.Name = this.MemberNameBox.Text;
                item.Description = this.MemberDescriptionBox.Text;
            }

            // When editing, the same item object is updated in place; otherwise it is inserted as
            // new.
            if (isEdit)
            {
                item.Update();
            }
            else
            {
                item.Insert();
            }

            NavigationService.GoBack();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Acts on itemCode, which is set only in edit mode. Each check repeats the lookup by
            // code.
            if (!this.isChild)
            {
                // Deleting is refused while bills use the category or it still has children, the
                // latter checked through the loaded Children list.
                if (Category.FindByCode(itemCode).HasTransactions()) { ToastNotifier.ShowToast(StringTable.Get(173582098)); return; }
                if (Category.FindByCode(itemCode).Children.Count > 0) { ToastNotifier.ShowToast(StringTable.Get(173582139)); return; }
                Category.FindByCode(itemCode).Delete();
            }
            else
            {
                // A subcategory is refused only when bills use it; there is no child check at this
                // level.
                if (Category.FindChildByCode(itemCode).HasTransactions()) { ToastNotifier.ShowToast(StringTable.Get(173582098)); return; }
                Category.FindChildByCode(itemCode).Delete();
            }

            this.NavigationService.GoBack();
        }
    }
}
