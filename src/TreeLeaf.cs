/// <summary>
/// A named leaf that holds a group key string and an integer mode, each set and read through
/// accessor methods.
/// </summary>
public sealed class TreeLeaf
{
    public string Name
    {
        get;
        set;
    }

    private string groupKey;

    private int mode;

    public string GetGroupKey()
    {
        return groupKey;
    }

    public void SetGroupKey(string value)
    {
        groupKey = value;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }
}
