/*
 * Builds the rows of a summary report for a report kind and a period. Each row pairs a key with an
 * amount and that amount's percent share of the total. BuildReport picks a quoted month or year
 * filter, creates one row per item (categories, accounts, members or borrowers) or one row per
 * numbered period, then runs a single aggregate query from BuildQuery. It matches the query's
 * first column against the row keys and puts the second column into Amount. BuildFilter and
 * BuildQuery assemble SQL text by concatenation. CreateItemRows and CreatePeriodRows also store a
 * per-row query string, which BuildReport does not execute.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

public sealed class ReportBuilder
{
    private static string monthFilter;
    private static string previousMonthFilter;
    private static string yearPatternFilter;
    private static string previousYearPatternFilter;

    /// <summary>
    /// The filters are built once, when the type is first used, from Utility's values at that
    /// moment; they are not rebuilt later in the same run.
    /// </summary>
    static ReportBuilder()
    {
        // Each filter is wrapped in single quotes so it can be spliced into SQL as a string
        // literal.
        monthFilter = "'" + Utility.CurrentYearMonth() + "'";
        previousMonthFilter = "'" + Utility.PreviousYearMonth() + "'";
        // The year filters end in % so they work as LIKE prefix patterns.
        yearPatternFilter = "'" + Utility.CurrentYear() + "??" + Utility.CurrentYear() + "%'";
        previousYearPatternFilter = "'" + Utility.PreviousYear() + "??" + Utility.PreviousYear() + "%'";
    }

    public ReportBuilder()
    {
    }

    /// <summary>
    /// For the first six kinds, period 0 selects the current month, 1 the previous month, and any
    /// other value the current-year pattern. The other kinds keep an empty filter.
    /// </summary>
    public static List<ReportRow> BuildReport(string kind, int period)
    {
        string filter = string.Empty;
        List<ReportRow> rows = new List<ReportRow>();

        switch (kind)
        {
            case "!>?????":
            case "!<?????":
            case "??":
            case "???":
            case "?????":
            case "??????":
                if (period == 0)
                {
                    filter = monthFilter;
                }
                else if (period == 1)
                {
                    filter = previousMonthFilter;
                }
                else
                {
                    filter = yearPatternFilter;
                }

                break;
        }

        // A kind matching no case leaves rows empty. The aggregate query still runs, but no row
        // receives an amount.
        switch (kind)
        {
            case "!>?????":
            case "!<?????":
                rows = CreateItemRows(Category.FilterByCode(kind).ToArray(), kind, filter);
                break;

            case "??":
                rows = CreateItemRows(Account.GetAll().ToArray(), kind, filter);
                break;

            case "???":
                rows = CreateItemRows(Member.GetAll().ToArray(), kind, filter);
                break;

            case "?????":
                rows = CreateItemRows(Borrower.GetAll().ToArray(), kind, filter);
                break;

            case "??????":
                if (period == 0)
                {
                    // Keys are the year-and-month number times 100 plus the day. A 30-day month
                    // therefore yields 30 rows whose keys end in 01 through 30.
                    rows = CreatePeriodRows((Utility.CurrentYearMonth() * 100) + 1, (Utility.CurrentYearMonth() * 100) + Utility.CurrentMonthDays(), kind, filter);
                }
                else
                {
                    rows = CreatePeriodRows((Utility.PreviousYearMonth() * 100) + 1, (Utility.PreviousYearMonth() * 100) + Utility.PreviousMonthDays(), kind, filter);
                }
                break;

            case "???????":
                if (period == 0)
                {
                    DateTime now = DateTime.Now;
                    // Year times 100 plus 1 to 12 gives the 12 month keys of the year.
                    rows = CreatePeriodRows((now.Year * 100) + 1, (DateTime.Now.Year * 100) + 12, kind, filter);
                }
                else
                {
                    DateTime now = DateTime.Now;
                    rows = CreatePeriodRows(((now.Year - 1) * 100) + 1, ((DateTime.Now.Year - 1) * 100) + 12, kind, filter);
                }
                break;

            case "????????":
                // One row per year from the first stored year to the current year, inclusive.
                rows = CreatePeriodRows(GetFirstYear(), DateTime.Now.Year, kind, filter);
                break;
        }

        double total = 0;

        SQLiteDataReader reader = Database.ExecuteReader(BuildQuery(kind, filter));

        while (reader.Read())
        {
            object value = reader.GetValue(0);
            string key;

            // DateTime values are formatted as yyyyMM so they can match period keys. Any other
            // value is compared by its string form.
            if (value is DateTime)
            {
                key = ((DateTime)value).ToString("yyyyMM");
            }
            else
            {
                key = value == null ? string.Empty : value.ToString();
            }

            // Only the first row with a matching key gets the amount. Amount is assigned, not
            // added, so a later result with the same key overwrites it.
            foreach (ReportRow row in rows)
            {
                if (row.GetKey() == key)
                {
                    row.Amount = reader.GetDouble(1);
                    break;
                }
            }

            // The total also counts results whose key matched no row, so the row percentages can
            // add up to less than 100.
            total += reader.GetDouble(1);
        }

        reader.Close();

        foreach (ReportRow row in rows)
        {
            // A zero total gives "0%" and avoids a NaN or infinite percentage.
            if (total == 0)
            {
                row.Percent = "0%";
            }
            else
            {
                // Rounds to two decimals. An amount of 1 out of 3 gives 10000/3 = 3333.33, rounded
                // to 3333, divided by 100 is 33.33, shown as "33.33%".
                double percent = Math.Round((row.Amount * 10000) / total) / 100;
                row.Percent = percent + "%";
            }
        }

        return rows;
    }

    /// <summary>
    /// Creates one row per item, keyed and named by the item's code and name. The kind picks the ID
    /// column prefix, which stays empty for other kinds, and the item code goes between single
    /// quotes in the row's query text.
    /// </summary>
    private static List<ReportRow> CreateItemRows(ReportItem[] items, string kind, string filter)
    {
        string[] parts;
        string condition = BuildFilter(kind, filter);
        string prefix = string.Empty;

        switch (kind)
        {
            case "!>?????":
            case "!<?????":
                prefix = "ab";
                break;

            case "??":
                prefix = "h";
                break;

            case "???":
                prefix = "t";
                break;

            case "?????":
                prefix = "y";
                break;
        }

        List<ReportRow> rows = new List<ReportRow>();

        foreach (ReportItem item in items)
        {
            ReportRow row = new ReportRow();
            row.SetKey(item.GetCode());
            row.Name = item.Name;

            parts = new string[6];
            parts[0] = condition;
            parts[1] = " where ";
            parts[2] = prefix;
            parts[3] = "ID=\u0027";
            parts[4] = item.GetCode();
            parts[5] = "\u0027 group by TYT) AS [1] GROUP BY [1];";
            row.SetQuery(string.Concat(parts));

            rows.Add(row);
        }

        return rows;
    }

    /// <summary>
    /// Creates one row per integer from first to last inclusive, with its decimal string as both
    /// key and name. If first is greater than last, no rows are made.
    /// </summary>
    private static List<ReportRow> CreatePeriodRows(int first, int last, string kind, string filter)
    {
        object[] values;
        string condition = BuildFilter(kind, filter);
        string column = string.Empty;

        switch (kind)
        {
            case "??????":
                column = "TJ";
                break;

            case "???????":
                column = "CT1";
                break;

            case "????????":
                column = "TYTYT";
                break;
        }

        List<ReportRow> rows = new List<ReportRow>();

        for (int current = first; current <= last; current++)
        {
            values = new object[5];
            values[0] = condition;
            values[1] = " where ";
            values[2] = column;
            values[3] = "Date like \u0027%";
            values[4] = current;
            string query = string.Concat(values);

            ReportRow row = new ReportRow();
            row.SetKey(current.ToString());
            row.Name = current.ToString();
            row.SetQuery(query);

            rows.Add(row);
        }

        return rows;
    }

    /// <summary>
    /// With a non-empty filter, the condition is " and (A=" followed by the already-quoted filter
    /// and the kind's suffix. With an empty filter, the condition is " where (A==". Both forms end
    /// with the same shared tail.
    /// </summary>
    private static string BuildFilter(string kind, string filter)
    {
        string condition = string.Empty;
        string suffix = string.Empty;

        if (kind == "!>?????")
        {
            suffix = ")) and ([1] <= ";
        }
        else if (kind == "!<?????")
        {
            suffix = ")) and ([1] <= ";
        }
        else if (kind == "?????")
        {
            suffix = "<><><>";
        }

        if (filter.Length > 0)
        {
            condition += " and (A=\u0027" + filter + suffix;
        }
        else
        {
            condition += " where (A==";
        }

        condition += ")) - CAST(IFNULL(B,0) AS FLOAT)) AS [1] \r\n                                    FROM \r\n                                    (SELECT ";

        return condition;
    }

    /// <summary>
    /// The kind-specific source text appears twice in the query: once inside the inner select and
    /// once after the BuildFilter fragment.
    /// </summary>
    private static string BuildQuery(string kind, string filter)
    {
        string query;
        string source = string.Empty;

        if (kind == "!>?????")
        {
            source = ") AS [1], SUM(CAST(IFNULL(";
        }
        else if (kind == "!<?????")
        {
            source = ") AS [1], SUM(CAST(IFNULL(";
        }
        else if (kind == "??")
        {
            source = "(((";
        }
        else if (kind == "???")
        {
            source = "(";
        }
        else if (kind == "?????")
        {
            source = "ab(";
        }
        else if (kind == "??????")
        {
            source = "64()";
        }
        else if (kind == "???????")
        {
            source = "???????";
        }
        else if (kind == "????????")
        {
            source = "a()";
        }

        query = "SELECT [1], SUM(CAST(IFNULL([2], 0) AS FLOAT)) AS [2] FROM (SELECT (SELECT " + source + " + \u0027.\u0027)) as [1], SUM(CAST(IFNULL(Amount,0) AS FLOAT)) AS [2] ";
        query = query + "FROM (SELECT " + BuildFilter(kind, filter);
        query = query + " + " + source;

        return query;
    }

    /// <summary>
    /// Takes the smallest stored value and divides it by 100, which drops its last two digits, so a
    /// six-digit year-and-month number yields its year. A null result falls back to the current
    /// year.
    /// </summary>
    private static int GetFirstYear()
    {
        object value = Database.ExecuteScalar("SELECT MIN(TJ) FROM x");

        if (value == null)
        {
            return DateTime.Now.Year;
        }
        else
        {
            int year = int.Parse(value.ToString()) / 100;
            return year;
        }
    }
}
