/*
 * Holds one report line: the key matched against query results, a display name, the summed amount,
 * its share as text, and a query string set when the row is built.
 */
using System.Data.SQLite;

public sealed class ReportRow
{
    private string key;
    private string name;
    private double amount;
    /// <summary>
    /// Stored as formatted text such as "33.33%", not as a number.
    /// </summary>
    private string percent;
    /// <summary>
    /// Filled by CreateItemRows or CreatePeriodRows with text that combines the BuildFilter
    /// fragment and a row-specific condition.
    /// </summary>
    private string query;

    public ReportRow()
    {
    }

    public string GetKey()
    {
        return key;
    }

    public void SetKey(string value)
    {
        key = value;
    }

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }

    public double Amount
    {
        get
        {
            return amount;
        }

        set
        {
            amount = value;
        }
    }

    public string Percent
    {
        get
        {
            return percent;
        }

        set
        {
            percent = value;
        }
    }

    public string GetQuery()
    {
        return query;
    }

    public void SetQuery(string value)
    {
        query = value;
    }
}
