namespace Landarel.UI.Documents;

/// <summary>
/// A class holding the event arguments for editing an object.
/// </summary>
public class EditEventArgs : EventArgs
{
    /// <summary>
    /// Gets or sets the object to edit
    /// </summary>
    public object? Subject { get; set; }

    /// <summary>
    /// Gets or sets the type of the object to edit
    /// </summary>
    public Type? SubjectType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the model is valid.
    /// </summary>
    public bool IsSucceeded { get; set; } = false;

    /// <summary>
    /// Gets or sets the error messages in the editor
    /// </summary>
    public ICollection<string> ErrorMessages { get; set; } = new List<string>();
}
