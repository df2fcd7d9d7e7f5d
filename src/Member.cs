/*
 * Member caches every Member row, ordered by Name, in a static list that GetAll fills on first
 * use. Insert, Update and Delete send parameterized SQL and then null the cache, so the next
 * GetAll reads again. IsInUse counts bills whose Category column holds the member's code.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

/// <summary>
/// 成员: a member, carried by a bill as its category.
/// </summary>
public sealed class Member : ReportItem
{
    static private List<Member> all;

    // 描述
    private string description;

    public string Description
    {
        get { return this.description; }
        set { this.description = value; }
    }

    static public Member FindById(string id)
    {
        // Find gives null when no cached member has this code.
        return GetAll().Find(a => a.GetCode() == id);
    }

    static public List<Member> GetAll()
    {
        if (all == null)
        {
            List<Member> result = new List<Member>();
            SQLiteDataReader reader = Database.ExecuteReader("SELECT Id, Name, Description FROM Member ORDER BY Name");
            while (reader.Read())
            {
                Member member = new Member();
                member.SetCode(reader.GetString(0));
                member.Name = reader.GetString(1);
                // A null description becomes an empty string, unlike Name, which must be non-null
                // text.
                member.Description = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                result.Add(member);
            }
            reader.Close();
            all = result;
        }
        return all;
    }

    /// <summary>
    /// 是否被账单使用
    /// </summary>
    public bool IsInUse()
    {
        return Convert.ToInt32(Database.ExecuteScalar("SELECT COUNT(*) FROM Bill WHERE Category = @p0", this.GetCode())) > 0;
    }

    public void Insert()
    {
        // A generated Guid is used only in the INSERT and is not stored back as this object's
        // code.
        string id = string.IsNullOrEmpty(this.GetCode()) ? Guid.NewGuid().ToString() : this.GetCode();
        Database.ExecuteNonQuery("INSERT INTO Member (Id, Name, Description) VALUES (@p0, @p1, @p2)", id, this.Name, this.Description);
        all = null;
    }

    public void Update()
    {
        Database.ExecuteNonQuery("UPDATE Member SET Name = @p0, Description = @p1 WHERE Id = @p2", this.Name, this.Description, this.GetCode());
        all = null;
    }

    public void Delete()
    {
        Database.ExecuteNonQuery("DELETE FROM Member WHERE Id = @p0", this.GetCode());
        all = null;
    }

    static public void ResetCache()
    {
        all = null;
    }
}
