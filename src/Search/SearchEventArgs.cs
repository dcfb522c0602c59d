namespace Landarel.UI.Search;

/// <summary>
/// A class holding the event arguments for the DynamicSearch delegate event.
/// </summary>
public class SearchEventArgs : EventArgs
{
    /// <summary>
    /// Gets or sets the string to search for
    /// </summary>
    public string SearchFor { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the result of the search
    /// </summary>
    public ICollection<string> SearchResult { get; set; } = new List<string>();
}
