/*
 * Holds four phone pages: a category picker, a member editor, a transaction list and a transaction
 * editor. The transaction editor opens the category picker, which stores the tapped Category in
 * PhoneApplicationService state under a key and goes back. The editor's Loaded handler then reads
 * that entry and removes it. Both edit pages read an id from the query string under the same key;
 * when the key is present they go into edit mode and later call Update rather than Insert. Each
 * page's InitializeComponent loads its markup once and fills its control fields by name.
 */
#pragma warning disable 1591

using System.Linq;

namespace App.Screens
{
	/// <summary>
	/// Shows the categories that match a code passed in the query string, and hands the tapped
	/// category back to the previous page through application state.
	/// </summary>
	public sealed class CategoryPickerPage : global::Microsoft.Phone.Controls.PhoneApplicationPage
	{

		internal global::System.Windows.Controls.Grid RootGrid;

		internal global::System.Windows.Controls.StackPanel HeaderPanel;

		internal global::System.Windows.Controls.TextBlock TitleText;

		internal global::System.Windows.Controls.TextBlock DetailText;

		internal global::System.Windows.Controls.ListBox CategoryList;

		/// <summary>
		/// Guards InitializeComponent so the markup is loaded and the fields are looked up only
		/// once per page instance.
		/// </summary>
		private bool contentLoaded;

		public CategoryPickerPage()
		{
			// The control fields stay null until this runs, so every handler depends on it having
			// completed.
			this.InitializeComponent();
		}

		protected override void OnNavigatedTo(global::System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);
			// Without the query key the ItemsSource is left unchanged; with it, the list is
			// replaced on every navigation to the page.
			if (this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173583217)))
			{
				this.CategoryList.ItemsSource = Category.FilterByCode(this.NavigationContext.QueryString[StringTable.Get(173583217)]);
			}
		}

		/// <summary>
		/// Toggles the list under a group header, relying on the template placing the header
		/// directly in a StackPanel whose child at index 1 is that ListBox.
		/// </summary>
		private void OnGroupHeaderClick(object sender, global::System.Windows.Input.MouseButtonEventArgs args)
		{
			global::System.Windows.Controls.TextBlock header = sender as global::System.Windows.Controls.TextBlock;
			global::System.Windows.Controls.StackPanel panel = global::System.Windows.Media.VisualTreeHelper.GetParent(header) as global::System.Windows.Controls.StackPanel;
			global::System.Windows.Controls.ListBox children = panel.Children[1] as global::System.Windows.Controls.ListBox;
			// Only Collapsed switches to Visible; any other visibility switches to Collapsed.
			if (children.Visibility == global::System.Windows.Visibility.Collapsed)
			{
				children.Visibility = global::System.Windows.Visibility.Visible;
			}
			else
			{
				children.Visibility = global::System.Windows.Visibility.Collapsed;
			}
		}

		private void OnCategoryTap(object sender, global::System.Windows.Input.GestureEventArgs args)
		{
			// The tapped TextBlock's DataContext is the Category bound to that row.
			Category category = (sender as global::System.Windows.Controls.TextBlock).DataContext as Category;
			// TransactionEditPage.OnPageLoaded looks for this same key, copies the category into
			// the active pivot's category box and removes the entry.
			global::Microsoft.Phone.Shell.PhoneApplicationService.Current.State[StringTable.Get(173584355)] = category;
			// Returns to the page in the back stack that opened the picker, whose Loaded handler
			// then applies the stored category.
			this.NavigationService.GoBack();
		}

		/// <summary>
		/// Loads the page markup from a relative URI and binds each named element to its field; the
		/// guard makes repeat calls do nothing.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			global::System.Windows.Application.LoadComponent(this, new global::System.Uri(StringTable.Get(173582015), global::System.UriKind.Relative));
			this.RootGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173582352));
			this.HeaderPanel = (global::System.Windows.Controls.StackPanel)this.FindName(StringTable.Get(173582343));
			this.TitleText = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582390));
			this.DetailText = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582383));
			this.CategoryList = (global::System.Windows.Controls.ListBox)this.FindName(StringTable.Get(173582026));
		}
	}
}

namespace App.Screens
{
	/// <summary>
	/// Adds a member or edits an existing one. Whether the query string carries an id key decides
	/// the mode and which application bar buttons remain.
	/// </summary>
	public sealed class MemberEditPage : global::Microsoft.Phone.Controls.PhoneApplicationPage
	{

		/// <summary>
		/// Set only in OnPageLoaded; OnSaveClick uses it to choose between FindById with Update and
		/// a new Member with Insert.
		/// </summary>
		private bool isEditing;

		internal global::System.Windows.Controls.Grid ContentGrid;

		internal global::System.Windows.Controls.StackPanel TitlePanel;

		internal global::System.Windows.Controls.TextBlock PageTitle;

		internal global::System.Windows.Controls.TextBlock PageSubtitle;

		internal global::System.Windows.Controls.Grid DetailsGrid;

		internal global::System.Windows.Controls.TextBlock NameLabel;

