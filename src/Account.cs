using System;
using System.Collections.Generic;
using System.Data.SQLite;

/// <summary>
/// 借款人: a borrower, carried by a bill as its label.
/// </summary>
public sealed class Account : ReportItem
{
    static private List<Account> all;

    // 描述
    private string description;

    public string Description
    {
        get { return this.description; }
        set { this.description = value; }
    }

    static public Account Find(string id)
    {
        return GetAll().Find(a => a.GetCode() == id);
    }

    static public List<Account> GetAll()
    {
        if (all == null)
        {
            List<Account> result = new List<Account>();
            SQLiteDataReader reader = Database.ExecuteReader("SELECT Id, Name, Description FROM Borrower ORDER BY Name");
            while (reader.Read())
            {
                Account account = new Account();
                account.SetCode(reader.GetString(0));
                account.Name = reader.GetString(1);
                account.Description = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                result.Add(account);
            }
            reader.Close();
            all = result;
        }
        return all;
    }

    /// <summary>
    /// 是否被账单使用
    /// </summary>
    public bool IsUsed()
    {
        return Convert.ToInt32(Database.ExecuteScalar3("SELECT COUNT(*) FROM Bill WHERE Label = @p0", this.GetCode())) > 0;
    }

    public void Insert()
    {
        string id = string.IsNullOrEmpty(this.GetCode()) ? Guid.NewGuid().ToString() : this.GetCode();
        Database.ExecuteNonQuery2("INSERT INTO Borrower (Id, Name, Description) VALUES (@p0, @p1, @p2)", id, this.Name, this.Description);
        all = null;
    }

    public void Update()
    {
        Database.ExecuteNonQuery2("UPDATE Borrower SET Name = @p0, Description = @p1 WHERE Id = @p2", this.Name, this.Description, this.GetCode());
        all = null;
    }

    public void Delete()
    {
        Database.ExecuteNonQuery2("DELETE FROM Borrower WHERE Id = @p0", this.GetCode());
        all = null;
    }

    static public void ResetCache()
    {
        all = null;
    }
}
