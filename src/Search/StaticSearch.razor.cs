using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Landarel.UI.Search;

/// <summary>
/// Input whose suggestions come from the Options parameter. Every keystroke is reported through
/// SearchForChanged.
/// </summary>
public class StaticSearch : ComponentBase
{
    /// <summary>
    /// Callback invoked when the search value changes.
    /// </summary>
    [Parameter]
    public EventCallback<string> SearchForChanged { get; set; }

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

    /// <summary>
    /// Gets or sets the options offered for the search input field.
    /// </summary>
    [Parameter]
    public ICollection<string> Options { get; set; } = new List<string>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "class", "form-control");
        builder.AddAttribute(2, "list", "options_" + id);
        builder.AddAttribute(3, "id", "dl_" + id);
        builder.AddAttribute(4, "placeholder", Placeholder);
        // There is no change binder here, so the shown value changes only when the parent sets
        // SearchFor.
        builder.AddAttribute(5, "value", SearchFor);
        builder.AddAttribute(6, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChangeSearchFor));
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n");
        builder.OpenElement(8, "datalist");
        builder.AddAttribute(9, "id", "options_" + id);
        // Sorted on every render. Duplicate entries in Options produce duplicate suggestions.
        foreach (var option in Options.OrderBy(f => f))
        {
            builder.OpenElement(10, "option");
            builder.AddAttribute(11, "value", option);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Invokes the <see cref="SearchForChanged"/> callback with the entered value.
    /// </summary>
    public async Task OnChangeSearchFor(ChangeEventArgs args)
    {
        // A null value is reported as an empty string. Unlike DynamicSearch, there is no trimming
        // and no minimum length.
        await SearchForChanged.InvokeAsync(args.Value?.ToString() ?? string.Empty);
    }

    /// <summary>
    /// A random id per instance keeps the input and datalist ids unique on a page.
    /// </summary>
    private string id = Guid.NewGuid().ToString("N");
}