		internal global::System.Windows.Controls.TextBlock DescriptionLabel;

		internal global::System.Windows.Controls.TextBox NameBox;

		internal global::System.Windows.Controls.TextBox DescriptionBox;

		private bool contentLoaded;

		/// <summary>
		/// Stays empty until OnPageLoaded copies the query value; OnDeleteClick looks the member up
		/// by this id.
		/// </summary>
		private string memberId = string.Empty;

		public MemberEditPage()
		{
			this.InitializeComponent();
		}

		private void OnPageLoaded(object sender, global::System.Windows.RoutedEventArgs args)
		{
			// Uses the same query key as TransactionEditPage for the record id.
			if (this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173582751)))
			{
				this.memberId = this.NavigationContext.QueryString[StringTable.Get(173582751)];
				// With an empty value nothing is loaded into the boxes, but edit mode is still set
				// below.
				if (!string.IsNullOrEmpty(this.memberId))
				{
					Member member = Member.FindById(this.memberId);
					if (member != null)
					{
						this.NameBox.Text = member.Name;
						this.DescriptionBox.Text = member.Description;
					}
				}
				// Edit mode is set whenever the key is present, whether or not a member was found.
				this.isEditing = true;
				return;
			}
			// Without the key, the application bar button at index 1 is removed, so a new member's
			// page shows only the remaining buttons.
			this.ApplicationBar.Buttons.RemoveAt(1);
		}

		private void OnSaveClick(object sender, global::System.EventArgs args)
		{
			// Only a zero-length name is refused; a name of spaces passes because the text is not
			// trimmed.
			if (this.NameBox.Text.Length == 0)
			{
				ToastNotifier.ShowToast(StringTable.Get(173582726));
				return;
			}
			Member member;
			if (this.isEditing)
			{
				// In edit mode the stored member is fetched again by id, so the saved name and
				// description replace its current values.
				member = Member.FindById(this.memberId);
			}
			else
			{
				member = new Member();
			}
			member.Name = this.NameBox.Text;
			member.Description = this.DescriptionBox.Text;
			if (this.isEditing)
			{
				member.Update();
			}
			else
			{
				member.Insert();
			}
			// Goes back only after Update or Insert has returned.
			this.NavigationService.GoBack();
		}

		private void OnDeleteClick(object sender, global::System.EventArgs args)
		{
			// A member that IsInUse reports as in use is not deleted; a toast is shown and the
			// page stays open.
			if (Member.FindById(this.memberId).IsInUse())
			{
				ToastNotifier.ShowToast(StringTable.Get(173575682));
				return;
			}
			Member.FindById(this.memberId).Delete();
			this.NavigationService.GoBack();
		}

		/// <summary>
		/// The first four names are looked up with the same keys as on the other pages.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			global::System.Windows.Application.LoadComponent(this, new global::System.Uri(StringTable.Get(173575723), global::System.UriKind.Relative));
			this.ContentGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173582352));
			this.TitlePanel = (global::System.Windows.Controls.StackPanel)this.FindName(StringTable.Get(173582343));
			this.PageTitle = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582390));
			this.PageSubtitle = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582383));
			this.DetailsGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173582431));
			this.NameLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582412));
			this.DescriptionLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582465));
			this.NameBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173582512));
			this.DescriptionBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173582508));
		}
	}
}

namespace App.Screens
{
	/// <summary>
	/// Lists transactions grouped by day, appending them to the bound collection in pages of 15 as
	/// the list is scrolled to its end.
	/// </summary>
	public sealed class TransactionListPage : global::Microsoft.Phone.Controls.PhoneApplicationPage
	{

		/// <summary>
		/// Counts the pages already appended; the next page starts at pageIndex * 15.
		/// </summary>
		private int pageIndex;

		internal global::System.Windows.Controls.Grid HeaderGrid;

		internal global::System.Windows.Controls.StackPanel TitlePanel;

		internal global::System.Windows.Controls.TextBlock PageTitle;

		internal global::System.Windows.Controls.TextBlock PageSubtitle;

		internal global::System.Windows.Controls.Grid FooterGrid;

		internal global::System.Windows.Controls.ListBox EntryList;

		private bool contentLoaded;

		/// <summary>
		/// The collection bound to EntryList; it only grows between reloads.
		/// </summary>
		private global::System.Collections.ObjectModel.ObservableCollection<DailyBills> visibleEntries = new global::System.Collections.ObjectModel.ObservableCollection<DailyBills>();

		/// <summary>
		/// The full grouped result from the last reload; pages are copied from here into
		/// visibleEntries.
		/// </summary>
		private global::System.Collections.Generic.List<DailyBills> allEntries = new global::System.Collections.Generic.List<DailyBills>();

		/// <summary>
		/// Kept across navigations, because it is overwritten only when the query string carries
		/// the key.
		/// </summary>
		private string filterKey = string.Empty;

		public TransactionListPage()
		{
			this.InitializeComponent();
		}

		private void OnPageLoaded(object sender, global::System.Windows.RoutedEventArgs args)
		{
		}

