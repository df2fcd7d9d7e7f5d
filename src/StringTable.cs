/// <summary>
/// The app's hidden strings are not kept in this source: a lookup gives back its id's digits.
/// </summary>
public static class StringTable
{
    public static string Get(int id)
    {
        return id.ToString();
    }
}
