/// <summary>
/// 同步错误: the error's number and its message.
/// </summary>
public sealed class ItemInfo
{
    private int number;

    private string message;

    public ItemInfo(int number, string message)
    {
        this.number = number;
        this.message = message;
    }

    public string GetMessage()
    {
        return message;
    }
}