		/// <summary>
		/// Every arrival clears and rebuilds the list, so returning from an edit page shows the
		/// stored data afresh.
		/// </summary>
		protected override void OnNavigatedTo(global::System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);
			if (this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173581614)))
			{
				this.filterKey = this.NavigationContext.QueryString[StringTable.Get(173581614)];
			}
			// Cleared first so LoadEntries, which appends, does not add the first page a second
			// time.
			this.visibleEntries.Clear();
			this.EntryList.ItemsSource = this.visibleEntries;
			this.LoadEntries();
		}

		private void LoadEntries()
		{
			// The grouping and filtering happen in Transaction.GroupByDate; this page only slices
			// the result.
			this.allEntries = Transaction.GroupByDate(this.filterKey);
			// Reset so the first LoadNextPage starts at index 0.
			this.pageIndex = 0;
			this.LoadNextPage();
		}

		private void LoadNextPage()
		{
			int pageSize = 15;
			// With pageIndex 1 and 20 entries the loop adds indexes 15 to 19 and stops at Count;
			// once all entries are shown, later calls add nothing.
			for (int index = this.pageIndex * pageSize; index < (this.pageIndex + 1) * pageSize && index < this.allEntries.Count; index++)
			{
				this.visibleEntries.Add(this.allEntries[index]);
			}
			// Advanced even when nothing was added, so calls past the end keep adding nothing.
			this.pageIndex++;
			global::System.Console.WriteLine(StringTable.Get(173581662));
		}

		private void OnListMouseMove(object sender, global::System.Windows.Input.MouseEventArgs args)
		{
			// The ScrollViewer sits inside the ListBox template, so it is searched for on every
			// move.
			global::System.Windows.Controls.ScrollViewer scrollViewer = FindChild<global::System.Windows.Controls.ScrollViewer>(this.EntryList);
			if (scrollViewer == null)
			{
				throw new global::System.InvalidOperationException(StringTable.Get(173581689));
			}
			// Fires within one unit of the bottom. With a ScrollableHeight of 800, an offset of
			// 799.5 loads the next page. A list too short to scroll has ScrollableHeight 0, and
			// offset 0 > -1 holds, so each move calls LoadNextPage.
			if (scrollViewer.VerticalOffset > scrollViewer.ScrollableHeight - 1)
			{
				this.LoadNextPage();
			}
		}

		/// <summary>
		/// Breadth-first search of the visual tree below root that returns the first child that is
		/// a T, or null when none is found; root itself is never tested.
		/// </summary>
		private static T FindChild<T>(global::System.Windows.DependencyObject root) where T : class
		{
			global::System.Collections.Generic.Queue<global::System.Windows.DependencyObject> queue = new global::System.Collections.Generic.Queue<global::System.Windows.DependencyObject>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				global::System.Windows.DependencyObject current = queue.Dequeue();
				// Children are visited from the last index to the first, so among siblings the
				// later one wins.
				for (int index = global::System.Windows.Media.VisualTreeHelper.GetChildrenCount(current) - 1; 0 <= index; index--)
				{
					global::System.Windows.DependencyObject child = global::System.Windows.Media.VisualTreeHelper.GetChild(current, index);
					T match = child as T;
					if (match != null)
					{
						return match;
					}
					// Only children that are not a T are queued, because the search returns at the
					// first match.
					queue.Enqueue(child);
				}
			}
			return null;
		}

		private void OnFirstButtonClick(object sender, global::System.EventArgs args)
		{
			this.NavigationService.Navigate(new global::System.Uri(StringTable.Get(173581670), global::System.UriKind.Relative));
		}

		private void OnSecondButtonClick(object sender, global::System.EventArgs args)
		{
			this.NavigationService.Navigate(new global::System.Uri(StringTable.Get(173581727), global::System.UriKind.Relative));
		}

		private void OnEntryTap(object sender, global::System.Windows.Input.GestureEventArgs args)
		{
			Transaction transaction = (sender as global::System.Windows.Controls.Grid).DataContext as Transaction;
			// Tap and the edit menu build the same URI prefix plus the transaction id, so both
			// open the same page.
			this.NavigationService.Navigate(new global::System.Uri(StringTable.Get(173581744) + transaction.GetId(), global::System.UriKind.Relative));
		}

		/// <summary>
		/// Deletes through the menu item's bound Transaction, then rebuilds from the first page.
		/// </summary>
		private void OnDeleteMenuClick(object sender, global::System.Windows.RoutedEventArgs args)
		{
			Transaction transaction = (sender as global::Microsoft.Phone.Controls.MenuItem).DataContext as Transaction;
			transaction.Delete();
			// Cleared before reloading, as on navigation, so the first page is not shown twice.
			this.visibleEntries.Clear();
			this.LoadEntries();
		}

		private void OnEditMenuClick(object sender, global::System.Windows.RoutedEventArgs args)
		{
			Transaction transaction = (sender as global::Microsoft.Phone.Controls.MenuItem).DataContext as Transaction;
			this.NavigationService.Navigate(new global::System.Uri(StringTable.Get(173581744) + transaction.GetId(), global::System.UriKind.Relative));
		}

		/// <summary>
		/// The first five names are looked up with the same keys as on the other pages; only
		/// EntryList has its own.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			global::System.Windows.Application.LoadComponent(this, new global::System.Uri(StringTable.Get(173581741), global::System.UriKind.Relative));
			this.HeaderGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173582352));
			this.TitlePanel = (global::System.Windows.Controls.StackPanel)this.FindName(StringTable.Get(173582343));
			this.PageTitle = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582390));
			this.PageSubtitle = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582383));
			this.FooterGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173582431));
			this.EntryList = (global::System.Windows.Controls.ListBox)this.FindName(StringTable.Get(173581814));
		}
	}
}

