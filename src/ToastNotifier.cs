/*
 * Shows a short pop-up message using the Coding4Fun toolkit's ToastPrompt. The one-argument
 * overload passes a null title.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Coding4Fun.Toolkit.Controls;

public sealed class ToastNotifier
{
    public ToastNotifier()
    {
    }

    public static void ShowToast(string message)
    {
        ShowToast(null, message);
    }

    public static void ShowToast(string title, string message)
    {
        ToastPrompt toast = new ToastPrompt();
        toast.Title = title;
        toast.Message = message;
        toast.FontSize = 30;
        // The vertical orientation puts the message under the title, and wrapping lets long text
        // run over several lines.
        toast.TextOrientation = System.Windows.Controls.Orientation.Vertical;
        toast.TextWrapping = System.Windows.TextWrapping.Wrap;
        toast.Show();
    }
}
