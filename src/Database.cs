using System.Data;
using System.Data.SQLite;
using PrideMex;

/// <summary>
/// 本地数据库访问
/// </summary>
public static class Database
{
    private static SQLiteConnection _connection;

    private static IDbTransaction _transaction;

    /// <summary>
    /// One shared connection is opened when the type is first touched and used by every call.
    /// </summary>
    static Database()
    {
        _connection = new SQLiteConnection(StringResources.CONNECTIONSTRING);
        _connection.Open();
    }

    /// <summary>
    /// 关闭连接
    /// </summary>
    public static void CloseConnection()
    {
        _connection.Close();
    }

    /// <summary>
    /// 打开连接
    /// </summary>
    public static void OpenConnection()
    {
        _connection.Open();
    }

    /// <summary>
    /// 开始事务
    /// </summary>
    public static void BeginTransaction()
    {
        // Only one transaction is held; a second BeginTransaction overwrites the first without
        // committing.
        _transaction = _connection.BeginTransaction();
    }

    /// <summary>
    /// 提交事务
    /// </summary>
    public static void CommitTransaction()
    {
        _transaction.Commit();
    }

    public static int ExecuteNonQuery(string strSQL, params object[] values)
    {
        return ExecuteNonQuery(_connection, strSQL, values);
    }

    public static int ExecuteNonQuery(SQLiteConnection connection, string strSQL, params object[] values)
    {
        using (SQLiteCommand command = CreateCommand(connection, strSQL, values))
        {
            return command.ExecuteNonQuery();
        }
    }

    public static SQLiteDataReader ExecuteReader(string strSQL, params object[] values)
    {
        return ExecuteReader(_connection, strSQL, values);
    }

    public static SQLiteDataReader ExecuteReader(SQLiteConnection connection, string strSQL, params object[] values)
    {
        // Closing the reader leaves the shared connection open for the next call. A command disposed
        // while its reader is open is released when the reader closes.
        using (SQLiteCommand command = CreateCommand(connection, strSQL, values))
        {
            return command.ExecuteReader();
        }
    }

    /// <summary>
    /// Whether the query gives a row; its reader is closed before returning.
    /// </summary>
    public static bool RowExists(string strSQL)
    {
        SQLiteDataReader reader = ExecuteReader(strSQL);
        bool exists = reader.Read();
        reader.Close();
        return exists;
    }

    public static object ExecuteScalar(string strSQL, params object[] values)
    {
        return ExecuteScalar(_connection, strSQL, values);
    }

    public static object ExecuteScalar(SQLiteConnection connection, string strSQL, params object[] values)
    {
        using (SQLiteCommand command = CreateCommand(connection, strSQL, values))
        {
            return command.ExecuteScalar();
        }
    }

    /// <summary>
    /// Commands are not bound to _transaction explicitly. Values bind to @p0, @p1, ... in order.
    /// </summary>
    private static SQLiteCommand CreateCommand(SQLiteConnection connection, string strSQL, object[] values)
    {
        SQLiteCommand command = new SQLiteCommand();
        command.Connection = connection;
        command.CommandText = strSQL;
        command.CommandType = CommandType.Text;
        for (int i = 0; i < values.Length; i++)
        {
            command.Parameters.AddWithValue("@p" + i, values[i]);
        }
        return command;
    }
}
