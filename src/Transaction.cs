/*
 * Models one bill record and its persistence. Each instance holds amount, kind, date and text
 * codes for category, subcategory, accounts, member and borrower, and resolves each code lazily
 * into a cached object. Insert, Update and Delete build statement strings and run them through
 * Database, and each clears the static list cache so the next load rereads. LoadFiltered keeps
 * that list together with the filter it came from and rebuilds it only when the filter changes or
 * the cache was cleared; LoadAll, FindById and GroupByDate read through it. FromReader turns a row
 * into an instance, setting the kind before the amount because the amount setter takes its sign
 * from the kind.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.RegularExpressions;

public sealed class Transaction
{
    // 筛选条件
    private static string lastFilter;

    // 账单ID
    private string id;

    // 金额
    private double amount;

    // 分类
    private string categoryText;

    // 分类缓存
    private Category category;

    // 子分类
    private string subcategoryText;

    // 子分类缓存
    private Category subcategory;

    // 付款账户
    private string payerText;

    // 付款账户缓存
    private Account payer;

    // 收款账户
    private string payeeText;

    // 收款账户缓存
    private Account payee;

    // 成员
    private string memberText;

    // 成员缓存
    private Member member;

    // 借款人
    private string borrowerText;

    // 借款人缓存
    private Borrower borrower;

    // 账单类型
    private TransactionKind type;

    // 备注
    private string memo;

    // 账单说明
    private string description;

    // 账单时间
    private DateTime date;

    // 排序
    private int sortOrder;

    /// <summary>
    /// Shared result of the last LoadFiltered call, paired with lastFilter; null means the next
    /// load queries the database. Insert, Update, Delete and ResetCache set it to null.
    /// </summary>
    static private List<Transaction> all = null;

    public string GetId()
    {
        return id;
    }

    public void SetId(string id)
    {
        this.id = id;
    }

    public double Amount
    {
        get
        {
            return amount;
        }

        set
        {
            // Rounds to two decimals, then forces the sign from the current kind: Expense,
            // Transfer, Lend and Repay are stored negative, all other kinds positive. For example
            // 3.456 on an Expense becomes -3.46, and -7 on Income becomes 7.
            if (this.type == TransactionKind.Expense || this.type == TransactionKind.Transfer || this.type == TransactionKind.Lend || this.type == TransactionKind.Repay)
            {
                amount = -Math.Abs(Math.Round(value,2));
            }
            else
            {
                amount = Math.Abs(Math.Round(value,2));
            }
        }
    }

    public void SetMemo(string memo)
    {
        this.memo = memo;
    }

    public string GetMemo()
    {
        return memo;
    }

    public string Description
    {
        get
        {
            return description;
        }

        set
        {
            this.description = value;
        }
    }

    public DateTime Date
    {
        get
        {
            return date;
        }
        set
        {
            this.date = value;
        }
    }

    public void SetSortOrder(int sortOrder)
    {
        this.sortOrder = sortOrder;
    }

    public int GetSortOrder()
    {
        return this.sortOrder;
    }

    public string GetCategoryText()
    {
        return categoryText;
    }

    public void SetCategoryText(string text)
    {
        // 被修改的时候，清空对象，等待重新获取
        this.category = null;
        this.categoryText = text;
    }

    public Category GetCategory()
    {
        // A null or empty code yields null without a lookup. Otherwise the lookup runs once and is
        // cached; a lookup returning null leaves the cache empty, so it is retried on each call.
        if (String.IsNullOrEmpty(this.categoryText))
        {
            return null;
        }

        if (this.category == null)
        {
            this.category = Category.FindByCode(this.categoryText);
        }

        return this.category;
    }

    public void SetCategory(Category category)
    {
        // Keeps object and code in step, so GetCategory returns this object without a lookup; a
        // null category clears the code too.
        this.category = category;
        this.categoryText = category == null ? null : category.GetCode();
    }

    public string GetSubcategoryText()
    {
        return subcategoryText;
    }

    public void SetSubcategoryText(string text)
    {
        // 被修改的时候，清空对象，等待重新获取
        this.subcategory = null;
        this.subcategoryText = text;
    }

    public Category GetSubcategory()
    {
        if (String.IsNullOrEmpty(this.subcategoryText))
        {
            return null;
        }

        if (this.subcategory == null)
        {
            // Resolved through FindChildByCode rather than FindByCode, with the same lazy caching
            // as GetCategory.
            this.subcategory = Category.FindChildByCode(this.subcategoryText);
        }

        return this.subcategory;
    }

    public void SetSubcategory(Category subcategory)
    {
        this.subcategory = subcategory;
        this.subcategoryText = subcategory == null ? null : subcategory.GetCode();
    }

    public string GetPayerText()
    {
        return payerText;
    }

    public void SetPayerText(string text)
    {
        // 账户被修改的时候，清空对象，等待重新获取
        this.payer = null;
        this.payerText = text;
    }

    public Account GetPayer()
    {
        if (String.IsNullOrEmpty(this.payerText))
        {
            return null;
        }

        if (this.payer == null)
        {
            // Cached the same way as the category; payer and payee both resolve through
            // Account.FindByCode.
            this.payer = Account.FindByCode(this.payerText);
        }

        return this.payer;
    }

    public void SetPayer(Account account)
    {
        this.payer = account;
        this.payerText = account == null ? null : account.GetCode();
    }

    public string GetPayeeText()
    {
        return payeeText;
    }

    public void SetPayeeText(string text)
    {
        // 账户被修改的时候，清空对象，等待重新获取
        this.payee = null;
        this.payeeText = text;
    }

    public Account GetPayee()
    {
        if (String.IsNullOrEmpty(this.payeeText))
        {
            return null;
        }

        if (this.payee == null)
        {
            this.payee = Account.FindByCode(this.payeeText);
        }

        return this.payee;
    }

    public void SetPayee(Account account)
    {
        this.payee = account;
        this.payeeText = account == null ? null : account.GetCode();
    }

    public string GetMemberText()
    {
        return memberText;
    }

    public void SetMemberText(string text)
    {
        // 分类被修改的时候，清空对象，等待重新获取
        this.member = null;
        this.memberText = text;
    }

    public Member GetMember()
    {
        if (String.IsNullOrEmpty(this.memberText))
        {
            return null;
        }

        if (this.member == null)
        {
            // Looked up with Member.FindById on the stored text; SetMember fills that text from
            // GetCode.
            this.member = Member.FindById(this.memberText);
        }

        return this.member;
    }

    public void SetMember(Member member)
    {
        this.member = member;
        this.memberText = member == null ? null : member.GetCode();
    }

    public string GetBorrowerText()
    {
        return borrowerText;
    }

    public void SetBorrowerText(string text)
    {
        // 标签被修改的时候，清空对象，等待重新获取
        this.borrower = null;
        this.borrowerText = text;
    }

    public Borrower GetBorrower()
    {
        if (String.IsNullOrEmpty(this.borrowerText))
        {
            return null;
        }

        if (this.borrower == null)
        {
            // Borrower.Find resolves the code, cached as with the other lookups.
            this.borrower = Borrower.Find(this.borrowerText);
        }

        return this.borrower;
    }

    public void SetBorrower(Borrower borrower)
    {
        this.borrower = borrower;
        this.borrowerText = borrower == null ? null : borrower.GetCode();
    }

    /// <summary>
    /// Declared new, so it hides object.GetType only when called through a Transaction reference;
    /// through an object reference the runtime System.Type is returned instead.
    /// </summary>
    public new TransactionKind GetType()
    {
        return type;
    }

    public void SetType(TransactionKind type)
    {
        this.type = type;
        // Re-signs the existing amount for the new kind without rounding again, so amount and kind
        // stay consistent whichever is set first.
        if (this.type == TransactionKind.Expense || this.type == TransactionKind.Transfer || this.type == TransactionKind.Lend || this.type == TransactionKind.Repay)
        {
            this.amount = -Math.Abs(this.amount);
        }
        else
        {
            this.amount = Math.Abs(this.amount);
        }
    }

    /// <summary>
    /// 保存账单
    /// </summary>
    public void Insert()
    {
        // The text fields get the same replacement before being spliced into the statement, as
        // Update also does.
        string memo = this.GetMemo().Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        string description = this.Description.Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        // Encodes year and month as one sortable integer, year×100+month, so month 7 adds 7 to
        // year×100; LoadYears divides by 100 to undo it.
        int month = this.Date.Year * 100 + this.Date.Month;

        // Values alternate with fixed fragments and are joined by String.Concat; the id written is
        // a new Guid, and this instance's own id field is not changed.
        object[] objects = new object[]{
            StringTable.Get(173572769),
            Guid.NewGuid().ToString(), StringTable.Get(173572633),
            this.Amount, StringTable.Get(173572608),
            memo, StringTable.Get(173575536),
            this.categoryText, StringTable.Get(173575536),
            this.subcategoryText, StringTable.Get(173575536),
            this.payerText, StringTable.Get(173575536),
            this.payeeText, StringTable.Get(173575536),
            this.GetBorrowerText(), StringTable.Get(173575536),
            this.GetMemberText(), StringTable.Get(173575536),
            description, StringTable.Get(173575536),
            this.Date.ToString(StringTable.Get(173581153)), StringTable.Get(173572633),
            month, StringTable.Get(173572608),
            this.type.ToString().ToLower(),
            StringTable.Get(173575550)
        };

        string sql = String.Concat(objects);
        Database.ExecuteNonQuery(sql);
        // Drops the cached list so the next load includes the new row.
        all = null;
    }

    public void Delete()
    {
        // The row is selected by this instance's id, so it must carry the stored id, as set by
        // FromReader or SetId.
        string sql = StringTable.Get(173573468) + this.id + StringTable.Get(173581130);
        Database.ExecuteNonQuery(sql);
        all = null;
    }

    public void Update()
    {
        string memo = this.GetMemo().Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        string description = this.Description.Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        int month = this.Date.Year * 100 + this.Date.Month;

        // Same fields as Insert plus the id at the end, which selects the row; the id is not
        // regenerated.
        object[] objects = new object[]{
            StringTable.Get(173573478), this.Amount, StringTable.Get(173573508), memo, StringTable.Get(173573563), this.categoryText, StringTable.Get(173573549), this.subcategoryText, StringTable.Get(173573579), this.payerText, StringTable.Get(173573630), this.payeeText, StringTable.Get(173573142), description, StringTable.Get(173573135), this.Date.ToString(StringTable.Get(173581153)), StringTable.Get(173573176), month, StringTable.Get(173573161), this.type.ToString().ToLower(), StringTable.Get(173573211), this.GetBorrowerText(), StringTable.Get(173573197), this.GetMemberText(), StringTable.Get(173573217), this.id, StringTable.Get(173581130)
        };

        string sql = String.Concat(objects);
        Database.ExecuteNonQuery(sql);
        all = null;
    }

    // ------------ 静态方法区块 ------------

    /// <summary>
    /// 获取所有账单
    /// </summary>
    /// <returns>账单的列表</returns>
    static public List<Transaction> LoadAll()
    {
        // Uses an empty filter; if the previous load used another filter, this forces a fresh
        // query.
        return LoadFiltered(string.Empty);
    }

    /// <summary>
    /// 获取所有账单集合
    /// </summary>
    /// <returns>所有账单集合</returns>
    static public List<DailyBills> GroupByDate(string filter)
    {
        List<DailyBills> billByDateList = new List<DailyBills>();

        List<Transaction> bills = LoadFiltered(filter);

        // MinValue as the starting value means the first bill opens a group unless its Date is
        // DateTime.MinValue.
        DateTime lastDate = DateTime.MinValue;

        // 将数据按订单日期，分组出一个账单日期对象的列表
        foreach (Transaction bill in bills)
        {
            // A group starts whenever the Date differs from the previous bill's, so grouping
            // relies on the order LoadFiltered returns; the comparison is on the full DateTime,
            // time of day included.
            if (bill.Date != lastDate)
            {
                lastDate = bill.Date;
                DailyBills billByDate = new DailyBills();
                billByDate.Date = bill.Date;
                // Each group's list is gathered from the whole result, not just adjacent bills, so
                // it holds every bill with that exact Date.
                billByDate.BillList = (from b in bills where b.Date == billByDate.Date select b).ToList();
                billByDateList.Add(billByDate);
            }
        }
        return billByDateList;
    }

    /// <summary>
    /// 获取所有账单
    /// </summary>
    /// <returns>账单的列表</returns>
    static public List<Transaction> LoadFiltered(string filter)
    {
        // The null test makes a first call with a null filter clear the cache too; otherwise any
        // change of filter string discards it.
        if (Transaction.lastFilter == null || Transaction.lastFilter != filter)
        {
            all = null;
            Transaction.lastFilter = filter;
        }

        if (all == null)
        {
            // A non-empty filter gets a fixed prefix before being placed in the query; an empty or
            // null one adds nothing.
            if (!string.IsNullOrEmpty(filter))
            {
                filter = StringTable.Get(173587579) + filter;
            }

            List<Transaction> result = new List<Transaction>();

            string sql = StringTable.Get(173573268) + filter + StringTable.Get(173573894);

            SQLiteDataReader reader = Database.ExecuteReader(sql);

            while (reader.Read())
            {
                // Rows are converted in reader order, which is the order GroupByDate depends on.
                result.Add(FromReader(reader));
            }

            reader.Close();

            all = result;
        }

        // The cached list itself is returned, so changes callers make to it persist until the
        // cache is cleared.
        return all;
    }

    static public Dictionary<string, double> GetTotals(string filter)
    {
        // Same totals with no type restriction.
        return GetTotalsByFilter(filter, string.Empty);
    }

    static public Dictionary<string, double> GetTotalsByFilter(string filter, string filterByType)
    {
        Dictionary<string, double> result = new Dictionary<string, double>();

        // Nine keys are seeded with zero so each exists even when the query returns no row for it;
        // six of them are the kind strings FromReader compares against.
        result[StringTable.Get(173582993)] = 0;
        result[StringTable.Get(173583018)] = 0;
        result[StringTable.Get(173573970)] = 0;
        result[StringTable.Get(173573953)] = 0;
        result[StringTable.Get(173574007)] = 0;
        result[StringTable.Get(173584345)] = 0;
        result[StringTable.Get(173584300)] = 0;
        result[StringTable.Get(173584324)] = 0;
        result[StringTable.Get(173584375)] = 0;

        string where = string.Empty;
        if (!string.IsNullOrEmpty(filter))
        {
            where = StringTable.Get(173573985) + filter;
        }

        if (!string.IsNullOrEmpty(filterByType))
        {
            where += StringTable.Get(173580940) + filterByType;
        }

        // The closing fragment is added only when something went into the clause, so with both
        // inputs empty the query gets no extra text.
        if (where.Length > 0)
        {
            where += StringTable.Get(173575396);
        }

        string sql = StringTable.Get(173574034) + where + StringTable.Get(173574054);

        SQLiteDataReader reader = Database.ExecuteReader(sql);

        while (reader.Read())
        {
            // Column 0 is lowercased to pick the key and overwrites the seeded zero; a value not
            // among the seeded keys adds a new entry. Values are rounded to two decimals.
            result[(reader.GetString(0)).ToLower()] = Math.Round(reader.GetDouble(1), 2);
        }

        reader.Close();

        // Recomputes this key as the rounded sum of the six kind totals, replacing anything the
        // query set for it.
        result[StringTable.Get(173574007)] = Math.Round(result[StringTable.Get(173582993)] + result[StringTable.Get(173583018)] + result[StringTable.Get(173584345)] + result[StringTable.Get(173584300)] + result[StringTable.Get(173584324)] + result[StringTable.Get(173584375)], 2);

        // The pattern is tested against the assembled clause; on a match, capture group 1 is taken
        // as an account code and a second query adds that account's two extra totals.
        Regex regex = new Regex(StringTable.Get(173574105));

        if (regex.IsMatch(where))
        {
            string accountId = regex.Match(where).Groups[1].Value;
            sql = StringTable.Get(173574128) + where + StringTable.Get(173573644);
            reader = Database.ExecuteReader(sql);
            while (reader.Read())
            {
                // Column 0 equal to the account adds column 2 to one total; otherwise column 1
                // equal to it subtracts column 2 into the other. Rows matching neither are
                // ignored, and a row matching both counts only in the first branch.
                if (reader.GetString(0) == accountId)
                {
                    result[StringTable.Get(173573953)] += reader.GetDouble(2);
                }
                else if (reader.GetString(1) == accountId)
                {
                    result[StringTable.Get(173573970)] += -reader.GetDouble(2);
                }
            }
            reader.Close();
            // Both totals are then folded into the combined total computed earlier.
            result[StringTable.Get(173574007)] += result[StringTable.Get(173573953)] + result[StringTable.Get(173573970)];
        }
        else
        {
            // Without an account match the two account-only keys are removed, so callers must not
            // assume they exist.
            result.Remove(StringTable.Get(173573970));
            result.Remove(StringTable.Get(173573953));
        }
        return result;
    }

    static public List<string> ListNames()
    {
        List<string> result = new List<string>();

        // Runs a fixed query and collects only column 0 of each row, as strings, in reader order.
        SQLiteDataReader reader = Database.ExecuteReader(StringTable.Get(173573678));

        while (reader.Read())
        {
            result.Add(reader.GetString(0));
        }

        reader.Close();

        return result;
    }

    static public Transaction FindById(string id)
    {
        List<Transaction> bills = LoadAll();
        // Searches the unfiltered cache, reloading if another filter was active; First throws
        // InvalidOperationException when no bill has the id.
        return (from b in bills where b.GetId() == id select b).First();
    }

    static public Transaction FromReader(SQLiteDataReader reader)
    {
        Transaction bill = new Transaction();
        // Each column is cast directly, so a non-string value such as DBNull in a text column
        // throws InvalidCastException.
        bill.SetId((String)reader[StringTable.Get(173582751)]);
        bill.SetMemo((String)reader[StringTable.Get(173573780)]);
        bill.Description = (String)reader[StringTable.Get(173572742)];
        // An unreadable date becomes DateTime.MaxValue instead of aborting the load.
        try
        {
            bill.Date = (DateTime)reader[StringTable.Get(173587457)];
        }
        catch
        {
            bill.Date = DateTime.MaxValue;
        }
        // The text setters are used so each cached lookup object starts empty and resolves on
        // first access.
        bill.SetCategoryText((String)reader[StringTable.Get(173587934)]);
        bill.SetSubcategoryText((String)reader[StringTable.Get(173573760)]);
        bill.SetPayerText((String)reader[StringTable.Get(173587916)]);
        bill.SetPayeeText((String)reader[StringTable.Get(173572963)]);
        bill.SetBorrowerText((String)reader[StringTable.Get(173587475)]);
        bill.SetMemberText((String)reader[StringTable.Get(173587939)]);

        String kind = (String)reader[StringTable.Get(173583217)];
        // Kind strings map to TransactionKind; an unmatched value leaves the field at the enum's
        // default.
        if (kind == StringTable.Get(173582993))
        {
            bill.type = TransactionKind.Expense;
        }
        else if (kind == StringTable.Get(173583018))
        {
            bill.type = TransactionKind.Income;
        }
        else if (kind == StringTable.Get(173584310))
        {
            bill.type = TransactionKind.Transfer;
        }
        else if (kind == StringTable.Get(173584300))
        {
            bill.type = TransactionKind.Lend;
        }
        else if (kind == StringTable.Get(173584345))
        {
            bill.type = TransactionKind.Borrow;
        }
        else if (kind == StringTable.Get(173584375))
        {
            bill.type = TransactionKind.Repay;
        }
        else if (kind == StringTable.Get(173584324))
        {
            bill.type = TransactionKind.Refund;
        }

        // Set after the kind so the setter applies the right sign and rounding to the stored
        // value.
        bill.Amount = (double)reader[StringTable.Get(173585671)];

        return bill;
    }

    static public List<int> LoadMonths()
    {
        List<int> result = new List<int>();

        SQLiteDataReader reader = Database.ExecuteReader(StringTable.Get(173573818));

        while (reader.Read())
        {
            // The value is read as a 64-bit integer and narrowed to int; a year×100+month value
            // fits in an int.
            result.Add((int)reader.GetInt64(0));
        }
        reader.Close();

        return result;
    }

    static public List<int> LoadYears()
    {
        List<int> result = new List<int>();
        List<int> allMonth = LoadMonths();
        foreach (int month in allMonth)
        {
            // Integer division drops the two month digits; the Contains check keeps only the first
            // occurrence of each year, so order follows LoadMonths.
            int year = month / 100;
            if (!result.Contains(year))
            {
                result.Add(year);
            }
        }
        return result;
    }

    static public void ResetCache()
    {
        // Forces the next LoadFiltered to query; lastFilter is kept, and the null list alone
        // triggers the reload.
        all = null;
    }
}
