/// <summary>
/// 同步错误: the error's number and its message.
/// </summary>
public sealed class SyncError
{
    private int number;

    private string message;

    public SyncError(int number, string message)
    {
        this.number = number;
        this.message = message;
    }

    public string GetMessage()
    {
        return message;
    }
}