namespace App.Screens
{
	/// <summary>
	/// Adds or edits one transaction on a pivot whose index matches its kind: 0 expense, 1 income,
	/// 2 transfer and 3 any other kind. Each pivot has its own boxes and pickers, and the chosen
	/// pivot's Tag decides what is saved.
	/// </summary>
	public sealed class TransactionEditPage : global::Microsoft.Phone.Controls.PhoneApplicationPage
	{

		/// <summary>
		/// Set only when the query id names an existing transaction; it makes OnSaveClick call
		/// Update instead of Insert.
		/// </summary>
		private bool isEditing;

		internal global::System.Windows.Controls.Grid RootGrid;

		internal global::Microsoft.Phone.Controls.Pivot TypePivot;

		internal global::Microsoft.Phone.Controls.PivotItem ExpensePivotItem;

		internal global::System.Windows.Controls.Grid ExpenseGrid;

		internal global::System.Windows.Controls.TextBlock DateLabel;

		internal global::System.Windows.Controls.TextBlock AmountLabel;

		internal global::System.Windows.Controls.TextBlock NoteLabel;

		internal global::System.Windows.Controls.TextBlock CategoryLabel;

		internal global::System.Windows.Controls.TextBlock AccountLabel;

		internal global::System.Windows.Controls.TextBlock MemberLabel;

		internal global::System.Windows.Controls.TextBlock BorrowerLabel;

		internal global::System.Windows.Controls.TextBox ExpenseCategoryBox;

		internal global::Microsoft.Phone.Controls.DatePicker ExpenseDatePicker;

		internal global::System.Windows.Controls.TextBox ExpenseAmountBox;

		internal global::System.Windows.Controls.TextBox ExpenseNoteBox;

		internal global::System.Windows.Controls.TextBox ExpenseDescriptionBox;

		internal global::Microsoft.Phone.Controls.ListPicker ExpenseMemberPicker;

		internal global::Microsoft.Phone.Controls.ListPicker AccountPicker;

		internal global::Microsoft.Phone.Controls.PivotItem IncomePivotItem;

		internal global::Microsoft.Phone.Controls.DatePicker IncomeDatePicker;

		internal global::System.Windows.Controls.TextBox IncomeCategoryBox;

		internal global::System.Windows.Controls.TextBox IncomeAmountBox;

		internal global::System.Windows.Controls.TextBox IncomeNoteBox;

		internal global::System.Windows.Controls.TextBox IncomeDescriptionBox;

		internal global::Microsoft.Phone.Controls.ListPicker IncomeMemberPicker;

		internal global::Microsoft.Phone.Controls.ListPicker IncomeAccountPicker;

		internal global::Microsoft.Phone.Controls.PivotItem TransferPivotItem;

		internal global::Microsoft.Phone.Controls.DatePicker TransferDatePicker;

		internal global::System.Windows.Controls.TextBox TransferAmountBox;

		internal global::System.Windows.Controls.TextBox TransferNoteBox;

		internal global::System.Windows.Controls.TextBox TransferDescriptionBox;

		internal global::Microsoft.Phone.Controls.ListPicker TransferAccountPicker;

		internal global::Microsoft.Phone.Controls.ListPicker TransferToPicker;
		
		internal global::Microsoft.Phone.Controls.PivotItem LoanPivotItem;

		internal global::Microsoft.Phone.Controls.DatePicker LoanDatePicker;

		internal global::System.Windows.Controls.TextBox LoanAmountBox;

		internal global::System.Windows.Controls.TextBox LoanNoteBox;

		internal global::System.Windows.Controls.TextBox LoanDescriptionBox;

		internal global::Microsoft.Phone.Controls.ListPicker BorrowerPicker;

		internal global::Microsoft.Phone.Controls.ListPicker LoanAccountPicker;

		internal global::Microsoft.Phone.Controls.ListPicker LoanKindPicker;

		/// <summary>
		/// Copied from the query string on the first load; OnSaveClick and OnDeleteClick look the
		/// transaction up by it.
		/// </summary>
		private string transactionId = string.Empty;

		/// <summary>
		/// Loaded fires again when the category picker goes back, so this flag limits copying the
		/// stored transaction into the controls to the first load, keeping any edits made since.
		/// </summary>
		private bool isFirstLoad = true;

