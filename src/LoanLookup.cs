/*
 * Holds static lookup tables of code and label pairs for account kinds, category kinds, bill kinds
 * and loan kinds, plus the service base address. The static constructor fills all the tables once
 * from the string table. Bill kinds are kept as an ordered list, while the others are
 * dictionaries. The loan kinds use the same keys and labels as the last four bill kind entries,
 * and the category kinds repeat the first two bill kind pairs in reverse order.
 */
using System.Collections.Generic;
using System.Text;

static partial class LoanLookup
{
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each key must be distinct within its
    /// dictionary. BillKind is a list and accepts repeats.
    /// </summary>
    static LoanLookup()
    {
        AccountKinds.Add(StringTable.Get(173582075), StringTable.Get(173582048));
        AccountKinds.Add(StringTable.Get(173582061), StringTable.Get(173586714));
        AccountKinds.Add(StringTable.Get(173586693), StringTable.Get(173586736));
        AccountKinds.Add(StringTable.Get(173586723), StringTable.Get(173586735));
        AccountKinds.Add(StringTable.Get(173586772), StringTable.Get(173586753));
        AccountKinds.Add(StringTable.Get(173586766), StringTable.Get(173586810));

        CategoryKinds.Add(StringTable.Get(173583018), StringTable.Get(173586791));
        CategoryKinds.Add(StringTable.Get(173582993), StringTable.Get(173586796));

        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173582993), StringTable.Get(173586796)));
        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173583018), StringTable.Get(173586791)));
        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173584310), StringTable.Get(173581331)));
        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173584300), StringTable.Get(173586841)));
        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173584345), StringTable.Get(173586822)));
        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173584324), StringTable.Get(173586867)));
        BillKind.Add(new KeyValuePair<string, string>(StringTable.Get(173584375), StringTable.Get(173586872)));

        LoanKinds.Add(StringTable.Get(173584300), StringTable.Get(173586841));
        LoanKinds.Add(StringTable.Get(173584345), StringTable.Get(173586822));
        LoanKinds.Add(StringTable.Get(173584324), StringTable.Get(173586867));
        LoanKinds.Add(StringTable.Get(173584375), StringTable.Get(173586872));
    }

    private static Dictionary<string, string> AccountKinds = new Dictionary<string, string>();

    private static Dictionary<string, string> CategoryKinds = new Dictionary<string, string>();

    /// <summary>
    /// The public setter lets callers replace the whole list. The static constructor only fills the
    /// initial list.
    /// </summary>
    public static List<KeyValuePair<string, string>> BillKind
    {
        get { return _billKinds; }
        set { _billKinds = value; }
    }

    private static List<KeyValuePair<string, string>> _billKinds = new List<KeyValuePair<string, string>>();

    static Dictionary<string, string> LoanKinds = new Dictionary<string, string>();

    /// <summary>
    /// Returns the same dictionary object as LoanKinds, so changes made through this property alter
    /// the shared table.
    /// </summary>
    public static Dictionary<string, string> LoanKind
    {
        get { return LoanKinds; }
        set { LoanKinds = value; }
    }

    /// <summary>
    /// 账户类型列表
    /// </summary>
    public static List<KeyValuePair<string, string>> GetAccountKinds()
    {
        // Returns a new list copied from the dictionary, so callers can change it without touching
        // the table. Its order follows the dictionary's enumeration.
        return new List<KeyValuePair<string, string>>(AccountKinds);
    }

    /// <summary>
    /// The service's base address: the VBDCPT_SERVICE setting, else the service stand-in on this
    /// machine.
    /// </summary>
    public static string ServiceUrl()
    {
        // The fallback applies only when the variable is absent, because ?? replaces null alone. A
        // variable that is set but empty is returned as it is.
        return System.Environment.GetEnvironmentVariable("VBDCPT_SERVICE") ?? "http://127.0.0.1:5080";
    }
}
