/*
 * Category keeps two static caches that fill on first use: the root categories from CategoryRoot,
 * each carrying its children, and a flat list of child categories from CategoryChild. Loading the
 * roots also loads the child list, because ReadTree gives each root the cached children whose
 * parent code matches its own code. A null ParentCode marks a root, and it decides which table and
 * which Bill column each query uses. Insert, Update and Delete build SQL text from StringResources
 * pieces with single quotes doubled, then clear both caches so the next lookup reads the database
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.SQLite;
using System.Data;
using PrideMex;

public sealed class Category : ReportItem
{
    /// <summary>
    /// Cached roots, in Rank then Id order; null until GetRootItems runs and again after
    /// ClearCache.
    /// </summary>
    private static List<Category> _rootList;

    /// <summary>
    /// Cached flat child list. The roots' Children lists hold these same objects, not copies.
    /// </summary>
    private static List<Category> _childList;

    #region 属性
    /// <summary>
    /// 分类代码
    /// </summary>
    /// <returns></returns>
    public string GetGroupCode()
    {
        return this._groupCode;
    }
    public void SetGroupCode(string value)
    {
        this._groupCode = value;
    }
    private string _groupCode;

    public int GetSequence()
    {
        return this._sequence;
    }
    public void SetSequence(int value)
    {
        this._sequence = value;
    }
    private int _sequence;

    public double Amount
    {
        get
        {
            return this._amount;
        }
        set
        {
            this._amount = value;
        }
    }
    private double _amount;

    public double Percent
    {
        get
        {
            return this._percent;
        }
        set
        {
            this._percent = value;
        }
    }
    private double _percent;
    /// <summary>
    /// 上一级分类代码
    /// </summary>
    /// <returns></returns>
    public string GetParentCode()
    {
        return this._parentCode;
    }
    public void SetParentCode(string value)
    {
        this._parentCode = value;
    }
    private string _parentCode;
    /// <summary>
    /// 上一级分类
    /// </summary>
    /// <returns></returns>
    public Category GetParent()
    {
        return this._parent;
    }
    public void SetParent(Category value)
    {
        this._parent = value;
    }
    private Category _parent;
    /// <summary>
    /// 下一级分类
    /// </summary>
    /// <returns></returns>
    public List<Category> Children
    {
        get
        {
            return this._children;
        }
        set
        {
            this._children = value;
        }
    }
    private List<Category> _children;
    /// <summary>
    /// 描述
    /// </summary>
    /// <returns></returns>
    public string Description
    {
        get
        {
            return this._description;
        }
        set
        {
            this._description = value;
        }
    }
    private string _description;

    public int GetRank()
    {
        return this._rank;
    }
    public void SetRank(int value)
    {
        this._rank = value;
    }
    private int _rank;
    #endregion

    #region 方法

    /// <summary>
    /// 是否已经有账单
    /// </summary>
    /// <returns></returns>
    public bool HasTransactions()
    {
        String strSQL;
        // Roots come from ReadTree, which never sets a parent code, so their code is counted in
        // Bill.Recurrence and a child's in Bill.Schedule. For a child with code abc the query is
        // SELECT COUNT(*) FROM Bill WHERE Schedule = 'abc'.
        if (this.GetParentCode() == null)
        {
            strSQL = StringResources.ROOTBILLCOUNT + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
        }
        else
        {
            strSQL = StringResources.CHILDBILLCOUNT + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
        }
        // The scalar is turned into text and parsed, so any numeric type the driver returns works.
        int count = int.Parse(Database.ExecuteScalar(strSQL).ToString());
        return count > 0;
    }

    /// <summary>
    /// 按代码查询对象
    /// </summary>
    /// <param name="code">分类代码</param>
    /// <returns>对象</returns>
    public static Category FindByCode(string code)
    {
        List<Category> list = GetRootItems();
        // Only roots are searched, so a child's code gives null here. If codes repeat, the first
        // match in Rank, Id order wins.
        var query = list.Where(o => o.GetCode() == code);
        if (query.Count() > 0)
        {
            return query.First();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 按代码查询子分类
    /// </summary>
    /// <param name="code">分类代码</param>
    /// <returns>对象</returns>
    public static Category FindChildByCode(string code)
    {
        // The flat list holds the child rows, so only a child is found.
        List<Category> list = GetAllItems();
        // As with FindByCode, the first match in Rank, Id order wins, and an unknown code gives
        // null.
        var query = list.Where(o => o.GetCode() == code);
        if (query.Count() > 0)
        {
            return query.First();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Ｇet属性列表
    /// </summary>
    /// <returns></returns>
    public static List<Category> GetRootItems()
    {
        //如果缓存对象为空，则将属性存入缓存
        if (_rootList == null)
        {
            // Each ReadTree call asks GetAllItems for children, so the first root row also loads
            // the child cache.
            List<Category> list = new List<Category>();
            //查询数据库钟的属性信息
            SQLiteDataReader reader = Database.ExecuteReader(StringResources.ROOTLIST);
            while (reader.Read())
            {
                list.Add(ReadTree(reader));
            }
            reader.Close();

            // The cache is set only after every row is read, so an exception while reading leaves
            // it null.
            _rootList = list;
        }

        return _rootList;
    }

    /// <summary>
    /// Ｇet属性列表
    /// </summary>
    /// <returns></returns>
    public static List<Category> GetAllItems()
    {
        //如果缓存对象为空，则将属性存入缓存
        if (_childList == null)
        {
            List<Category> list = new List<Category>();
            //查询数据库钟的属性信息
            SQLiteDataReader reader = Database.ExecuteReader(StringResources.CHILDLIST);
            while (reader.Read())
            {
                list.Add(ReadFlat(reader));
            }
            reader.Close();

            _childList = list;
        }

        return _childList;
    }

    /// <summary>
    /// 按代码筛选列表
    /// </summary>
    /// <returns>代码匹配的列表</returns>
    public static List<Category> FilterByCode(string groupCode)
    {
        List<Category> rootList = GetRootItems();
        // This matches the Code column (the group code), not the Id, and it searches roots only.
        // An unknown group gives an empty list.
        return rootList.Where(o => o.GetGroupCode() == groupCode).ToList();
    }
    /// <summary>
    /// 保存属性
    /// </summary>
    public void Insert()
    {
        String strSQL;
        // A missing code gets a new Guid as its Id. The Guid goes only into the SQL and is not
        // written back to this object, whose code stays empty.
        string idx = this.GetCode();
        if (string.IsNullOrEmpty(idx))
        {
            idx = System.Guid.NewGuid().ToString();
        }
        // Name and Description must not be null here, or Replace throws. Objects loaded by
        // ReadTree or ReadFlat turn a DBNull description into an empty string.
        string name = this.Name.Replace(StringResources.QUOTE, StringResources.SQLESCAPE);
        string description = this.Description.Replace(StringResources.QUOTE, StringResources.SQLESCAPE);
        if (this.GetParentCode() == null)
        {
            // Values follow ROOTINSERT's column order (Id, Name, Code, Description). Id r1, name
            // Food, group F and an empty description give VALUES ('r1', 'Food', 'F', '').
            strSQL = StringResources.ROOTINSERT + EscapeLiteral(idx) + StringResources.SPLIT + name + StringResources.SPLIT + EscapeLiteral(this.GetGroupCode()) + StringResources.SPLIT + description + StringResources.VALUESEND;
        }
        else
        {
            // Child rows add ParentId as the second value, in CHILDINSERT's order.
            strSQL = StringResources.CHILDINSERT + EscapeLiteral(idx) + StringResources.SPLIT + EscapeLiteral(this.GetParentCode()) + StringResources.SPLIT + name + StringResources.SPLIT + EscapeLiteral(this.GetGroupCode()) + StringResources.SPLIT + description + StringResources.VALUESEND;
        }
        Database.ExecuteNonQuery(strSQL);
        // Both caches are dropped so the new row appears on the next read.
        ClearCache();
    }

    /// <summary>
    /// 更新分类
    /// </summary>
    public void Update()
    {
        String strSQL;
        string name = this.Name.Replace(StringResources.QUOTE, StringResources.SQLESCAPE);
        string description = this.Description.Replace(StringResources.QUOTE, StringResources.SQLESCAPE);
        if (this.GetParentCode() == null)
        {
            // Only Name, Code and Description change. Id and Rank stay as stored.
            strSQL = StringResources.ROOTUPDATE + name + StringResources.UPDATECODE + EscapeLiteral(this.GetGroupCode()) + StringResources.UPDATEDESC + description + StringResources.UPDATEWHERE + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
            Database.ExecuteNonQuery(strSQL);
        }
        else
        {
            // ParentId is rewritten too, so an update can move a child under another root.
            strSQL = StringResources.CHILDUPDATE + EscapeLiteral(this.GetParentCode()) + StringResources.UPDATENAME + name + StringResources.UPDATECODE + EscapeLiteral(this.GetGroupCode()) + StringResources.UPDATEDESC + description + StringResources.UPDATEWHERE + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
            Database.ExecuteNonQuery(strSQL);

            // The query looks for bills filed under this child whose root column (Recurrence) no
            // longer names the child's current parent.
            strSQL = StringResources.BILLOTHERPARENT + EscapeLiteral(this.GetParentCode()) + StringResources.BILLOTHERPARENTWHERE + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
            if (Database.RowExists(strSQL))
            {
                // All bills with this child in Schedule get the new root in Recurrence, which
                // keeps a bill's two category columns agreeing. The Transaction cache is reset
                // only when bills actually change.
                strSQL = StringResources.BILLMOVEPARENT + EscapeLiteral(this.GetParentCode()) + StringResources.BILLMOVEPARENTWHERE + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
                Database.ExecuteNonQuery(strSQL);
                Transaction.ResetCache();
            }
        }
        // The caches are cleared after both the category and the bill updates.
        ClearCache();
    }

    /// <summary>
    /// 删除分类
    /// </summary>
    public void Delete()
    {
        string strSQL = string.Empty;

        if (this.GetParentCode() == null)
        {
            // Only the category row is deleted. No bills are touched here, and deleting a root
            // does not remove its CategoryChild rows.
            strSQL = StringResources.ROOTREMOVE + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
        }
        else
        {
            strSQL = StringResources.CHILDREMOVE + EscapeLiteral(this.GetCode()) + StringResources.QUOTE;
        }
        Database.ExecuteNonQuery(strSQL);
        ClearCache();
    }


    /// <summary>
    /// 从SQLite数据取实体，并关联下一级分类
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public static Category ReadTree(SQLiteDataReader reader)
    {
        Category category = new Category();

        // Id, Code and Name are cast straight to string, so these columns must hold non-null text.
        // Description and Rank fall back to an empty string and 0 on DBNull.
        category.SetCode((string)reader[StringResources.KEYIDENTIFICATION]);
        category.SetGroupCode((string)reader[StringResources.CODEIDENTIFICATION]);
        category.Name = (string)reader[StringResources.NAMEIDENTIFICATION];
        category.Description = (reader[StringResources.DESCIDENTIFICATION] is DBNull) ? string.Empty : (string)reader[StringResources.DESCIDENTIFICATION];

        category.SetRank((reader[StringResources.RANKIDENTIFICATION] is DBNull) ? 0 : (int)reader[StringResources.RANKIDENTIFICATION]);
        // The children come from the cached flat list, matched by ParentCode against this root's
        // Id. The root's own ParentCode stays null, which marks it as a root.
        category.Children = GetAllItems().Where(o => o.GetParentCode() == category.GetCode()).ToList();
        foreach (Category o in category.Children)
        {
            // This sets Parent on the shared cached child objects. A child taken from GetAllItems
            // therefore has a parent only if the roots have been loaded since the last ClearCache.
            o.SetParent(category);
        }
        return category;
    }

    /// <summary>
    /// 从SQLite数据取实体
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public static Category ReadFlat(SQLiteDataReader reader)
    {
        Category category = new Category();

        category.SetCode((string)reader[StringResources.KEYIDENTIFICATION]);
        category.SetGroupCode((string)reader[StringResources.CODEIDENTIFICATION]);
        category.Name = (string)reader[StringResources.NAMEIDENTIFICATION];
        category.Description = (reader[StringResources.DESCIDENTIFICATION] is DBNull) ? string.Empty : (string)reader[StringResources.DESCIDENTIFICATION];
        category.SetRank((reader[StringResources.RANKIDENTIFICATION] is DBNull) ? 0 : (int)reader[StringResources.RANKIDENTIFICATION]);
        // A DBNull ParentId becomes null, which the write methods would treat as a root.
        category.SetParentCode((reader[StringResources.PARENTIDENTIFICATION] is DBNull) ? null : (string)reader[StringResources.PARENTIDENTIFICATION]);
        return category;
    }


    /// <summary>
    /// 清空列表
    /// </summary>
    public static void ClearCache()
    {
        // Both lists are cleared together because roots hold objects from the child list. Clearing
        // only one would leave roots pointing at outdated children.
        _rootList = null;
        _childList = null;
    }

    private static string EscapeLiteral(string value)
    {
        // Single quotes are doubled, so O'Neil becomes O''Neil. A null passes through, and
        // concatenating it into the SQL adds nothing.
        return value == null ? null : value.Replace(StringResources.QUOTE, StringResources.SQLESCAPE);
    }
    #endregion
}