		private bool contentLoaded;

		public TransactionEditPage()
		{
			// Set before the markup loads, so bindings in it can resolve to this page's public
			// properties such as AccountList.
			this.DataContext = this;
			this.InitializeComponent();
		}

		/// <summary>
		/// The first child of the first category matching the expense code; null when no category
		/// matches or it has no children. The code's key is the same one OnSaveClick compares
		/// against the pivot Tag.
		/// </summary>
		public Category ExpenseCategory
		{
			get
			{
				global::System.Collections.Generic.List<Category> categories = Category.FilterByCode(StringTable.Get(173582993));
				if (categories.Count > 0)
				{
					Category first = categories.First();
					if (first.Children.Count > 0)
					{
						return first.Children.First();
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same as ExpenseCategory but using the income code, which is also compared against the
		/// pivot Tag.
		/// </summary>
		public Category IncomeCategory
		{
			get
			{
				global::System.Collections.Generic.List<Category> categories = Category.FilterByCode(StringTable.Get(173583018));
				if (categories.Count > 0)
				{
					Category first = categories.First();
					if (first.Children.Count > 0)
					{
						return first.Children.First();
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Each get calls Account.GetAll again, so each binding read receives a new list.
		/// </summary>
		public global::System.Collections.Generic.List<Account> AccountList
		{
			get
			{
				return Account.GetAll();
			}
		}

		public global::System.Collections.Generic.List<Member> MemberList
		{
			get
			{
				return Member.GetAll();
			}
		}

		public global::System.Collections.Generic.List<Borrower> BorrowerList
		{
			get
			{
				return Borrower.GetAll();
			}
		}

		/// <summary>
		/// Its keys are compared in OnSaveClick to choose Lend, Borrow, Refund or Repay, and in
		/// OnPageLoaded to a lower-cased TransactionKind name.
		/// </summary>
		public global::System.Collections.Generic.Dictionary<string, string> LoanKind
		{
			get
			{
				return LoanLookup.LoanKind;
			}
		}

		/// <summary>
		/// The payer's picker on the selected pivot; the transfer pivot's payer is picked on the
		/// expense pivot.
		/// </summary>
		private global::Microsoft.Phone.Controls.ListPicker PayerPicker
		{
			get
			{
				int pivot = this.TypePivot.SelectedIndex;
				// Index 1 uses IncomeAccountPicker and index 3 uses LoanAccountPicker; every other
				// index falls to AccountPicker.
				return pivot == 1 ? this.IncomeAccountPicker : (pivot == 3 ? this.LoanAccountPicker : this.AccountPicker);
			}
		}

		/// <summary>
		/// The date picker on the selected pivot.
		/// </summary>
		private global::Microsoft.Phone.Controls.DatePicker PivotDatePicker
		{
			get
			{
				// The array order follows the pivot indexes, so index 2 returns
				// TransferDatePicker.
				return new[] { this.ExpenseDatePicker, this.IncomeDatePicker, this.TransferDatePicker, this.LoanDatePicker }[this.TypePivot.SelectedIndex];
			}
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, which shows its own toast. The
		/// category counts as chosen only through the box's Tag, so typed text alone fails.
		/// </summary>
		private bool ValidateInput(string kind)
		{
			// Pivot indexes 0 and 1 need a category, each in its own category box.
			if ((this.TypePivot.SelectedIndex == 0) || (this.TypePivot.SelectedIndex == 1))
			{
				if ((this.TypePivot.SelectedIndex == 0 ? this.ExpenseCategoryBox : this.IncomeCategoryBox).Tag == null)
				{
					ToastNotifier.ShowToast(StringTable.Get(173584247));
					return false;
				}
			}
			// Every pivot needs a payer, read through PayerPicker for the selected index.
			if (this.PayerPicker.SelectedItem == null)
			{
				ToastNotifier.ShowToast(StringTable.Get(173584234));
				return false;
			}
			if ((this.TypePivot.SelectedIndex == 3) && (this.BorrowerPicker.SelectedItem == null))
			{
				ToastNotifier.ShowToast(StringTable.Get(173584285));
				return false;
			}
			return true;
		}

		private void OnSaveClick(object sender, global::System.EventArgs args)
		{
			Transaction transaction;
			// The selected pivot item's Tag is the kind string compared in every branch below.
			string kind = (this.TypePivot.SelectedItem as global::Microsoft.Phone.Controls.PivotItem).Tag.ToString();
			if (!this.ValidateInput(kind))
			{
				return;
			}
			if (this.isEditing)
			{
				transaction = Transaction.FindById(this.transactionId);
			}
			else
			{
				transaction = new Transaction();
			}
			string memo, description;
			// double.TryParse sets amount to 0 on failure, so text such as "abc" is saved as 0.
			double amount = 0;
			memo = string.Empty;
			description = string.Empty;
			if (kind == StringTable.Get(173582993))
			{
				transaction.SetType(TransactionKind.Expense);
				double.TryParse(this.ExpenseAmountBox.Text, out amount);
				memo = this.ExpenseNoteBox.Text;
				description = this.ExpenseDescriptionBox.Text;
			}
			else if (kind == StringTable.Get(173583018))
			{
				transaction.SetType(TransactionKind.Income);
				double.TryParse(this.IncomeAmountBox.Text, out amount);
				memo = this.IncomeNoteBox.Text;
				description = this.IncomeDescriptionBox.Text;
			}
			else if (kind == StringTable.Get(173584310))
			{
				transaction.SetType(TransactionKind.Transfer);
				double.TryParse(this.TransferAmountBox.Text, out amount);
				memo = this.TransferNoteBox.Text;
				description = this.TransferDescriptionBox.Text;
			}
			else if (kind == StringTable.Get(173584295))
			{
				// The loan branch sets no type here; it is taken from LoanKindPicker further down.
				double.TryParse(this.LoanAmountBox.Text, out amount);
				memo = this.LoanNoteBox.Text;
				description = this.LoanDescriptionBox.Text;
			}
			// A note or description box left blank shows the placeholder, which is not saved.
			if (memo.Trim() == StringTable.Get(173582812)) { memo = string.Empty; }
			if (description.Trim() == StringTable.Get(173582812)) { description = string.Empty; }
			// The payer and the date come from the pickers of the selected pivot.
			transaction.SetPayer(this.PayerPicker.SelectedItem as Account);
			// Requires the selected pivot's date picker to hold a date, because Value.Value throws
			// when it is null.
			transaction.Date = this.PivotDatePicker.Value.Value;
			transaction.Amount = amount;
			transaction.SetMemo(memo);
			transaction.Description = description;
			// Every link is cleared first, so an edited transaction whose kind changed keeps none
			// from its old kind; only the current kind's links are set again below.
			transaction.SetCategory(null);
			transaction.SetSubcategory(null);
			transaction.SetMember(null);
			transaction.SetPayee(null);
			transaction.SetBorrower(null);
			if ((kind == (StringTable.Get(173582993))) || (kind == (StringTable.Get(173583018))))
			{
				if (this.TypePivot.SelectedIndex == 0)
				{
					transaction.SetSubcategory(this.ExpenseCategoryBox.Tag as Category);
				}
				else
				{
					transaction.SetSubcategory(this.IncomeCategoryBox.Tag as Category);
				}
				if (transaction.GetSubcategory() != null)
				{
					// The category is derived as the parent of the chosen subcategory, so
					// both are set together or both stay null.
					transaction.SetCategory(transaction.GetSubcategory().GetParent());
				}
				// Index 0 uses the expense member picker and index 1 the income one; no selection
				// leaves the member null.
				global::Microsoft.Phone.Controls.ListPicker memberPicker = this.TypePivot.SelectedIndex == 0 ? this.ExpenseMemberPicker : this.IncomeMemberPicker;
				if (memberPicker.SelectedItem != null)
				{
					transaction.SetMember(memberPicker.SelectedItem as Member);
				}
			}
			else if (kind == (StringTable.Get(173584310)))
			{
				if (this.TransferAccountPicker.SelectedItem != null)
				{
					// For a transfer, the payee is the account chosen in TransferAccountPicker.
					transaction.SetPayee(this.TransferAccountPicker.SelectedItem as Account);
				}
			}
			else
			{
				if (this.BorrowerPicker.SelectedItem != null)
				{
					transaction.SetBorrower(this.BorrowerPicker.SelectedItem as Borrower);
				}
				if (this.LoanKindPicker.SelectedItem != null)
				{
					// The picker's items come from the LoanKind dictionary, so each selected item
					// is a KeyValuePair of strings.
					global::System.Collections.Generic.KeyValuePair<string, string> loanKind = (global::System.Collections.Generic.KeyValuePair<string, string>)this.LoanKindPicker.SelectedItem;
					// A key that matches none of the four leaves the type as it was before this
					// save.
					if (loanKind.Key == StringTable.Get(173584300))
					{
						transaction.SetType(TransactionKind.Lend);
					}
					else if (loanKind.Key == StringTable.Get(173584345))
					{
						transaction.SetType(TransactionKind.Borrow);
					}
					else if (loanKind.Key == StringTable.Get(173584324))
					{
						transaction.SetType(TransactionKind.Refund);
					}
					else if (loanKind.Key == StringTable.Get(173584375))
					{
						transaction.SetType(TransactionKind.Repay);
					}
				}
			}
			if (this.isEditing)
			{
				transaction.Update();
			}
			else
			{
				transaction.Insert();
			}
			this.NavigationService.GoBack();
		}

		private void OnDeleteClick(object sender, global::System.EventArgs args)
		{
			// Looks the transaction up by the id taken from the query string and deletes it, then
			// goes back.
			Transaction.FindById(this.transactionId).Delete();
			this.NavigationService.GoBack();
		}

		/// <summary>
		/// On the first load the stored transaction is copied into the pivot matching its kind. On
		/// every load, a category returned by the picker is placed in the current pivot's category
		/// box.
		/// </summary>
		private void OnPageLoaded(object sender, global::System.Windows.RoutedEventArgs args)
		{
			Transaction transaction;
			Category selectedCategory;
			string kind;
			if (this.NavigationContext.QueryString.ContainsKey(StringTable.Get(173582751)))
			{
				if (this.isFirstLoad)
				{
					this.isFirstLoad = false;
					this.transactionId = this.NavigationContext.QueryString[StringTable.Get(173582751)];
					if (!string.IsNullOrEmpty(this.transactionId))
					{
						transaction = Transaction.FindById(this.transactionId);
						if (transaction != null)
						{
							if ((transaction.GetType() == TransactionKind.Expense) || (transaction.GetType() == TransactionKind.Income))
							{
								if (transaction.GetType() == TransactionKind.Expense)
								{
									this.TypePivot.SelectedIndex = 0;
									// The Tag holds the subcategory even when it is null; the Text
									// is set only when a subcategory exists.
									this.ExpenseCategoryBox.Tag = transaction.GetSubcategory();
									if (transaction.GetSubcategory() != null)
									{
										this.ExpenseCategoryBox.Text = transaction.GetSubcategory().Name;
									}
								}
								else
								{
									this.TypePivot.SelectedIndex = 1;
									this.IncomeCategoryBox.Tag = transaction.GetSubcategory();
									if (transaction.GetSubcategory() != null)
									{
										this.IncomeCategoryBox.Text = transaction.GetSubcategory().Name;
									}
								}
								if (transaction.GetMember() != null)
								{
									(this.TypePivot.SelectedIndex == 0 ? this.ExpenseMemberPicker : this.IncomeMemberPicker).SelectedItem = transaction.GetMember();
								}
							}
							else if (transaction.GetType() == TransactionKind.Transfer)
							{
								this.TypePivot.SelectedIndex = 2;
								// The items are assigned before the stored payee is selected, so
								// the payee can be found among them.
								this.TransferAccountPicker.ItemsSource = Account.GetAll();
								if (transaction.GetPayee() != null)
								{
									this.TransferAccountPicker.SelectedItem = transaction.GetPayee();
								}
							}
							else
							{
								this.TypePivot.SelectedIndex = 3;
								this.BorrowerPicker.ItemsSource = this.BorrowerList;
								this.LoanKindPicker.ItemsSource = this.LoanKind;
								foreach (global::System.Collections.Generic.KeyValuePair<string, string> item in this.LoanKindPicker.Items)
								{
									// The enum name is lower-cased before comparison, so
									// TransactionKind.Lend is compared as "lend".
									if (item.Key == transaction.GetType().ToString().ToLower())
									{
										this.LoanKindPicker.SelectedItem = item;
										break;
									}
								}
								if (transaction.GetBorrower() != null)
								{
									this.BorrowerPicker.SelectedItem = transaction.GetBorrower();
								}
							}
							// The stored values go to the boxes of the pivot the kind selected.
							int pivot = this.TypePivot.SelectedIndex;
							// PayerPicker and PivotDatePicker now resolve through the index just
							// set above.
							this.PayerPicker.SelectedItem = transaction.GetPayer();
							this.PivotDatePicker.Value = new global::System.Nullable<global::System.DateTime>(transaction.Date);
							// The amount is shown without its sign, so -25.5 appears as 25.5.
							new[] { this.ExpenseAmountBox, this.IncomeAmountBox, this.TransferAmountBox, this.LoanAmountBox }[pivot].Text = global::System.Math.Abs(transaction.Amount).ToString();
							new[] { this.ExpenseNoteBox, this.IncomeNoteBox, this.TransferNoteBox, this.LoanNoteBox }[pivot].Text = transaction.GetMemo();
							new[] { this.ExpenseDescriptionBox, this.IncomeDescriptionBox, this.TransferDescriptionBox, this.LoanDescriptionBox }[pivot].Text = transaction.Description;
							// Only a found transaction is edited; with an empty or unknown id a
							// save adds a new one.
							this.isEditing = true;
						}
					}
				}
			}
			else if (this.ApplicationBar.Buttons.Count > 1)
			{
				this.ApplicationBar.Buttons.RemoveAt(1);
			}
			// The entry is written by CategoryPickerPage.OnCategoryTap. On the transfer and loan
			// pivots it is removed without being used.
			if (global::Microsoft.Phone.Shell.PhoneApplicationService.Current.State.ContainsKey(StringTable.Get(173584355)))
			{
				kind = (this.TypePivot.SelectedItem as global::Microsoft.Phone.Controls.PivotItem).Tag.ToString();
				selectedCategory = global::Microsoft.Phone.Shell.PhoneApplicationService.Current.State[StringTable.Get(173584355)] as Category;
				if (kind == StringTable.Get(173582993))
				{
					this.ExpenseCategoryBox.Text = selectedCategory.Name;
					this.ExpenseCategoryBox.Tag = selectedCategory;
				}
				else if (kind == StringTable.Get(173583018))
				{
					this.IncomeCategoryBox.Text = selectedCategory.Name;
					this.IncomeCategoryBox.Tag = selectedCategory;
				}
				// Removed so a later Loaded does not apply the same category again.
				global::Microsoft.Phone.Shell.PhoneApplicationService.Current.State.Remove(StringTable.Get(173584355));
			}
		}

		protected override void OnNavigatedTo(global::System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);
		}

		private void OnExpenseCategoryTap(object sender, global::System.Windows.Input.GestureEventArgs args)
		{
			// The expense and income taps open different picker URIs; the picker lists whatever
			// code its query string carries.
			this.NavigationService.Navigate(new global::System.Uri(StringTable.Get(173583903), global::System.UriKind.Relative));
		}

		private void OnTextBoxGotFocus(object sender, global::System.Windows.RoutedEventArgs args)
		{
			global::System.Windows.Controls.TextBox textBox = sender as global::System.Windows.Controls.TextBox;
			// This and the lost-focus handler swap a fixed placeholder text with an empty box, so
			// a box left blank shows the placeholder again; the save stores it as empty.
			if (textBox.Text.Trim() == StringTable.Get(173582812))
			{
				textBox.Text = string.Empty;
			}
		}

		private void OnIncomeCategoryTap(object sender, global::System.Windows.Input.GestureEventArgs args)
		{
			this.NavigationService.Navigate(new global::System.Uri(StringTable.Get(173583911), global::System.UriKind.Relative));
		}

		/// <summary>
		/// Text that is empty or only spaces becomes the placeholder, so "  " is replaced as well.
		/// </summary>
		private void OnTextBoxLostFocus(object sender, global::System.Windows.RoutedEventArgs args)
		{
			global::System.Windows.Controls.TextBox textBox = sender as global::System.Windows.Controls.TextBox;
			if (textBox.Text.Trim().Length == 0)
			{
				textBox.Text = StringTable.Get(173582812);
			}
		}

		/// <summary>
		/// DateLabel, NoteLabel and ExpenseDescriptionBox are found with the same keys
		/// MemberEditPage uses for its name label, description label and description box.
		/// </summary>
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			global::System.Windows.Application.LoadComponent(this, new global::System.Uri(StringTable.Get(173583944), global::System.UriKind.Relative));
			this.RootGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173582352));
			this.TypePivot = (global::Microsoft.Phone.Controls.Pivot)this.FindName(StringTable.Get(173583315));
			this.ExpensePivotItem = (global::Microsoft.Phone.Controls.PivotItem)this.FindName(StringTable.Get(173583303));
			this.ExpenseGrid = (global::System.Windows.Controls.Grid)this.FindName(StringTable.Get(173584023));
			this.DateLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582412));
			this.AmountLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582482));
			this.NoteLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173582465));
			this.CategoryLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173584005));
			this.AccountLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173584052));
			this.MemberLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173584043));
			this.BorrowerLabel = (global::System.Windows.Controls.TextBlock)this.FindName(StringTable.Get(173584090));
			this.ExpenseCategoryBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173584073));
			this.ExpenseDatePicker = (global::Microsoft.Phone.Controls.DatePicker)this.FindName(StringTable.Get(173584120));
			this.ExpenseAmountBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173582499));
			this.ExpenseNoteBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173584107));
			this.ExpenseDescriptionBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173582508));
			this.ExpenseMemberPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580565));
			this.AccountPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580550));
			this.IncomePivotItem = (global::Microsoft.Phone.Controls.PivotItem)this.FindName(StringTable.Get(173580598));
			this.IncomeDatePicker = (global::Microsoft.Phone.Controls.DatePicker)this.FindName(StringTable.Get(173580583));
			this.IncomeCategoryBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580628));
			this.IncomeAmountBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580621));
			this.IncomeNoteBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580640));
			this.IncomeDescriptionBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580692));
			this.IncomeMemberPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580722));
			this.IncomeAccountPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580709));
			this.TransferPivotItem = (global::Microsoft.Phone.Controls.PivotItem)this.FindName(StringTable.Get(173580767));
			this.TransferDatePicker = (global::Microsoft.Phone.Controls.DatePicker)this.FindName(StringTable.Get(173580750));
			this.TransferAmountBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580769));
			this.TransferNoteBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580314));
			this.TransferDescriptionBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580300));
			this.TransferAccountPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580328));
			this.TransferToPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580382));
			this.LoanPivotItem = (global::Microsoft.Phone.Controls.PivotItem)this.FindName(StringTable.Get(173580406));
			this.LoanDatePicker = (global::Microsoft.Phone.Controls.DatePicker)this.FindName(StringTable.Get(173580385));
			this.LoanAmountBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580432));
			this.LoanNoteBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580421));
			this.LoanDescriptionBox = (global::System.Windows.Controls.TextBox)this.FindName(StringTable.Get(173580475));
			this.BorrowerPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580499));
			this.LoanAccountPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580482));
			this.LoanKindPicker = (global::Microsoft.Phone.Controls.ListPicker)this.FindName(StringTable.Get(173580534));
		}
	}
}

#pragma warning restore 1591
