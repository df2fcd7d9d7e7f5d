/// <summary>
/// 首页菜单项: a title and the line shown under it.
/// </summary>
public sealed class MenuEntry
{
    public string Name
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }
}
