public sealed class TreeLeaf
{
    public string Name
    {
        get;
        set;
    }

    private string Company;

    private int Phone400;
}
