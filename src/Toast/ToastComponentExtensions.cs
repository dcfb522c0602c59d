namespace Landarel.UI.Toast;

public static class ToastComponentExtensions 
{
    /// <summary>
    /// Shows an error message in the toast.
    /// </summary>
    /// <param name="component">The <see cref="ToastComponent"/> component</param>
    /// <param name="message">The error message</param>
    public static void ShowError(this ToastComponent component, string message)
    {
        // A null component is ignored, so callers may use a reference that has not been captured
        // yet.
        if (component != null)
        {
            // Type must be set before ShowToast, because ShowToast picks the icon from it.
            component.ToastMessage.Type = ToastMessage.MessageType.Danger;
            component.ToastMessage.Title = "Fout";
            component.ToastMessage.Message = message;
            component.ShowToast();
        }
    }

    /// <summary>
    /// Shows the message of an exception as an error in the toast.
    /// </summary>
    /// <param name="component">The <see cref="ToastComponent"/> component</param>
    /// <param name="ex">The exception to show</param>
    public static void ShowError(this ToastComponent component, Exception ex)
    {
        if (component != null)
        {
            // Only ex.Message is shown; inner exceptions and the stack trace are not.
            component.ShowError(ex.Message);
        }
    }
}
