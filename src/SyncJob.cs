/*
 * Synchronizes a set of local SQLite tables with a remote service. StartSync first makes sure a
 * session id exists, asking the service for a token if it does not. The token reply runs the
 * device statements, saves the id and then calls UploadTables, which packs each table's rows and
 * delete records into JSON and posts them. OnUploadReplied applies the tables sent back inside one
 * transaction, then runs ResolveTable over five tables and sets up modules before committing.
 * Success and failure reach subscribers through the Finished and Failed handlers, which are
 * invoked on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Data.SQLite;
using System.Windows;
using System.Reflection;
using PrideMex.Helpers;

public sealed class SyncJob
{
    /// <summary>
    /// Each inner array holds two string table ids: the text placed before the device number and
    /// the text placed after it. Each pair forms one statement, and OnTokenReplied runs them in
    /// this order.
    /// </summary>
    private static readonly int[][] DeviceStatements = new int[][]
    {
        new int[] { 173585794, 173585835 },
        new int[] { 173585915, 173585409 },
        new int[] { 173585499, 173585507 },
        new int[] { 173585585, 173585625 },
        new int[] { 173585647, 173586235 },
        new int[] { 173586289, 173586331 },
        new int[] { 173586341, 173586379 },
        new int[] { 173586411, 173586379 },
        new int[] { 173585928, 173586379 },
        new int[] { 173585965, 173586379 },
        new int[] { 173586038, 173585625 },
        new int[] { 173586054, 173586379 },
        new int[] { 173586085, 173585835 },
        new int[] { 173586166, 173585409 },
        new int[] { 173574404, 173585507 },
        new int[] { 173574484, 173585625 },
        new int[] { 173574500, 173586235 },
        new int[] { 173574584, 173586331 },
        new int[] { 173574602, 173586379 },
        new int[] { 173574160, 173586379 },
        new int[] { 173574205, 173586379 },
        new int[] { 173574218, 173586379 },
        new int[] { 173574299, 173585625 },
        new int[] { 173574355, 173586379 }
    };

    /// <summary>
    /// Multicast delegate fields, changed only through the Add and Remove methods below.
    /// </summary>
    private EventHandler FinishedHandler;

    private SyncErrorCallback FailedHandler;

    /// <summary>
    /// Adds e with a lock-free compare-and-swap loop. The combined delegate is stored only if the
    /// field still holds the value that was read. If another thread changed it in between, the loop
    /// retries with the new value. Adding the same handler twice makes it run twice.
    /// </summary>
    public void AddFinished(EventHandler e)
    {
        EventHandler mCallBack = FinishedHandler;
        EventHandler tmp;
        do
        {
            tmp = mCallBack;
            EventHandler newHandler = (EventHandler)Delegate.Combine(tmp, e);
            mCallBack = System.Threading.Interlocked.CompareExchange(ref FinishedHandler, newHandler, tmp);
        } while (mCallBack != tmp);
    }

    /// <summary>
    /// Uses the same retry loop as AddFinished, but with Delegate.Remove. Removing a handler that
    /// was never added leaves the field unchanged, and removing the last handler leaves it null.
    /// </summary>
    public void RemoveFinished(EventHandler e)
    {
        EventHandler mCallBack = FinishedHandler;
        EventHandler tmp;
        do
        {
            tmp = mCallBack;
            EventHandler newHandler = (EventHandler)Delegate.Remove(tmp, e);
            mCallBack = System.Threading.Interlocked.CompareExchange(ref FinishedHandler, newHandler, tmp);
        } while (mCallBack != tmp);
    }

    /// <summary>
    /// Uses the same compare-and-swap pattern as AddFinished, applied to the failure callbacks.
    /// </summary>
    public void AddFailed(SyncErrorCallback e)
    {
        SyncErrorCallback mCallBack = FailedHandler;
        SyncErrorCallback tmp;
        do
        {
            tmp = mCallBack;
            SyncErrorCallback newHandler = (SyncErrorCallback)Delegate.Combine(tmp, e);
            mCallBack = System.Threading.Interlocked.CompareExchange(ref FailedHandler, newHandler, tmp);
        } while (mCallBack != tmp);
    }

    public void RemoveFailed(SyncErrorCallback e)
    {
        SyncErrorCallback mCallBack = FailedHandler;
        SyncErrorCallback tmp;
        do
        {
            tmp = mCallBack;
            SyncErrorCallback newHandler = (SyncErrorCallback)Delegate.Remove(tmp, e);
            mCallBack = System.Threading.Interlocked.CompareExchange(ref FailedHandler, newHandler, tmp);
        } while (mCallBack != tmp);
    }

    /// <summary>
    /// Builds the error at once but runs the callbacks later on the UI dispatcher. The handler is
    /// copied first, so a removal made after this call does not affect it. With no subscribers, the
    /// error is dropped.
    /// </summary>
    private void OnSyncError(int tid, string message)
    {
        var error = new SyncError(tid, message);
        var handler = FailedHandler;
        if (handler != null)
        {
            Action cbDelegate = () =>
            {
                handler(error);
            };

            Deployment.Current.Dispatcher.BeginInvoke(cbDelegate);
        }
    }

    /// <summary>
    /// Checks for subscribers here, but NotifyFinished reads the field again on the dispatcher, so
    /// a handler removed in between is not called.
    /// </summary>
    private void OnSyncCompleted()
    {
        if (FinishedHandler != null)
        {
            Action cbDelegate = new Action(NotifyFinished);
            Deployment.Current.Dispatcher.BeginInvoke(cbDelegate);
        }
    }

    private void NotifyFinished()
    {
        var handler = FinishedHandler;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal. For example,
    /// O'Neil becomes O''Neil. A null value passes through unchanged.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// The same list drives both upload and download. OnUploadReplied skips any returned table
    /// whose name is not in it.
    /// </summary>
    private static List<string> SyncTableNames()
    {
        var tables = new List<string>();
        tables.Add(StringTable.Get(173575086));
        tables.Add(StringTable.Get(173583046));
        tables.Add(StringTable.Get(173583619));
        tables.Add(StringTable.Get(173575131));
        tables.Add(StringTable.Get(173575108));
        tables.Add(StringTable.Get(173583073));
        return tables;
    }

    /// <summary>
    /// Takes the column names from the reader's field list without reading any row.
    /// </summary>
    private static List<string> GetTableColumns(string table)
    {
        var reader = Database.ExecuteReader(StringTable.Get(173574372) + table + StringTable.Get(173574915));
        var columns = new List<string>();
        for (var i = 0; i < reader.FieldCount; i++)
        {
            columns.Add(reader.GetName(i));
        }
        reader.Close();
        return columns;
    }

    /// <summary>
    /// Matches names case-insensitively. A null name never matches.
    /// </summary>
    private static bool ContainsName(List<string> names, string name)
    {
        return name != null && names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// An empty session id counts as missing too. In that case the token request runs and, on
    /// success, continues to UploadTables. Otherwise the upload starts at once.
    /// </summary>
    public void StartSync()
    {
        var config = AppSettings.Instance();
        if (string.IsNullOrEmpty(config.GetSessionId()))
        {
            RequestToken();
            return;
        }
        UploadTables();
    }

    /// <summary>
    /// Posts the stored account and password. The reply goes to OnTokenReplied, and a transport
    /// failure goes to OnRequestFailed, which reports code 400.
    /// </summary>
    public void RequestToken()
    {
        WebRequestClient client = new WebRequestClient();

        client.AddCompleted(new EventHandler<MessageEventArgs>(OnTokenReplied));
        client.AddFailed(new EventHandler<EventArgs>(OnRequestFailed));

        client.GetFormData().Add(StringTable.Get(173585727), AppSettings.Instance().GetUserAccount());
        client.GetFormData().Add(StringTable.Get(173585704), AppSettings.Instance().GetPassword());
        client.SendPost(LoanLookup.ServiceUrl() + StringTable.Get(173585753));
    }

    private void OnRequestFailed(object sender, EventArgs e)
    {
        OnSyncError(400, StringTable.Get(173585779));
    }

    private void OnTokenReplied(object sender, MessageEventArgs e)
    {
        TokenData data = null;
        try
        {
            // A reply that is not valid JSON is caught and treated like a null result, which is
            // then reported as error 555.
            data = JsonConvert.DeserializeObject<TokenData>(e.GetMessage());
        }
        catch (JsonException)
        {
        }
        if (data == null)
        {
            OnSyncError(555, StringTable.Get(173574807));
            return;
        }
        // A parsed reply without an id carries the service's own error code and message, which are
        // passed on as they are.
        if (string.IsNullOrEmpty(data.Id))
        {
            OnSyncError(data.Error, data.Message);
            return;
        }
        string id = data.Id;
        // Drops the last two characters of the id to form the device number, so "12345678" gives
        // "123456". An id shorter than two characters makes Substring throw.
        var deviceNumber = EscapeSql(id.Substring(0, id.Length - 2));

        // Runs every device statement inside one transaction, so they are applied together before
        // the id is stored.
        Database.BeginTransaction();
        foreach (var statement in DeviceStatements)
        {
            Database.ExecuteNonQuery(StringTable.Get(statement[0]) + deviceNumber + StringTable.Get(statement[1]));
        }
        Database.CommitTransaction();

        // The id is stored only after the commit. If anything before this point throws, the
        // session id stays unset and the next StartSync requests a token again.
        AppSettings.Instance().SetSessionId(id);
        AppSettings.Instance().Save();
        UploadTables();
    }

    /// <summary>
    /// Queries the table twice. From the first query, the columns minus the excluded names become
    /// UpdateColumns, and each row's values become strings. From the second query, two fixed
    /// columns become DeleteData.
    /// </summary>
    public SyncTable BuildSyncTable(string table)
    {
        var SyncData = new SyncTable();
        SyncData.TableName = table;
        int i;
        var excluded = new List<string>();
        // Columns named here are left out of UpdateColumns and out of every row.
        excluded.Add(StringTable.Get(173574394));

        var sql = StringTable.Get(173574372) + table + StringTable.Get(173574915);
        SQLiteDataReader reader = Database.ExecuteReader(sql);
        var fields = new List<string>();
        // The reader's column order fixes the order of values in each row, so each row lines up
        // with UpdateColumns by position.
        for (i = 0; i < reader.FieldCount; i++)
        {
            var fieldName = reader.GetName(i);
            if (!excluded.Contains(fieldName))
            {
                fields.Add(fieldName);
            }
        }

        SyncData.UpdateColumns = fields;
        var UpdateData = new List<List<string>>();
        while (reader.Read())
        {
            var data = new List<string>();
            foreach (var field in fields)
            {
                string value;
                // Database nulls become empty strings, so the upload cannot tell a null from an
                // empty value.
                if (reader[field] is DBNull || reader[field] == null)
                {
                    value = string.Empty;
                }
                else
                {
                    value = reader[field].ToString();
                }
                // Applies the same text replacement to every value before upload.
                value = value.Replace(StringTable.Get(173574976), StringTable.Get(173574984));
                data.Add(value);
            }
            UpdateData.Add(data);
        }
        SyncData.UpdateData = UpdateData;
        reader.Close();

        sql = StringTable.Get(173574372) + table + StringTable.Get(173575031);
        reader = Database.ExecuteReader(sql);
        var deleteColumns = new List<string>();
        // Each delete row carries exactly these two columns, read by name. OnUploadReplied reads
        // the returned delete rows by position 0 and 1 in this same order.
        deleteColumns.Add(StringTable.Get(173582751));
        deleteColumns.Add(StringTable.Get(173575100));
        SyncData.DeleteColumns = deleteColumns;
        var DeleteData = new List<List<string>>();
        while (reader.Read())
        {
            var data = new List<string>();
            foreach (var field in deleteColumns)
            {
                var value = reader[field].ToString();
                data.Add(value);
            }
            DeleteData.Add(data);
        }
        SyncData.DeleteData = DeleteData;
        reader.Close();
        return SyncData;
    }

    /// <summary>
    /// Builds a SyncTable for each table and serializes the list to JSON. It then posts the JSON
    /// with the version, credentials, a UTC timestamp and the table names joined by a separator. It
    /// returns true as soon as the request is sent. The outcome arrives later through
    /// OnUploadReplied or OnRequestFailed.
    /// </summary>
    public bool UploadTables()
    {
        var tables = SyncTableNames();

        var SyncData = new List<SyncTable>();
        foreach (var table in tables)
        {
            SyncData.Add(BuildSyncTable(table));
        }

        var UploadData = JsonConvert.SerializeObject(SyncData);
        // This statement runs after serialization, so whatever it changes is not part of this
        // upload.
        Database.ExecuteScalar(StringTable.Get(173575161));

        var client = new WebRequestClient();
        client.AddCompleted(new EventHandler<MessageEventArgs>(OnUploadReplied));
        client.AddFailed(new EventHandler<EventArgs>(OnRequestFailed));
        var settings = AppSettings.Instance();
        Version version = new AssemblyName(Assembly.GetExecutingAssembly().FullName).Version;
        client.GetFormData().Add(StringTable.Get(173575100), version.Revision.ToString());
        client.GetFormData().Add(StringTable.Get(173585727), settings.GetUserAccount());
        client.GetFormData().Add(StringTable.Get(173585704), settings.GetPassword());
        client.GetFormData().Add(StringTable.Get(173574665), UploadData);
        client.GetFormData().Add(StringTable.Get(173574710), StringTable.Get(173574694));
        // The timestamp is taken in UTC and formatted by Utility.FormatTimestamp.
        client.GetFormData().Add(StringTable.Get(173574741), Utility.FormatTimestamp(DateTime.UtcNow));
        client.GetFormData().Add(StringTable.Get(173574731), string.Join(StringTable.Get(173574777), tables.ToArray()));
        client.SendPost(LoanLookup.ServiceUrl() + StringTable.Get(173574753));
        return true;
    }

    private void OnUploadReplied(object sender, MessageEventArgs e)
    {
        string response = e.GetMessage();
        // An empty reply is reported as error 555 before any parsing.
        if (response.Length == 0)
        {
            OnSyncError(555, StringTable.Get(173574807));
            return;
        }

        List<SyncTable> SyncData = null;
        // A reply that does not parse as a list of tables is tried as an error object. If that
        // also fails, or gives null so that reading its fields throws, the generic 555 error is
        // reported.
        try
        {
            SyncData = JsonConvert.DeserializeObject<List<SyncTable>>(response);
        }
        catch
        {
            try
            {
                var error = JsonConvert.DeserializeObject<ErrorData>(response);
                OnSyncError(error.Error, error.Message);
                return;
            }
            catch
            {
                OnSyncError(555, StringTable.Get(173574807));
                return;
            }
        }

        var syncTables = SyncTableNames();
        // All changes from the reply share this transaction: the applied rows, the resolve steps,
        // module setup and the final statement. The transaction is committed only at the end.
        Database.BeginTransaction();
        foreach (var item in SyncData)
        {
            var table = item.TableName;
            // Skips returned tables that are not in the local sync list. It also skips tables
            // whose column list is null or names a column the local table lacks.
            if (!ContainsName(syncTables, table))
            {
                continue;
            }
            var columns = item.UpdateColumns;
            var localColumns = GetTableColumns(table);
            if (columns == null || !columns.All(c => ContainsName(localColumns, c)))
            {
                continue;
            }
            // These are the positions of the name and version columns in the returned column list.
            // Each row is matched locally by its name value.
            var nameIndex = columns.IndexOf(StringTable.Get(173582751));
            var updateIndex = columns.IndexOf(StringTable.Get(173575100));
            foreach (var row in item.UpdateData)
            {
                var name = EscapeSql(row[nameIndex]);
                var version = EscapeSql(row[updateIndex]);
                // When no local row has this name, a second query on name and version decides
                // whether to insert. If that query also finds nothing, the row is inserted with
                // all returned columns, then a second statement keyed by the name runs. A name
                // that already exists is updated instead.
                var select = StringTable.Get(173574818) + table + StringTable.Get(173574873) + name + StringTable.Get(173581130);
                if (!Database.RowExists(select))
                {
                    var query = StringTable.Get(173574863) + table + StringTable.Get(173574885) + name
                        + StringTable.Get(173575427) + version + StringTable.Get(173581130);
                    if (!Database.RowExists(query))
                    {
                        var sql = StringTable.Get(173575477) + item.TableName + StringTable.Get(173575470)
                            + string.Join(StringTable.Get(173575508), columns.ToArray())
                            + StringTable.Get(173575490)
                            + string.Join(StringTable.Get(173575536), row.Select(value => EscapeSql(value)).ToArray())
                            + StringTable.Get(173575550);
                        Database.ExecuteNonQuery(sql);
                        sql = StringTable.Get(173575525) + item.TableName + StringTable.Get(173574885) + name + StringTable.Get(173581130);
                        Database.ExecuteNonQuery(sql);
                    }
                }
                else
                {
                    var sql = StringTable.Get(173575582) + item.TableName + StringTable.Get(173575564);
                    // The loop starts at 1, so the first returned column is never written by the
                    // update. Values are taken from the same row by position.
                    for (var i = 1; i < item.UpdateColumns.Count; i++)
                    {
                        sql = sql + StringTable.Get(173575608) + item.UpdateColumns[i] + StringTable.Get(173575584) + EscapeSql(row[i]) + StringTable.Get(173581130);
                        // Adds the separator between assignments but not after the last one.
                        if (i != item.UpdateColumns.Count - 1)
                        {
                            sql = sql + StringTable.Get(173574777);
                        }
                    }
                    sql = sql + StringTable.Get(173574873) + name + StringTable.Get(173581130);
                    Database.ExecuteNonQuery(sql);
                }
            }

            // Delete rows are read by position: index 0 is the name and index 1 is the version,
            // matching the order BuildSyncTable uses.
            foreach (var row in item.DeleteData)
            {
                var name = EscapeSql(row[0]);
                var version = EscapeSql(row[1]);
                var sql = StringTable.Get(173575525) + table + StringTable.Get(173575598) + name
                    + StringTable.Get(173575644) + version + StringTable.Get(173581130);
                Database.ExecuteNonQuery(sql);
            }
        }

        // Resolves five of the six sync tables, in this order, after all rows are applied. The
        // first table in SyncTableNames is not resolved here.
        ResolveTable(StringTable.Get(173583046));
        ResolveTable(StringTable.Get(173583619));
        ResolveTable(StringTable.Get(173575131));
        ResolveTable(StringTable.Get(173575108));
        ResolveTable(StringTable.Get(173583073));
        // Runs inside the open transaction, after the tables are resolved and before the final
        // statement.
        DataBootstrap.InitializeModules();
        Database.ExecuteNonQuery(StringTable.Get(173575670));
        Database.CommitTransaction();
        // The success callbacks are queued only after the commit.
        OnSyncCompleted();
    }

    /// <summary>
    /// For each row the first query returns, runs two statements keyed by that row's name while the
    /// reader is still open. After the reader closes, it runs one statement over the whole table.
    /// </summary>
    private void ResolveTable(string table)
    {
        var sql = StringTable.Get(173574863) + table + StringTable.Get(173575181) + table + StringTable.Get(173575248);
        SQLiteDataReader reader = Database.ExecuteReader(sql);
        while (reader.Read())
        {
            string name = EscapeSql(reader[StringTable.Get(173582751)].ToString());
            sql = StringTable.Get(173575247) + table + StringTable.Get(173575264) + table
                + StringTable.Get(173575325) + name + StringTable.Get(173581130);
            Database.ExecuteNonQuery(sql);
            sql = StringTable.Get(173575525) + table + StringTable.Get(173575354) + name + StringTable.Get(173581130);
            Database.ExecuteNonQuery(sql);
        }
        reader.Close();
        sql = StringTable.Get(173575525) + table + StringTable.Get(173575381) + table + StringTable.Get(173575396);
        Database.ExecuteNonQuery(sql);
    }
}
