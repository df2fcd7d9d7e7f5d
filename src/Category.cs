using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.SQLite;
using System.Data;
using PrideMex;

/// <summary>
/// Category node in a two-level tree with a lazily filled static cache; every write clears the
/// cache.
/// </summary>
public sealed class Category : ReportItem
{
    /// <summary>
    /// Cached tree-shaped list; null means it must be reloaded from the database.
    /// </summary>
    private static List<Category> _fundList;

    /// <summary>
    /// Cached flat list of all rows carrying parent codes; ReadTree builds children from it.
    /// </summary>
    private static List<Category> _fundIdxList;

    #region 属性
    /// <summary>
    /// 分类代码
    /// </summary>
    /// <returns></returns>
    public string GetCode2()
    {
        return this._code;
    }
    public void SetCode2(string value)
    {
        this._code = value;
    }
    private string _code;

    public int GetSequence()
    {
        return this._netValue;
    }
    public void SetSequence(int value)
    {
        this._netValue = value;
    }
    private int _netValue;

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
        return this._category;
    }
    public void SetParentCode(string value)
    {
        this._category = value;
    }
    private string _category;
    /// <summary>
    /// 上一级分类
    /// </summary>
    /// <returns></returns>
    public Category GetParent()
    {
        return this._Parent;
    }
    public void SetParent(Category value)
    {
        this._Parent = value;
    }
    private Category _Parent;
    /// <summary>
    /// 下一级分类
    /// </summary>
    /// <returns></returns>
    public List<Category> Children
    {
        get
        {
            return this._Child;
        }
        set
        {
            this._Child = value;
        }
    }
    private List<Category> _Child;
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
        return this._Priority;
    }
    public void SetRank(int value)
    {
        this._Priority = value;
    }
    private int _Priority;
    #endregion

    #region 方法

    /// <summary>
    /// 是否有子根目录
    /// </summary>
    /// <returns></returns>
    public bool HasChildren()
    {
        String strSQL;
        if (this.GetParentCode() == null)
        {
            // Root and child rows use different count queries, chosen by whether a parent code is
            // set.
            strSQL = StringResources.FUNDGETROOTCHILDCOUNT + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
        }
        else
        {
            strSQL = StringResources.FUNDGETCHILDCOUNT + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
        }
        // Assumes the scalar is never null; a null result throws here.
        int count = int.Parse(Database.ExecuteScalar3(strSQL).ToString());
        return count > 0;
    }

    /// <summary>
    /// 按代码查询对象
    /// </summary>
    /// <param name="code">分类代码</param>
    /// <returns>对象</returns>
    public static Category FindByCode(string code)
    {
        // Searches only the list GetRootItems returns, so entries held only as children are not
        // found here.
        List<Category> list = GetRootItems();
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
        if (_fundList == null)
        {
            List<Category> list = new List<Category>();
            //查询数据库钟的属性信息
            SQLiteDataReader reader = Database.ExecuteReader(StringResources.FUNDLIST);
            while (reader.Read())
            {
                list.Add(ReadTree(reader));
            }
            reader.Close();

            _fundList = list;
        }

        return _fundList;
    }

    /// <summary>
    /// Ｇet属性列表
    /// </summary>
    /// <returns></returns>
    public static List<Category> GetAllItems()
    {
        //如果缓存对象为空，则将属性存入缓存
        if (_fundIdxList == null)
        {
            List<Category> list = new List<Category>();
            //查询数据库钟的属性信息
            SQLiteDataReader reader = Database.ExecuteReader(StringResources.FUNDIDXLIST);
            while (reader.Read())
            {
                list.Add(ReadFlat(reader));
            }
            reader.Close();

            _fundIdxList = list;
        }

        return _fundIdxList;
    }

    /// <summary>
    /// 按代码筛选列表
    /// </summary>
    /// <returns>代码匹配的列表</returns>
    public static List<Category> FilterByCode(string strcategory)
    {
        List<Category> Fundlist = GetRootItems();
        List<Category> query = Fundlist.Where(o => o.GetCode2() == strcategory).ToList();
        return query;
    }
    /// <summary>
    /// 保存属性
    /// </summary>
    public void Insert()
    {
        String strSQL;
        string idx = this.GetCode();
        if (string.IsNullOrEmpty(idx))
        {
            // A missing key gets a new GUID, so inserts never need a key from the caller.
            idx = System.Guid.NewGuid().ToString();
        }
        // Name and description are escaped by text replacement and spliced into the SQL string,
        // not bound as parameters.
        string name = this.Name.Replace(StringResources.PAGEOFFESTONE, StringResources.SQLESCAPE);
        string description = this.Description.Replace(StringResources.PAGEOFFESTONE, StringResources.SQLESCAPE);
        if (this.GetParentCode() == null)
        {
            strSQL = StringResources.FUNDINSERT1 + EscapeLiteral(idx) + StringResources.SPLIT + name + StringResources.SPLIT + EscapeLiteral(this.GetCode2()) + StringResources.SPLIT + description + StringResources.FULLSTOP;
        }
        else
        {
            strSQL = StringResources.FUNDINSERT2 + EscapeLiteral(idx) + StringResources.SPLIT + EscapeLiteral(this.GetParentCode()) + StringResources.SPLIT + name + StringResources.SPLIT + EscapeLiteral(this.GetCode2()) + StringResources.SPLIT + description + StringResources.FULLSTOP;
        }
        Database.ExecuteNonQuery2(strSQL);
        // Cache is cleared after every write so the next read reloads both lists.
        ClearCache();
    }

    /// <summary>
    /// 更新分类
    /// </summary>
    public void Update()
    {
        String strSQL;
        string name = this.Name.Replace(StringResources.PAGEOFFESTONE, StringResources.SQLESCAPE);
        string description = this.Description.Replace(StringResources.PAGEOFFESTONE, StringResources.SQLESCAPE);
        if (this.GetParentCode() == null)
        {
            strSQL = StringResources.FUNDUPDATE1 + name + StringResources.FUNDUPDATECODE + EscapeLiteral(this.GetCode2()) + StringResources.FUNDUPDATEDESC + description + StringResources.FUNDUPDATEWHERE + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
            Database.ExecuteNonQuery2(strSQL);
        }
        else
        {
            strSQL = StringResources.FUNDUPDATE2 + EscapeLiteral(this.GetParentCode()) + StringResources.FUNDUPDATENAME + name + StringResources.FUNDUPDATECODE + EscapeLiteral(this.GetCode2()) + StringResources.FUNDUPDATEDESC + description + StringResources.FUNDUPDATEWHERE + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
            Database.ExecuteNonQuery2(strSQL);

            // After re-parenting, a matching row means dependent rows must be moved to the new
            // parent as well.
            strSQL = StringResources.FUNDCHECKPARENT + EscapeLiteral(this.GetParentCode()) + StringResources.FUNDCHECKPARENTWHERE + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
            if (Database.RowExists(strSQL))
            {
                strSQL = StringResources.FUNDMOVEPARENT + EscapeLiteral(this.GetParentCode()) + StringResources.FUNDMOVEPARENTWHERE + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
                Database.ExecuteNonQuery2(strSQL);
                // Moved rows change what the transaction cache holds, so it is reset too.
                Transaction.ResetCache();
            }
        }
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
            // Root and child rows use different delete statements; the shown code deletes no
            // descendants.
            strSQL = StringResources.FUNDREMOVE + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
        }
        else
        {
            strSQL = StringResources.FUNDREMOVECHILD + EscapeLiteral(this.GetCode()) + StringResources.PAGEOFFESTONE;
        }
        Database.ExecuteNonQuery2(strSQL);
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

        category.SetCode((string)reader[StringResources.KEYIDENTIFICATION]);
        category.SetCode2((string)reader[StringResources.CODEIDENTIFICATION]);
        category.Name = (string)reader[StringResources.NAMEIDENTIFICATION];
        category.Description = (reader[StringResources.DESCIDENTIFICATION] is DBNull) ? string.Empty : (string)reader[StringResources.DESCIDENTIFICATION];

        // The rank column holds a nullable integer; DBNull maps to 0.
        category.SetRank((reader[StringResources.NETVALUEIDENTIFICATION] is DBNull) ? 0 : (int)reader[StringResources.NETVALUEIDENTIFICATION]);
        // Calls GetAllItems, so the flat cache is filled before the tree while the tree loads.
        category.Children = GetAllItems().Where(o => o.GetParentCode() == category.GetCode()).ToList();
        foreach (Category o in category.Children)
        {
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
        category.SetCode2((string)reader[StringResources.CODEIDENTIFICATION]);
        category.Name = (string)reader[StringResources.NAMEIDENTIFICATION];
        category.Description = (reader[StringResources.DESCIDENTIFICATION] is DBNull) ? string.Empty : (string)reader[StringResources.DESCIDENTIFICATION];
        category.SetRank((reader[StringResources.NETVALUEIDENTIFICATION] is DBNull) ? 0 : (int)reader[StringResources.NETVALUEIDENTIFICATION]);
        // A DBNull parent column maps to null, which marks a root entry elsewhere in this class.
        category.SetParentCode((reader[StringResources.CATEGORYIDENTIFICATION] is DBNull) ? null : (string)reader[StringResources.CATEGORYIDENTIFICATION]);
        return category;
    }


    /// <summary>
    /// 清空列表
    /// </summary>
    public static void ClearCache()
    {
        _fundList = null;
        _fundIdxList = null;
    }

    private static string EscapeLiteral(string value)
    {
        // Null passes through as null, so string concatenation leaves that spot empty.
        return value == null ? null : value.Replace(StringResources.PAGEOFFESTONE, StringResources.SQLESCAPE);
    }
    #endregion
}
