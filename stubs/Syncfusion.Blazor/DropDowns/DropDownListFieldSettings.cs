// Stand-in for Syncfusion's DropDownListFieldSettings: the names of the item members that give an
// option's text and value.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns;

/// <summary>
/// The part of SfDropDownList that its field settings reach without knowing its type arguments.
/// </summary>
public abstract class SfDropDownListBase : ComponentBase
{
    internal DropDownListFieldSettings? Fields { get; set; }

    internal void Refresh() => InvokeAsync(StateHasChanged);
}

public class DropDownListFieldSettings : ComponentBase
{
    [CascadingParameter] public SfDropDownListBase? DropDownList { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? Value { get; set; }

    protected override void OnParametersSet()
    {
        if (DropDownList != null)
        {
            DropDownList.Fields = this;
            DropDownList.Refresh();
        }
    }
}
