/*
 * Exercises the app's model, converters and controls directly in the test process.
 * CategoryTreeTests belong to the "store" collection, so xUnit builds one StoreFixture for them
 * before any of them runs and runs them one after another against that shared store. Because the
 * store is shared, each test uses its own codes and group codes (r1/g1, r3/g3, r5/g5), which keeps
 * one test's rows out of another's results. The other classes are not in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using App.Screens;
using PrideMex.Controls;
using Xunit;

/// <summary>The store the app's Database opens, relative to the folder the process runs in.</summary>
public sealed class StoreFixture
{
    public StoreFixture()
    {
        Directory.SetCurrentDirectory(Phone.Seeded());
    }
}

[CollectionDefinition("store")]
public sealed class StoreCollection : ICollectionFixture<StoreFixture>
{
}

[Collection("store")]
public class CategoryTreeTests
{
    /// <summary>
    /// Fills a category through its setters and inserts it; a null parent makes it a root. The
    /// description contains an apostrophe, so reading it back checks that quoted text survives the
    /// insert.
    /// </summary>
    private static Category Insert(string code, string parent, string group, string name)
    {
        Category category = new Category();
        category.SetCode(code);
        category.SetParentCode(parent);
        category.SetGroupCode(group);
        category.Name = name;
        category.Description = "it's " + name;
        category.Insert();
        return category;
    }

    private static void Bill(string id, string root, string child)
    {
        // Writes a bill row straight to the table, putting the root category code in Recurrence
        // and the child code in Schedule.
        Database.ExecuteNonQuery("INSERT INTO Bill (Id, Recurrence, Schedule) VALUES (@p0, @p1, @p2)", id, root, child);
    }

    [Fact]
    public void RootsComeWithTheirChildrenAndAreFoundByTheirCodes()
    {
        Insert("r1", null, "g1", "food");
        Insert("r2", null, "g1", "rent");
        Insert("c1", "r1", "g1", "bread");
        Insert("c2", "r1", "g1", "milk");

        // FilterByCode matches the group code but returns roots only, so bread and milk, which
        // also carry g1, are left out; FindByCode likewise finds only roots, hence the null for c1
        // at the end.
        Assert.Equal(new[] { "food", "rent" }, Category.FilterByCode("g1").Select(c => c.Name));
        Category food = Category.FindByCode("r1");
        Assert.Equal(new[] { "bread", "milk" }, food.Children.Select(c => c.Name));
        Assert.Equal("it's food", food.Description);
        // Assert.Same requires GetParent to return the very object FindByCode gave, not an equal
        // copy.
        Assert.Same(food, Category.FindChildByCode("c2").GetParent());
        Transaction bill = new Transaction();
        bill.SetSubcategoryText("c1");
        Assert.Equal("bread", bill.GetSubcategory().Name);
        Assert.Equal("rent", Category.FindByCode("r2").Name);
        Assert.Null(Category.FindByCode("c1"));
    }

    [Fact]
    public void UpdatingAChildUnderAnotherRootMovesItsBills()
    {
        Insert("r3", null, "g3", "home");
        Insert("r4", null, "g3", "car");
        Insert("c3", "r3", "g3", "fuel");
        Bill("t3", "r3", "c3");

        Category fuel = Category.FindChildByCode("c3");
        fuel.SetParentCode("r4");
        fuel.Name = "petrol";
        fuel.Update();

        // Moving c3 from r3 to r4 rewrites the root code on bill t3, which carried the child.
        Assert.Equal("r4", Database.ExecuteScalar("SELECT Recurrence FROM Bill WHERE Id = 't3'"));
        Assert.Empty(Category.FindByCode("r3").Children);
        Assert.Equal("petrol", Category.FindByCode("r4").Children.Single().Name);
    }

    [Fact]
    public void HasTransactionsFollowsTheBillsAndDeleteRemovesTheRow()
    {
        Category root = Insert("r5", null, "g5", "fun");
        Category child = Insert("c5", "r5", "g5", "films");
        Assert.False(root.HasTransactions());
        Assert.False(child.HasTransactions());

        Bill("t5", "r5", "c5");
        Assert.True(root.HasTransactions());
        Assert.True(child.HasTransactions());

        // The bill row is removed first, so neither category still has transactions when it is
        // deleted.
        Database.ExecuteNonQuery("DELETE FROM Bill WHERE Id = 't5'");
        child.Delete();
        Assert.Null(Category.FindChildByCode("c5"));
        root.Delete();
        Assert.Null(Category.FindByCode("r5"));
    }
}

public class ConverterTests
{
    private static Transaction Bill(TransactionKind kind, string memo, string description)
    {
        Transaction bill = new Transaction();
        bill.SetType(kind);
        bill.SetMemo(memo);
        bill.Description = description;
        return bill;
    }

    private static Color Colour(object value)
    {
        return ((SolidColorBrush)new TransactionColorConverter().Convert(value, null, null, null)).Color;
    }

    [Fact]
    public void TheColourFollowsTheKind()
    {
        Assert.Equal(Colors.Red, Colour(Bill(TransactionKind.Expense, "", "")));
        Assert.Equal(Colors.Green, Colour(Bill(TransactionKind.Income, "", "")));
        Assert.Equal(Colors.Gray, Colour(Bill(TransactionKind.Transfer, "", "")));
        Assert.Equal(Colors.Yellow, Colour(Bill(TransactionKind.Lend, "", "")));
        // A value that is not a Transaction falls back to red, the same colour as an expense.
        Assert.Equal(Colors.Red, Colour("not a bill"));
    }

    [Fact]
    public void TheNameIsTheMemoThenTheDescriptionThenTheNoSelectText()
    {
        DisplayNameConverter converter = new DisplayNameConverter();
        Assert.Equal("lunch", converter.Convert(Bill(TransactionKind.Expense, "lunch", "with Ann"), null, null, null));
        Assert.Equal("with Ann", converter.Convert(Bill(TransactionKind.Expense, "", "with Ann"), null, null, null));
        Assert.Equal(Result.FORM_TITLE_NO_SELECT, converter.Convert(Bill(TransactionKind.Expense, "", ""), null, null, null));
        // A null item gives an empty string rather than the no-select text.
        Assert.Equal(string.Empty, converter.Convert(null, null, null, null));
    }

    [Fact]
    public void TheTitleIsCutAfterTwelveCharacters()
    {
        TransactionTitleConverter converter = new TransactionTitleConverter();
        // Titles longer than twelve characters keep their first twelve, followed by "..."; a
        // shorter one, as for Lend, is returned whole.
        Assert.Equal("173581331173...", converter.Convert(Bill(TransactionKind.Transfer, "", ""), null, null, null));
        Assert.Equal("173584196173...", converter.Convert(Bill(TransactionKind.Income, "", ""), null, null, null));
        Assert.Equal("173581336", converter.Convert(Bill(TransactionKind.Lend, "", ""), null, null, null));
    }
}

public class AccountSumTests
{
    [Fact]
    public void AWeekStartsOnTheMondayBeforeASunday()
    {
        // A Sunday goes back six days to its Monday, the next week start is the Monday after it,
        // and a Monday is its own start.
        Assert.Equal(new DateTime(2026, 12, 7), Utility.StartOfWeek(new DateTime(2026, 12, 13)));
        Assert.Equal(new DateTime(2026, 12, 14), Utility.NextWeekStart(new DateTime(2026, 12, 13)));
        Assert.Equal(new DateTime(2026, 12, 14), Utility.StartOfWeek(new DateTime(2026, 12, 14)));
    }

    [Fact]
    public void TheSummaryShowsTheRepayAndRefundSumsEachAfterItsOwnLabel()
    {
        Account account = new Account();
        // Each sum is set on a fresh Account, so each summary holds only that one figure.
        account.SetRepaySum(5);
        Assert.Equal("1735723945", account.Summary);
        account = new Account();
        account.SetRefundSum(7);
        Assert.Equal("1735724417", account.Summary);
    }
}

public class ButtonTests
{
    [Fact]
    public void AButtonWithoutUrlDoesNothingOnTap()
    {
        // Tapping the inner content of buttons that have no URL must not throw; reaching the final
        // assertion with Text unchanged is the whole check.
        IconButton icon = new IconButton();
        icon.Text = "none";
        ((UIElement)icon.Content).RaiseTap(new GestureEventArgs());
        DetailButton detail = new DetailButton();
        ((UIElement)detail.Content).RaiseTap(new GestureEventArgs());
        Assert.Equal("none", icon.Text);
    }
}
