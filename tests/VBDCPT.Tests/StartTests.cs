/*
 * Starts the shell on bare and seeded stores and checks the home page, its menu, page navigation,
 * reset and a failing page. Index 0 is what the shell printed before the first typed line. Two
 * runs on one store show that the first start copies the bundled database and the next start keeps
 * it.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartCopiesTheStoreReportsTheLostResourceAndOpensHome()
    {
        string store = Phone.NewStore();
        string[] first = Phone.Run(store);
        // On a bare store, the first start prints an error from DataBootstrap.CopyResource and
        // still reaches the home page. It leaves the database file in the store.
        Assert.Contains("message: Object reference not set to an instance of an object.", first[0]);
        Assert.Contains("at DataBootstrap.CopyResource", first[0]);
        Assert.Contains("== HomePage /PageStastics.xaml", first[0]);
        Assert.Contains("#2 支出类型过滤", first[0]);
        Assert.True(File.Exists(Path.Combine(store, "Resources", "DLL", "algorithms.base.dll")));

        // The copied store marks it seeded: the next start leaves it and shows no error. A menu
        // entry's header unfolds its line, here with the count of expense categories.
        string[] second = Phone.Run(store, "tap 支出类型过滤");
        Assert.DoesNotContain("message:", second[0]);
        Assert.Contains("== HomePage /PageStastics.xaml", second[0]);
        Assert.DoesNotContain("1735869690173586953", second[0]);
        // Before the tap, the entry line at index 0 has no unfolded child. After the tap, its
        // indented child line follows it.
        Assert.Contains("#2 支出类型过滤\n        #0 1735869690173586953", second[1]);
    }

    [Fact]
    public void EachMenuButtonOpensItsPageAndBackReturns()
    {
        string[][] buttons =
        {
            new[] { "login", "LoginPage" }, new[] { "register", "RegisterPage" }, new[] { "lock password", "PasswordSetupPage" },
            new[] { "unlock", "PasswordUnlockPage" }, new[] { "borrowers", "AccountListPage" }, new[] { "new borrower", "ItemEditPage" },
            new[] { "members", "TagListPage" }, new[] { "accounts", "CategoryListPage" }, new[] { "new account", "AccountEditPage" },
            new[] { "reports", "CategoryTreePage" }, new[] { "backups", "ManageItemsPage" }, new[] { "sync", "SyncPage" },
            new[] { "reset", "ResetPage" }, new[] { "feedback", "FeedbackPage" }, new[] { "help", "HelpPage" }, new[] { "about", "AboutPage" },
        };
        // Taps and backs alternate, so button i's page is screen 2i+1 and the home page after its
        // back is screen 2i+2. For example, "register" is at 3 and 4.
        string[] lines = new string[buttons.Length * 2];
        for (int i = 0; i < buttons.Length; i++)
        {
            lines[2 * i] = "tap " + buttons[i][0];
            lines[2 * i + 1] = "back";
        }
        string[] screens = Phone.Run(Phone.Seeded(), lines);
        for (int i = 0; i < buttons.Length; i++)
        {
            // The trailing space makes a page name match only in full, not as the front of a
            // longer name.
            Assert.Contains("== " + buttons[i][1] + " ", screens[2 * i + 1]);
            Assert.Contains("== HomePage", screens[2 * i + 2]);
        }
    }

    [Fact]
    public void ResetAsksTwiceThenCopiesTheBundledStoreOverALongerOne()
    {
        // A 100000-byte blob makes the store file longer than the bundled one, so an equal length
        // afterwards shows that the copy replaced it.
        string store = Phone.Seeded("CREATE TABLE Pad (x)", "INSERT INTO Pad VALUES (zeroblob(100000))");
        string[] s = Phone.Run(store, "tap reset", "tap reset");
        // The first tap asks once. The second tap shows two messages and then a toast, all on
        // screen 2.
        Assert.Contains("message: 173576495: 173576474\nmessage: 173576495: 173576542\ntoast: 173576551", s[2]);
        Assert.Equal(new FileInfo(Path.Combine(AppContext.BaseDirectory, "Resources", "DLL", "algorithms.base.dll")).Length,
            new FileInfo(Path.Combine(store, "Resources", "DLL", "algorithms.base.dll")).Length);
    }

    [Fact]
    public void APageWithHiddenDataShowsTheAppsErrorAndStaysWhereItWas()
    {
        // On a seeded store, "search" fails in Account.GetAll with an SQL error, and the shell
        // stays on the home page.
        string[] screens = Phone.Run(Phone.Seeded(), "tap search");
        Assert.Contains("message: SQL logic error", screens[1]);
        Assert.Contains("at Account.GetAll()", screens[1]);
        Assert.Contains("== HomePage", screens[1]);
    }
}
