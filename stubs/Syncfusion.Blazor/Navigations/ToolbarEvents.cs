// Stand-in for Syncfusion's ToolbarEvents and the types its Clicked event uses.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Navigations;

public enum ItemType
{
    Button,
}

public class ClickEventArgs
{
    /// <summary>
    /// The item clicked.
    /// </summary>
    public ToolbarItem Item { get; set; } = null!;
}

public class ToolbarEvents : ComponentBase
{
    [CascadingParameter] public SfToolbar? Toolbar { get; set; }
    [Parameter] public EventCallback<ClickEventArgs> Clicked { get; set; }

    protected override void OnParametersSet()
    {
        if (Toolbar != null)
        {
            Toolbar.Events = this;
        }
    }
}
