/*
 * Loads, caches and edits rows of the Borrower table, passing values as arguments after each
 * statement. GetAll fills a static list ordered by name on first use. Insert, Update and Delete
 * clear that list so the next read reloads, and Find searches it by id.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

/// <summary>
/// 借款人: a borrower, carried by a bill as its label.
/// </summary>
public sealed class Borrower : ReportItem
{
    static private List<Borrower> all;

    // 描述
    private string description;

    public string Description
    {
        get { return this.description; }
        set { this.description = value; }
    }

    static public Borrower Find(string id)
    {
        // List.Find returns null when no cached borrower has the id.
        return GetAll().Find(a => a.GetCode() == id);
    }

    static public List<Borrower> GetAll()
    {
        if (all == null)
        {
            List<Borrower> result = new List<Borrower>();
            // This runs only while the cache is null; the result is kept until Insert, Update,
            // Delete or ResetCache clears it.
            SQLiteDataReader reader = Database.ExecuteReader("SELECT Id, Name, Description FROM Borrower ORDER BY Name");
            while (reader.Read())
            {
                Borrower borrower = new Borrower();
                borrower.SetCode(reader.GetString(0));
                borrower.Name = reader.GetString(1);
                borrower.Description = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                result.Add(borrower);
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
        // A borrower counts as used when any Bill row's Label holds its id.
        return Convert.ToInt32(Database.ExecuteScalar("SELECT COUNT(*) FROM Bill WHERE Label = @p0", this.GetCode())) > 0;
    }

    public void Insert()
    {
        // A generated GUID is used only for the insert; this object's code stays empty.
        string id = string.IsNullOrEmpty(this.GetCode()) ? Guid.NewGuid().ToString() : this.GetCode();
        Database.ExecuteNonQuery("INSERT INTO Borrower (Id, Name, Description) VALUES (@p0, @p1, @p2)", id, this.Name, this.Description);
        all = null;
    }

    public void Update()
    {
        Database.ExecuteNonQuery("UPDATE Borrower SET Name = @p0, Description = @p1 WHERE Id = @p2", this.Name, this.Description, this.GetCode());
        all = null;
    }

    public void Delete()
    {
        Database.ExecuteNonQuery("DELETE FROM Borrower WHERE Id = @p0", this.GetCode());
        all = null;
    }

    static public void ResetCache()
    {
        all = null;
    }
}
