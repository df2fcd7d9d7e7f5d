/*
 * Keeps financial accounts in a SQLite table and works out each account's period sums and balance.
 * A static list caches every account: LoadAccounts fills it through LoadWhere and FromReader.
 * MoveTo, DeleteById, Save and Update each write with a statement built by concatenating
 * string-table fragments, then clear that cache so the next GetAll reloads. GetBalances takes the
 * cached accounts, fills their income, expense, loan and transfer sums from two aggregate queries,
 * and appends a synthetic total account. Summary and Balance read those sums back, each rounded to
 * two places.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.SQLite;

/// <summary>
/// 账户
/// </summary>
public sealed class Account : ReportItem
{
    // 账户金额
    private double amount;

    // 账户余额
    private double balanceAmount;

    // 期间收入
    private double inAmount;

    // 期间支出
    private double outAmount;

    // 期间转出
    private double transferOutAmount;

    // 期间转入
    private double transferInAmount;

    // 期间借入
    private double borrowAmount;

    // 期间贷出
    private double lendAmount;

    // 期间偿还借款
    private double refundAmount;

    // 期间偿还贷款
    private double repayAmount;

    /// <summary>
    /// Shared cache of loaded accounts; null means the next GetAll or LoadAccounts call queries the
    /// database again.
    /// </summary>
    static private List<Account> allBalances;

    // 账户类型
    private string kind;

    // 排序位置
    private int position;

    // 账单数量
    private int transactionCount;

    // 账户描述
    private string description;

    public string GetKind()
    {
        return this.kind;
    }

    public void SetKind(string kind)
    {
        this.kind = kind;
    }

    /// <summary>
    /// The getter rounds to two places but the setter keeps the value as given, and Save and Update
    /// write that unrounded field.
    /// </summary>
    public double Amount
    {
        get { return Math.Round(this.amount, 2); }
        set { this.amount = value; }
    }

    public double Balance
    {
        // Adds the opening amount and all eight period sums, transfers included, and rounds once
        // at the end; e.g. amount 100, income 50 and expense -30 give 120. Every sum is added, so
        // a sum lowers the result only when it is stored as a negative number.
        get { return Math.Round(this.amount + this.inAmount + this.outAmount + this.transferOutAmount + this.transferInAmount + this.borrowAmount + this.lendAmount + this.refundAmount + this.repayAmount, 2); }
        set { this.balanceAmount = value; }
    }

    /// <summary>
    /// Each sum getter below rounds to two places and each setter stores the value unrounded.
    /// </summary>
    public double GetIncomeSum()
    {
        return Math.Round(this.inAmount, 2);
    }

    public void SetIncomeSum(double amount)
    {
        this.inAmount = amount;
    }

    public double GetExpenseSum()
    {
        return Math.Round(this.outAmount, 2);
    }

    public void SetExpenseSum(double amount)
    {
        this.outAmount = amount;
    }

    public double GetTransferOut()
    {
        return Math.Round(this.transferOutAmount, 2);
    }

    public void SetTransferOut(double amount)
    {
        this.transferOutAmount = amount;
    }

    public double GetTransferIn()
    {
        return Math.Round(this.transferInAmount, 2);
    }

    public void SetTransferIn(double amount)
    {
        this.transferInAmount = amount;
    }

    public double GetBorrowSum()
    {
        return Math.Round(this.borrowAmount, 2);
    }

    public void SetBorrowSum(double amount)
    {
        this.borrowAmount = amount;
    }

    public double GetLendSum()
    {
        return Math.Round(this.lendAmount, 2);
    }

    public void SetLendSum(double amount)
    {
        this.lendAmount = amount;
    }

    public double GetRefundSum()
    {
        return Math.Round(this.refundAmount, 2);
    }

    public void SetRefundSum(double amount)
    {
        this.refundAmount = amount;
    }

    public double GetRepaySum()
    {
        return Math.Round(this.repayAmount, 2);
    }

    public void SetRepaySum(double amount)
    {
        this.repayAmount = amount;
    }

    public int GetPosition()
    {
        return this.position;
    }

    public void SetPosition(int position)
    {
        this.position = position;
    }

    public int GetTransactionCount()
    {
        return this.transactionCount;
    }

    public void SetTransactionCount(int count)
    {
        this.transactionCount = count;
    }

    public string Description
    {
        get { return this.description; }
        set { this.description = value; }
    }

    public string Summary
    {
        get
        {
            // For each sum that is not zero, appends a string-table label and the rounded value,
            // in a fixed order. For example, expense -12.5 and income 30 with the rest zero give
            // the expense label, -12.5, the income label, then 30. With every sum zero the result
            // is empty.
            string result = string.Empty;

            if (this.GetExpenseSum() != 0)
            {
                result = result + StringTable.Get(173575878) + this.GetExpenseSum();
            }

            if (this.GetIncomeSum() != 0)
            {
                result = result + StringTable.Get(173575927) + this.GetIncomeSum();
            }

            if (this.GetTransferOut() != 0)
            {
                result = result + StringTable.Get(173575910) + this.GetTransferOut();
            }

            if (this.GetTransferIn() != 0)
            {
                result = result + StringTable.Get(173572373) + this.GetTransferIn();
            }

            if (this.GetLendSum() != 0)
            {
                result = result + StringTable.Get(173572356) + this.GetLendSum();
            }

            if (this.GetBorrowSum() != 0)
            {
                result = result + StringTable.Get(173572411) + this.GetBorrowSum();
            }

            if (this.GetRepaySum() != 0)
            {
                result = result + StringTable.Get(173572394) + this.GetRepaySum();
            }

            if (this.GetRefundSum() != 0)
            {
                result = result + StringTable.Get(173572441) + this.GetRefundSum();
            }

            // Trim removes only leading and trailing whitespace.
            return result.Trim();
        }
    }

    /// <summary>
    /// 是否已经有账单
    /// </summary>
    /// <returns>布尔值</returns>
    public bool HasTransactions()
    {
        // The account code is placed between two string-table fragments to form the count query.
        string sql = StringTable.Get(173572424) + this.GetCode() + StringTable.Get(173581130);

        // The scalar is parsed from its text, so anything that is not an integer string throws
        // FormatException.
        int count = int.Parse(Database.ExecuteScalar(sql).ToString());
        return count > 0;
    }

    /// <summary>
    /// 设置排序位置
    /// </summary>
    /// <param name="position">位置</param>
    public void MoveTo(int position)
    {
        // When the position is unchanged, nothing is written and the cache is kept.
        if (position != this.GetPosition())
        {
            this.SetPosition(position);
            object[] objects = new object[]{
                StringTable.Get(173572481), this.GetPosition(), StringTable.Get(173572516), this.GetCode(), StringTable.Get(173581130)
            };
            string sql = String.Concat(objects);
            Database.ExecuteNonQuery(sql);
            // Clearing the cache makes the next GetAll read the updated row.
            allBalances = null;
        }
    }

    static public List<Account> GetAll()
    {
        return LoadAccounts(true);
    }

    static public List<Account> LoadAccounts(bool useCache)
    {
        // 如果不使用缓存
        if (!useCache)
        {
            // Passing false forces a reload even when a cached list exists.
            allBalances = null;
        }

        // 缓存不存在
        if (allBalances == null)
        {
            // A fixed query from the string table selects the rows, and the result becomes the
            // shared cache.
            allBalances = LoadWhere(StringTable.Get(173572570));
        }

        return allBalances;
    }

    static public List<Account> GetBalances()
    {
        // The list is new but its Account objects are the cached ones, so sums set below stay on
        // them until the cache is cleared. Only the appended total row stays out of the cache
        // list.
        List<Account> balanceList = new List<Account>(GetAll());

        string sql = StringTable.Get(173572172);
        SQLiteDataReader reader = Database.ExecuteReader(sql);

        // Transfer sums are zeroed because the transfer loop adds to them. The other sums are
        // overwritten only when a matching row arrives.
        foreach (Account balance in balanceList)
        {
            balance.SetTransferOut(0);
            balance.SetTransferIn(0);
            balance.Balance = balance.Amount;
        }

        // 统计各账户的收支
        while (reader.Read())
        {
            string code = string.Empty;
            // A null account column gives an empty code, which matches only an account whose code
            // is empty.
            if (!reader.IsDBNull(0))
            {
                code = (string)reader[StringTable.Get(173587916)];
            }
            string kind = (string)reader[StringTable.Get(173583217)];
            double sum = (double)reader[StringTable.Get(173585671)];

            foreach (Account balance in balanceList)
            {
                if (balance.GetCode() == code)
                {
                    // Each setter replaces the sum, so a second row with the same code and kind
                    // overwrites the first. A kind that matches none of the six string-table kinds
                    // sets no sum.
                    if (kind == StringTable.Get(173583018))
                    {
                        balance.SetIncomeSum(sum);
                    }
                    else if (kind == StringTable.Get(173582993))
                    {
                        balance.SetExpenseSum(sum);
                    }
                    else if (kind == StringTable.Get(173584345))
                    {
                        balance.SetBorrowSum(sum);
                    }
                    else if (kind == StringTable.Get(173584300))
                    {
                        balance.SetLendSum(sum);
                    }
                    else if (kind == StringTable.Get(173584324))
                    {
                        balance.SetRefundSum(sum);
                    }
                    else if (kind == StringTable.Get(173584375))
                    {
                        balance.SetRepaySum(sum);
                    }
                    balance.Balance = balance.Balance + sum;
                }
            }
        }
        // The first reader is closed before the second query opens another.
        reader.Close();

        // 统计各账户的转账
        sql = StringTable.Get(173572876);
        reader = Database.ExecuteReader(sql);
        while (reader.Read())
        {
            string fromCode;
            string toCode;
            // A null source or target column falls back to the first account in the list, which
            // throws ArgumentOutOfRangeException when there are no accounts.
            if (reader.IsDBNull(0))
            {
                fromCode = balanceList[0].GetCode();
            }
            else
            {
                fromCode = (string)reader[StringTable.Get(173587916)];
            }

            if (reader.IsDBNull(1))
            {
                toCode = balanceList[0].GetCode();
            }
            else
            {
                toCode = (string)reader[StringTable.Get(173572963)];
            }

            double sum = (double)reader[StringTable.Get(173585671)];

            // An account whose code equals the first column gets the sum added to its transfer-in.
            // Failing that, one matching the second column gets the sum subtracted from its
            // transfer-out. For example, 50 from A to B raises A's transfer-in by 50 and lowers
            // B's transfer-out by 50.
            foreach (Account balance in balanceList)
            {
                if (balance.GetCode() == fromCode)
                {
                    balance.Balance += sum;
                    balance.SetTransferIn(balance.GetTransferIn() + sum);
                }
                else if (balance.GetCode() == toCode)
                {
                    balance.SetTransferOut(balance.GetTransferOut() + -sum);
                    balance.Balance += -sum;
                }
            }
        }
        reader.Close();

        // The total row is built fresh on each call with a string-table name and code and is never
        // saved.
        Account total = new Account();
        total.Name = StringTable.Get(173573015);
        total.SetCode(StringTable.Get(173582569));
        total.Amount = 0;
        total.SetIncomeSum(0);
        total.SetExpenseSum(0);
        total.SetBorrowSum(0);
        total.SetLendSum(0);
        total.SetRefundSum(0);
        total.SetRepaySum(0);
        total.Balance = 0;

        // 统计所有账户金额
        foreach (Account balance in balanceList)
        {
            total.Amount += balance.Amount;
            total.SetIncomeSum(total.GetIncomeSum() + balance.GetIncomeSum());
            total.SetExpenseSum(total.GetExpenseSum() + balance.GetExpenseSum());
            total.SetBorrowSum(total.GetBorrowSum() + balance.GetBorrowSum());
            total.SetLendSum(total.GetLendSum() + balance.GetLendSum());
            total.SetRefundSum(total.GetRefundSum() + balance.GetRefundSum());
            total.SetRepaySum(total.GetRepaySum() + balance.GetRepaySum());
        }

        // 计算总账户净值
        total.Balance = total.Amount + total.GetIncomeSum() + total.GetExpenseSum() + total.GetBorrowSum() + total.GetLendSum() + total.GetRefundSum() + total.GetRepaySum();

        // 将总账户加入账户列表
        balanceList.Add(total);

        // The total is always the last element, after every real account.
        return balanceList;
    }

    static public Account FindByCode(string code)
    {
        List<Account> balances = GetAll();
        // Linear scan of the cached list; returns the first match, or null when no account has the
        // code.
        IEnumerable<Account> found = from a in balances where a.GetCode() == code select a;
        if (found.Count() > 0)
        {
            return found.First();
        }
        return null;
    }

    static public void DeleteById(string id)
    {
        // The id is placed between string-table fragments, and the cache is cleared so the next
        // GetAll reloads without the deleted row.
        string sql = StringTable.Get(173573020) + id + StringTable.Get(173581130);
        Database.ExecuteNonQuery(sql);
        allBalances = null;
    }

    public void Delete()
    {
        // Deletes by this account's own code.
        DeleteById(this.GetCode());
    }

    public void Save()
    {
        string id = this.GetCode();
        if (string.IsNullOrEmpty(id))
        {
            // An empty code gets a fresh GUID for the inserted row. The GUID is not stored back,
            // so this object's code stays empty after Save.
            id = Guid.NewGuid().ToString();
        }
        // In both name and description, every occurrence of one string-table fragment is replaced
        // by another before they are spliced into the statement.
        string name = this.Name.Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        string description = this.Description.Replace(StringTable.Get(173581130), StringTable.Get(173573035));

        // Values go in the order id, name, kind, raw amount and description, each followed by its
        // own string-table fragment.
        object[] objects = new object[]{
            StringTable.Get(173573074),
            id, StringTable.Get(173575536),
            name, StringTable.Get(173575536),
            this.GetKind(), StringTable.Get(173572633),
            this.amount, StringTable.Get(173572608),
            description,
            StringTable.Get(173575550)
        };
        string sql = String.Concat(objects);
        Database.ExecuteNonQuery(sql);
        allBalances = null;
    }

    public void Update()
    {
        string name = this.Name.Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        // A null description becomes empty before the replacement.
        string description = (this.Description ?? string.Empty).Replace(StringTable.Get(173581130), StringTable.Get(173573035));
        // The account code, last in the statement, selects the row to change.
        object[] objects = new object[]{
            StringTable.Get(173572623), name, StringTable.Get(173572689), this.GetKind(), StringTable.Get(173572674), this.amount, StringTable.Get(173572722), description, StringTable.Get(173572709), this.GetCode(), StringTable.Get(173581130)
        };
        string sql = String.Concat(objects);
        Database.ExecuteNonQuery(sql);
        allBalances = null;
    }

    static public List<Account> LoadWhere(string sql)
    {
        List<Account> result = new List<Account>();
        // The caller supplies the complete query, and each row becomes one account through
        // FromReader, in reader order.
        SQLiteDataReader reader = Database.ExecuteReader(sql);

        while (reader.Read())
        {
            result.Add(Account.FromReader(reader));
        }

        reader.Close();
        return result;
    }

    static public Account FromReader(SQLiteDataReader reader)
    {
        Account account = new Account();
        // Columns are looked up by string-table names, and the amount is rounded to two places on
        // load.
        account.SetCode((String)reader[StringTable.Get(173582751)]);
        account.Name = (String)reader[StringTable.Get(173572761)];
        account.SetKind((string)reader[StringTable.Get(173583217)]);
        account.Amount = Math.Round((Double)reader[StringTable.Get(173585671)], 2);

        // A database null becomes an empty string, so Description is never null after loading.
        if (reader[StringTable.Get(173572742)] is System.DBNull)
        {
            account.Description = string.Empty;
        }
        else
        {
            account.Description = (String)reader[StringTable.Get(173572742)];
        }
        // The cast throws InvalidCastException unless the column value is boxed as Int32.
        account.SetPosition((Int32)reader[StringTable.Get(173572788)]);

        return account;
    }

    /// <summary>
    /// 清除静态类的缓存
    /// </summary>
    static public void ResetCache()
    {
        // Lets other code force the next GetAll or GetBalances to reload from the database.
        allBalances = null;
    }
}
