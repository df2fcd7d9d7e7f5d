/*
 * Builds a transaction search form whose pickers, date range, amount bounds and note box are
 * turned into one filter string and passed to a results page through navigation. Each list
 * property feeds a picker and puts a blank entry with an empty code first, and SearchButton_Click
 * reads an empty code as no filter for that picker. The amount boxes share a placeholder string
 * that the focus handlers swap in and out, and the search checks skip that placeholder.
 * CategoryPicker_SelectionChanged keeps SubCategoryPicker in step with the chosen category.
 */
namespace App.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;

    public sealed partial class TransactionFilterPage : PhoneApplicationPage
    {
        /// <summary>
        /// Copy of LoanLookup.BillKind with a blank pair added at index 0, so the lookup list
        /// itself is left unchanged. The search uses the pair's Key, and an empty Key means any
        /// kind.
        /// </summary>
        private List<KeyValuePair<string, string>> billKinds;

        public TransactionFilterPage()
        {
            this.billKinds = new List<KeyValuePair<string, string>>(LoanLookup.BillKind);
            this.billKinds.Insert(0, new KeyValuePair<string, string>(string.Empty, StringTable.Get(173580517)));

            // DataContext is set before InitializeComponent, and the kind list is filled before it,
            // so that the picker ItemsSource bindings resolve against this page's list properties.
            this.DataContext = this;
            this.InitializeComponent();

            // The defaults give a range from 2000-01-01 to now. Both dates pass the bounds tests
            // in SearchButton_Click, so a search with untouched dates still adds both date
            // clauses.
            this.StartDatePicker.Value = new DateTime(2000, 1, 1);
            this.EndDatePicker.Value = DateTime.Now;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        public List<KeyValuePair<string, string>> BillKind
        {
            get { return this.billKinds; }
        }

        /// <summary>
        /// Builds a new list on each read: the root categories, with a blank entry inserted at
        /// index 0. The blank's name comes from the same table entry as the other blanks.
        /// </summary>
        public List<Category> CategoryList
        {
            get
            {
                var list = new List<Category>(Category.GetRootItems());

                var blank = new Category();
                blank.SetCode(string.Empty);
                blank.Name = StringTable.Get(173580517);
                list.Insert(0, blank);
                return list;
            }
        }

        /// <summary>
        /// Holds only the blank entry; the real subcategories are put in later by
        /// CategoryPicker_SelectionChanged.
        /// </summary>
        public List<Category> SubCategoryList
        {
            get
            {
                var blank = new Category();
                blank.SetCode(string.Empty);
                blank.Name = StringTable.Get(173580517);

                var list = new List<Category>();
                list.Add(blank);

                return list;
            }
        }

        public List<Account> AccountList
        {
            get
            {
                var list = new List<Account>(Account.GetAll());

                var blank = new Account();
                blank.SetCode(string.Empty);
                blank.Name = StringTable.Get(173580517);
                list.Insert(0, blank);
                return list;
            }
        }

        public List<Member> MemberList
        {
            get
            {
                var list = new List<Member>(Member.GetAll());

                var blank = new Member();
                blank.SetCode(string.Empty);
                blank.Name = StringTable.Get(173580517);
                list.Insert(0, blank);
                return list;
            }
        }

        public List<Borrower> BorrowerList
        {
            get
            {
                var list = new List<Borrower>(Borrower.GetAll());

                var blank = new Borrower();
                blank.SetCode(string.Empty);
                blank.Name = StringTable.Get(173580517);
                list.Insert(0, blank);
                return list;
            }
        }

        private void MemberLink_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri(StringTable.Get(173583903), UriKind.Relative));
        }

        /// <summary>
        /// Focusing a box that shows the placeholder string, compared after trimming, empties the
        /// box for typing.
        /// </summary>
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box.Text.Trim() == StringTable.Get(173582812)) { box.Text = string.Empty; }
        }

        private void BorrowerLink_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri(StringTable.Get(173583911), UriKind.Relative));
        }

        /// <summary>
        /// A box left empty or holding only whitespace gets the placeholder back. That is why the
        /// search compares against the placeholder as well as against empty text.
        /// </summary>
        private void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box.Text.Trim().Length == 0) { box.Text = StringTable.Get(173582812); }
        }

        /// <summary>
        /// A null selection returns early. A blank category resets the subcategory picker to a
        /// fresh list holding only a blank entry. A real category shows its Children directly, with
        /// no blank entry added in front.
        /// </summary>
        private void CategoryPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Category item = (Category)this.CategoryPicker.SelectedItem;
            if (item == null) { return; }
            if (item.GetCode() == string.Empty)
            {
                List<Category> list = new List<Category>();
                var blank = new Category();
                blank.SetCode(string.Empty);
                blank.Name = StringTable.Get(173580517);
                list.Add(blank);
                this.SubCategoryPicker.ItemsSource = list;
            }
            else
            {
                this.SubCategoryPicker.ItemsSource = item.Children;
            }
        }

        /// <summary>
        /// Validates first, then builds the clauses in a fixed order: base clause, bill kind,
        /// dates, amounts, account, category, borrower, member and note.
        /// </summary>
        private void SearchButton_Click(object sender, EventArgs e)
        {
            var clauses = new List<string>();

            // A start after the end, for example 2024-05-01 to 2024-04-01, shows a toast and stops
            // before any navigation.
            if (this.StartDatePicker.Value.Value > this.EndDatePicker.Value.Value)
            {
                ToastNotifier.ShowToast(StringTable.Get(173581074));
                return;
            }

            double min;
            double max;
            // The amounts are compared only when both boxes hold text that is not the placeholder
            // and that parses. For example, min 50 with max 20 stops the search, while min 50 with
            // an empty or unparsable max passes through.
            if (this.MinAmountBox.Text.Trim() != StringTable.Get(173582812) && this.MinAmountBox.Text.Trim() != string.Empty && this.MaxAmountBox.Text.Trim() != StringTable.Get(173582812) && this.MaxAmountBox.Text.Trim() != string.Empty && double.TryParse(this.MinAmountBox.Text.Trim(), out min) && double.TryParse(this.MaxAmountBox.Text.Trim(), out max) && min > max)
            {
                ToastNotifier.ShowToast(StringTable.Get(173581107));
                return;
            }

            var queryString = string.Empty;
            clauses = new List<string>();
            // The first clause is always added, so the joined string is never empty, even when no
            // filter is set.
            clauses.Add(StringTable.Get(173581100));

            var kind = ((KeyValuePair<string, string>)this.BillKindPicker.SelectedItem).Key;
            if (kind.Length > 0) { clauses.Add(StringTable.Get(173581144) + kind + StringTable.Get(173581130)); }

            // A date is added only inside these bounds. A start on or before 1999-01-01, or an end
            // on or after 2037-01-01, leaves that side of the range open. Both dates use the same
            // format string from the table.
            if (this.StartDatePicker.Value.Value > new DateTime(1999, 1, 1))
            {
                clauses.Add(StringTable.Get(173581170) + this.StartDatePicker.Value.Value.ToString(StringTable.Get(173581153)) + StringTable.Get(173581200));
            }

            if (this.EndDatePicker.Value.Value < new DateTime(2037, 1, 1))
            {
                clauses.Add(StringTable.Get(173581215) + this.EndDatePicker.Value.Value.ToString(StringTable.Get(173581153)) + StringTable.Get(173581200));
            }

            // Amounts are written with the invariant culture, so the decimal mark is a dot; for
            // example, 12.5 becomes "12.5". The parsing above uses the current culture.
            double minAmount;
            if (this.MinAmountBox.Text.Trim().Length > 0 && this.MinAmountBox.Text.Trim() != StringTable.Get(173582812) && double.TryParse(this.MinAmountBox.Text.Trim(), out minAmount))
            {
                clauses.Add(StringTable.Get(173581198) + minAmount.ToString(CultureInfo.InvariantCulture));
            }

            double maxAmount;
            if (this.MaxAmountBox.Text.Trim().Length > 0 && this.MaxAmountBox.Text.Trim() != StringTable.Get(173582812) && double.TryParse(this.MaxAmountBox.Text.Trim(), out maxAmount))
            {
                clauses.Add(StringTable.Get(173581223) + maxAmount.ToString(CultureInfo.InvariantCulture));
            }

            var accountId = ((Account)this.AccountPicker.SelectedItem).GetCode();
            if (accountId.Length > 0)
            {
                clauses.Add(StringTable.Get(173581273) + accountId + StringTable.Get(173581260) + accountId + StringTable.Get(173581289));
            }

            // A chosen subcategory wins, and the category clause is added only when the
            // subcategory code is empty.
            var subCategoryId = ((ReportItem)this.SubCategoryPicker.SelectedItem).GetCode();
            var categoryId = ((ReportItem)this.CategoryPicker.SelectedItem).GetCode();
            if (subCategoryId.Length > 0)
            {
                clauses.Add(StringTable.Get(173580823) + subCategoryId + StringTable.Get(173581289));
            }
            else if (categoryId.Length > 0)
            {
                clauses.Add(StringTable.Get(173580813) + categoryId + StringTable.Get(173581289));
            }

            var borrowerId = ((ReportItem)this.BorrowerPicker.SelectedItem).GetCode();
            if (borrowerId.Length > 0)
            {
                clauses.Add(StringTable.Get(173580839) + borrowerId + StringTable.Get(173581289));
            }

            var memberId = ((ReportItem)this.MemberPicker.SelectedItem).GetCode();
            if (memberId.Length > 0)
            {
                clauses.Add(StringTable.Get(173580891) + memberId + StringTable.Get(173581289));
            }

            // The raw text is tested, so a note made only of spaces still adds a clause. Single
            // quotes are doubled before the text is placed into both fragments of the clause.
            if (this.NoteBox.Text.Length > 0)
            {
                var noteText = this.NoteBox.Text.Replace("'", "''");
                clauses.Add(StringTable.Get(173580877) + noteText + StringTable.Get(173580903) + noteText + StringTable.Get(173580935));
            }

            // The clauses are joined with one table separator. Uri.EscapeDataString then escapes
            // the whole string so that it travels as a single value after the page prefix.
            queryString = string.Join(StringTable.Get(173580940), clauses.ToArray());

            this.NavigationService.Navigate(new Uri(StringTable.Get(173583210) + Uri.EscapeDataString(queryString), UriKind.Relative));
        }
    }
}
