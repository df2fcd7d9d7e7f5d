/// <summary>
/// Builds a MenuEntry from the name and description it is given.
/// </summary>
public static class MenuFactory
{
    public static MenuEntry GetOne(string name, string description)
    {
        MenuEntry entry = new MenuEntry();
        entry.Name = name;
        entry.Description = description;
        return entry;
    }
}
