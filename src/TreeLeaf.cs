public sealed class TreeLeaf
{
    public string Name
    {
        get;
        set;
    }

    private string Company;

    private int Phone400;

    public string GetGroupKey()
    {
        return Company;
    }

    public void SetGroupKey(string value)
    {
        Company = value;
    }

    public int GetMode()
    {
        return Phone400;
    }

    public void SetMode(int value)
    {
        Phone400 = value;
    }
}
