/*
 * Drives the whole app through Phone.Run, which takes a store and a list of commands and returns
 * screen texts. The asserts show that s[i] is the screen after the i-th command; for example, s[8]
 * follows the eighth command, the save of Alice. Stores come from Phone.NewStore or from
 * Phone.Seeded, to which a test can pass SQL rows to insert first.
 */
using Xunit;

public class ListTests
{
    [Fact]
    public void BorrowersAreAddedEditedAndDeleted()
    {
        // The new item's app bar has no delete button (s[2]), and saving with the name still empty
        // gives a toast and stays on the edit page (s[3]). Alice, added after Bob, is listed
        // first, so the list is in name order.
        string[] s = Phone.Run(Phone.Seeded(), "tap borrowers", "appbar 0", "appbar 0", "type txtName Bob", "appbar 0", "appbar 0",
            "type txtName Alice", "appbar 0", "pick AccountList 0", "type txtName Alicia", "appbar 0", "menu AccountList 1 open", "appbar 1",
            "menu AccountList 0 delete");
        Assert.DoesNotContain("(delete)", s[2]);
        Assert.Contains("toast: 173582726", s[3]);
        Assert.Contains("== ItemEditPage", s[3]);
        Assert.Contains("#0 Alice\n    #1 Bob", s[8]);
        Assert.Contains("txtName: [Alice]", s[9]);
        Assert.Contains("appbar: 0 (save)  1 (delete)", s[9]);
        Assert.Contains("#0 Alicia\n    #1 Bob", s[11]);
        Assert.Contains("txtName: [Bob]", s[12]);
        Assert.Contains("== AccountListPage", s[13]);
        Assert.DoesNotContain("Bob", s[13]);
        Assert.Contains("AccountList: (empty)", s[14]);
    }

    [Fact]
    public void ABorrowerABillCarriesIsNotDeleted()
    {
        // The bill's Label column carries borrower b1, so the delete is refused and Bob stays
        // listed.
        string store = Phone.Seeded("INSERT INTO Borrower (Id, Name) VALUES ('b1', 'Bob')", "INSERT INTO Bill (Id, Label) VALUES ('t1', 'b1')");
        string[] s = Phone.Run(store, "tap borrowers", "menu AccountList 0 delete", "pick AccountList 0", "appbar 1");
        Assert.Contains("toast: " + Result.ERROR_BORROWER_USING, s[2]);
        Assert.Contains("#0 Bob\n", s[2]);
        Assert.Contains("toast: 173581364", s[4]);
        Assert.Contains("== ItemEditPage", s[4]);
    }

    [Fact]
    public void MembersAreListedAndDeletedUnlessABillCarriesThem()
    {
        string store = Phone.Seeded("INSERT INTO Member (Id, Name) VALUES ('m1', 'Ann')", "INSERT INTO Member (Id, Name) VALUES ('m2', 'Ben')",
            "INSERT INTO Bill (Id, Category) VALUES ('t1', 'm1')");
        string[] s = Phone.Run(store, "tap members", "menu TagList 0 delete", "menu TagList 1 delete");
        Assert.Contains("#0 Ann\n", s[1]);
        Assert.Contains("#1 Ben\n", s[1]);
        Assert.Contains("toast: " + Result.ERROR_MEMBER_USING, s[2]);
        Assert.Contains("#0 Ann\n", s[3]);
        Assert.DoesNotContain("Ben", s[3]);
    }

    [Fact]
    public void ReportGroupsFoldAndUnfoldTheirLeaves()
    {
        string[] s = Phone.Run(Phone.NewStore(), "tap reports", "tap 173583029", "tap 173583029");
        Assert.Contains("#7 173583693", s[1]);
        Assert.DoesNotContain("173582948", s[1]);
        // After the first tap, the group's leaves appear beneath it, indented one level further,
        // before item #2; the second tap hides them again.
        Assert.Contains("#1 173583029\n        #0 173582948\n        #1 173582979\n        #2 173582984\n    #2 ", s[2]);
        Assert.DoesNotContain("173582948", s[3]);
    }

    [Fact]
    public void AboutOpensAndItsHelpButtonOpensHelp()
    {
        string[] s = Phone.Run(Phone.NewStore(), "tap about", "tap help");
        Assert.Contains("== AboutPage /AddArticleType.xaml", s[1]);
        Assert.Contains("== HelpPage /App/Screens/CategoryList.xaml", s[2]);
    }
}
