using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Landarel.UI.Search;

/// <summary>
/// Text input whose datalist suggestions are supplied by the OnSearch handler while the user types.
/// </summary>
public class DynamicSearch : ComponentBase
{
    /// <summary>
    /// Delegate for the OnSearch event.
    /// </summary>
    [Parameter]
    public EventCallback<SearchEventArgs> OnSearch { get; set; }

    /// <summary>
    /// Gets or sets the placeholder for the search input field.
    /// </summary>
    [Parameter]
    public string Placeholder { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the object bound to the search input field.
    /// </summary>
    [Parameter]
    public string SearchFor { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "class", "form-control");
        builder.AddAttribute(2, "list", "options_" + id);
        builder.AddAttribute(3, "id", "dl_" + id);
        builder.AddAttribute(4, "placeholder", Placeholder);
        builder.AddAttribute(5, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeSearchFor));
        builder.AddAttribute(6, "value", BindConverter.FormatValue(SearchFor));
        builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, value => SearchFor = value!, SearchFor));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n");
        builder.OpenElement(9, "datalist");
        builder.AddAttribute(10, "id", "options_" + id);
        // Suggestions are sorted with the default string comparer, so the order depends on the
        // current culture.
        foreach (var option in _options.OrderBy(f => f))
        {
            builder.OpenElement(11, "option");
            builder.AddAttribute(12, "value", option);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Invokes the event handler of the OnSearch delegate via <see cref="SearchEventArgs"/>
    /// </summary>
    private async Task OnChangeSearchFor(ChangeEventArgs input)
    {
        // oninput fires before onchange, so the text typed so far is taken from the event.
        SearchFor = input.Value?.ToString() ?? string.Empty;
        SearchEventArgs args = new()
        {
            SearchFor = SearchFor.Trim()
        };
        // Searches only when the trimmed text has 3 or more characters, e.g. " ab " becomes "ab"
        // and does not search. Shorter input keeps the previous suggestions.
        if (args.SearchFor.Length > 2)
        {
            await OnSearch.InvokeAsync(args);
            // The handler supplies results by filling or replacing args.SearchResult. If it does
            // neither, the suggestions become empty.
            _options = args.SearchResult;
        }
        StateHasChanged();
    }

    /// <summary>
    /// A random id per instance keeps the input and datalist ids unique when several search boxes
    /// are on one page.
    /// </summary>
    private string id = Guid.NewGuid().ToString("N");
    private ICollection<string> _options = new List<string>();
}
