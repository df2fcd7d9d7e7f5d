/// <summary>
/// Holds the code and display name of one report entry. CreateItemRows turns each item into a
/// report row keyed by its code.
/// </summary>
public class ReportItem
{
    private string code;
    private string name;

    public ReportItem()
    {
    }

    public string GetCode()
    {
        return code;
    }

    public void SetCode(string value)
    {
        code = value;
    }

    /// <summary>
    /// 名称
    /// </summary>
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
}
