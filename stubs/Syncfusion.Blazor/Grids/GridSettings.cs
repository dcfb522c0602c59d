// Stand-in for the settings, columns and events of Syncfusion's SfGrid. Each settings component
// hands itself to the grid it is placed in, which reads it when it renders.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Data;

namespace Syncfusion.Blazor.Grids;

public enum ColumnType
{
    String,
    Integer,
    DateTime,
    DateOnly,
    TimeOnly,
}

public enum EditMode
{
    Dialog,
}

public enum CommandButtonType
{
    None,
}

public class DialogSettings
{
    public string? Width { get; set; }
}

public class CommandButtonOptions
{
    public string? IconCss { get; set; }
    public string? CssClass { get; set; }
}

public class CommandClickEventArgs<TValue>
{
    public TValue RowData { get; set; } = default!;
    public GridCommandColumn CommandColumn { get; set; } = null!;
}

/// <summary>
/// The part of SfGrid that its settings components reach without knowing its row type.
/// </summary>
public abstract class SfGridBase : ComponentBase
{
    public DataManager DataManager { get; } = new();

    internal List<GridColumn> Columns { get; } = [];
    internal List<string?> ColumnOrder { get; set; } = [];

    /// <summary>
    /// The columns in the order of their Field in ColumnOrder, which GridColumns reads from what it
    /// renders; columns with the same Field keep the order in which they were created.
    /// </summary>
    internal List<GridColumn> OrderedColumns => Columns.OrderBy(f => ColumnOrder.IndexOf(f.Field)).ToList();
    internal GridEditSettings? EditSettings { get; set; }
    internal GridTemplates? Templates { get; set; }

    /// <summary>
    /// Reads the rows again and renders them.
    /// </summary>
    public Task Refresh() => InvokeAsync(StateHasChanged);
}

/// <summary>
/// The settings that a grid column has.
/// </summary>
public abstract class Column : ComponentBase
{
    [Parameter] public string? Field { get; set; }
    [Parameter] public string? HeaderText { get; set; }
    [Parameter] public ColumnType Type { get; set; }
    [Parameter] public string? Format { get; set; }
    [Parameter] public bool AutoFit { get; set; }
}

/// <summary>
/// A cell shows the column's Template with the row, or else the row's value at Field, formatted
/// with Format; a column with command columns shows their buttons.
/// </summary>
public class GridColumn : Column, IDisposable
{
    [CascadingParameter] public SfGridBase? Grid { get; set; }
    [Parameter] public RenderFragment<object>? Template { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal List<GridCommandColumn> Commands { get; } = [];

    internal string? Text(object? row)
    {
        var value = string.IsNullOrEmpty(Field) ? null : DynamicObjectOperation.GetFieldValue(row, Field);
        return value is IFormattable formattable ? formattable.ToString(Format, CultureInfo.CurrentCulture) : value?.ToString();
    }

    protected override void OnInitialized()
    {
        Grid?.Columns.Add(this);
        Grid?.Refresh();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<GridColumn>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();
    }

    public void Dispose()
    {
        Grid?.Columns.Remove(this);
        Grid?.Refresh();
    }
}

/// <summary>
/// A button in each row of its column; a click raises GridEvents' CommandClicked.
/// </summary>
public class GridCommandColumn : ComponentBase
{
    [CascadingParameter] public GridColumn? Column { get; set; }
    [Parameter] public CommandButtonType Type { get; set; }
    [Parameter] public CommandButtonOptions? ButtonOption { get; set; }
    [Parameter] public string? ID { get; set; }

    protected override void OnInitialized()
    {
        Column?.Commands.Add(this);
        Column?.Grid?.Refresh();
    }
}

/// <summary>
/// With AllowEditing and AllowEditOnDblClick, a double click on a row opens the edit dialog:
/// HeaderTemplate, Template with the row, FooterTemplate.
/// </summary>
public class GridEditSettings : ComponentBase
{
    [CascadingParameter] public SfGridBase? Grid { get; set; }
    [Parameter] public bool AllowAdding { get; set; }
    [Parameter] public bool AllowEditing { get; set; }
    [Parameter] public bool AllowDeleting { get; set; }
    [Parameter] public bool AllowEditOnDblClick { get; set; }
    [Parameter] public EditMode Mode { get; set; }
    [Parameter] public DialogSettings? Dialog { get; set; }
    [Parameter] public RenderFragment? HeaderTemplate { get; set; }
    [Parameter] public RenderFragment? FooterTemplate { get; set; }
    [Parameter] public RenderFragment<object>? Template { get; set; }

    protected override void OnInitialized()
    {
        if (Grid != null)
        {
            Grid.EditSettings = this;
        }
    }
}

public class GridTemplates : ComponentBase
{
    [CascadingParameter] public SfGridBase? Grid { get; set; }
    [Parameter] public RenderFragment? ToolbarTemplate { get; set; }

    protected override void OnInitialized()
    {
        if (Grid != null)
        {
            Grid.Templates = this;
            Grid.Refresh();
        }
    }
}

public class GridEvents<TValue> : ComponentBase
{
    [CascadingParameter] public SfGrid<TValue>? Grid { get; set; }
    [Parameter] public EventCallback<CommandClickEventArgs<TValue>> CommandClicked { get; set; }

    protected override void OnParametersSet()
    {
        if (Grid != null)
        {
            Grid.Events = this;
        }
    }
}
