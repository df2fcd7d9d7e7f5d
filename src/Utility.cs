/*
 * Static helpers that build date strings from format parts held in the string table and check
 * input with regular expressions. They also count categories by code. The rest compute the current
 * and previous year-month values, month lengths and week starts from the local clock.
 */
using System;
using System.Text;

public sealed class Utility
{
    public Utility()
    {
    }

    /// <summary>
    /// Formats each part on its own, then joins them with separators: two within the date, one
    /// between date and time, and two within the time.
    /// </summary>
    public static string FormatTimestamp(DateTime input)
    {
        string year = input.ToString(StringTable.Get(173585245));
        string month = input.ToString(StringTable.Get(173585226));
        string day = input.ToString(StringTable.Get(173585265));
        string hour = input.ToString(StringTable.Get(173585272));
        string minute = input.ToString(StringTable.Get(173585255));
        string second = input.ToString(StringTable.Get(173585262));
        return year + StringTable.Get(173585301) + month + StringTable.Get(173585301) + day
            + StringTable.Get(173586953) + hour + StringTable.Get(173585309) + minute
            + StringTable.Get(173585309) + second;
    }

    public static string FormatDate(DateTime input)
    {
        string year = input.ToString(StringTable.Get(173585245));
        string month = input.ToString(StringTable.Get(173585226));
        string day = input.ToString(StringTable.Get(173585265));
        return year + StringTable.Get(173585301) + month + StringTable.Get(173585301) + day;
    }

    /// <summary>
    /// Matches the pattern case-insensitively. A null date makes Regex.IsMatch throw.
    /// </summary>
    public static bool IsValidFormat(string date)
    {
        return System.Text.RegularExpressions.Regex.IsMatch(date, StringTable.Get(173585285), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Accepts exactly eleven digits starting with 1, such as "12345678901". Spaces, dashes or a
    /// leading + make it fail.
    /// </summary>
    public static bool IsValidPhone(string phone)
    {
        return System.Text.RegularExpressions.Regex.IsMatch(phone, @"^1\d{10}$");
    }

    public static bool IsEmail(string email)
    {
        return System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    /// <summary>
    /// 支出分类数量
    /// </summary>
    public static int SpendCount()
    {
        return Category.FilterByCode(StringTable.Get(173582993)).Count;
    }

    /// <summary>
    /// 收入分类数量
    /// </summary>
    public static int IncomeCount()
    {
        return Category.FilterByCode(StringTable.Get(173583018)).Count;
    }

    /// <summary>
    /// Encodes year and month as one number, year*100 + month, so month 3 of a year gives year*100
    /// + 3.
    /// </summary>
    public static int CurrentYearMonth()
    {
        DateTime now = DateTime.Now;
        return ((now.Year * 100) + DateTime.Now.Month);
    }

    /// <summary>
    /// In January the previous month is December of the year before, so the result is (year-1)*100
    /// + 12 rather than year*100 + 0.
    /// </summary>
    public static int PreviousYearMonth()
    {
        DateTime now = DateTime.Now;
        if (now.Month != 1)
        {
            return (((DateTime.Now.Year * 100) + DateTime.Now.Month) - 1);
        }
        return (((DateTime.Now.Year - 1) * 100) + 12);
    }

    public static int CurrentYear()
    {
        return DateTime.Now.Year;
    }

    public static int PreviousYear()
    {
        return (DateTime.Now.Year - 1);
    }

    public static int CurrentMonthDays()
    {
        DateTime now = DateTime.Now;
        return GetDaysInMonth(now.Year, DateTime.Now.Month);
    }

    /// <summary>
    /// Takes the previous month and its year, wrapping January to December of the year before. The
    /// day count then reflects leap years for February.
    /// </summary>
    public static int PreviousMonthDays()
    {
        DateTime now = DateTime.Now;
        int year = now.Month != 1 ? DateTime.Now.Year : DateTime.Now.Year - 1;
        int month = DateTime.Now.Month == 1 ? 12 : DateTime.Now.Month - 1;

        return GetDaysInMonth(year, month);
    }

    public static int GetDaysInMonth(int year, int month)
    {
        return DateTime.DaysInMonth(year, month);
    }

    /// <summary>
    /// Shifts DayOfWeek so that Monday is 0 and Sunday is 6, then steps back that many days. A
    /// Sunday therefore maps to the Monday six days earlier. The time of day is kept.
    /// </summary>
    public static DateTime StartOfWeek(DateTime dt)
    {
        int day = ((int)dt.DayOfWeek + 6) % 7;
        return dt.AddDays(-day);
    }

    /// <summary>
    /// Returns the Monday of the week after dt, found as the StartOfWeek value plus seven days.
    /// </summary>
    public static DateTime NextWeekStart(DateTime dt)
    {
        int day = ((int)dt.DayOfWeek + 6) % 7;
        DateTime time = dt.AddDays(-day);
        return time.AddDays(7);
    }
}
