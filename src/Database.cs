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

    public static int ExecuteNonQuery2(string strSQL)
    {
        return ExecuteNonQuery3(_connection, strSQL);
    }

    public static int ExecuteNonQuery3(SQLiteConnection connection, string strSQL)
    {
        SQLiteCommand command = CreateCommand(connection, strSQL);
        int result = command.ExecuteNonQuery();
        return result;
    }

    public static SQLiteDataReader ExecuteReader(string strSQL)
    {
        return ExecuteReader(_connection, strSQL);
    }

    public static SQLiteDataReader ExecuteReader(SQLiteConnection connection, string strSQL)
    {
        SQLiteCommand command = CreateCommand(connection, strSQL);
        // CloseConnection means closing the reader closes the shared connection; later calls need
        // OpenConnection first.
        SQLiteDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
        return reader;
    }

    public static object ExecuteScalar3(string strSQL)
    {
        return ExecuteScalar2(_connection, strSQL);
    }

    public static object ExecuteScalar2(SQLiteConnection connection, string strSQL)
    {
        SQLiteCommand command = CreateCommand(connection, strSQL);
        object result = command.ExecuteScalar();
        return result;
    }

    /// <summary>
    /// Commands are not bound to _transaction explicitly.
    /// </summary>
    private static SQLiteCommand CreateCommand(SQLiteConnection connection, string strSQL)
    {
        SQLiteCommand command = new SQLiteCommand();
        command.Connection = connection;
        command.CommandText = strSQL;
        command.CommandType = CommandType.Text;
        return command;
    }
}
