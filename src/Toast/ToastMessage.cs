/*
 * Holds a toast's title, subtitle, message and severity, all set through properties or the
 * four-argument constructor.
 */
namespace Landarel.UI.Toast;

public class ToastMessage
{
    public enum MessageType
    {
        Success,
        Info,
        Warning,
        Danger,
    }

    public ToastMessage()
    {
    }

    public ToastMessage(string title, string subtitle, string message, MessageType type)
    {
        Title = title;
        Subtitle = subtitle;
        Message = message;
        Type = type;
    }

    public string Title { get; set; } = string.Empty;
    
    public string Subtitle { get; set; } = string.Empty;
    
    public string Message { get; set; } = string.Empty;
    
    /// <summary>
    /// Unless set, this is Success, the first enum value.
    /// </summary>
    public MessageType Type { get; set; }
}
