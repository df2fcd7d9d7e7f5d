/*
 * Event data carrying a single message string, set at construction and replaceable afterwards
 * through SetMessage.
 */
using System;

public sealed class MessageEventArgs:EventArgs
{
    private string message;

    public MessageEventArgs(string message)
    {
        this.SetMessage(message);
    }

    public string GetMessage()
    {
        return message;
    }

    public void SetMessage(string message)
    {
        this.message = message;
    }
}
