/*
 * Renders an editable list of table columns and a slide-in panel for adding new ones, working
 * directly on the bound TableModelDto. Each row has up and down arrows, a name input and a
 * DataTypeEditor. Reordering, deleting and adding change Table.Columns in place and then raise
 * TableChanged. The add panel's entries are built once in OnInitialized, and OnAdd creates the
 * chosen column type by reflection.
 */
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.UI.Documents.DataModelEditors.TypeEditors;
using TypeInfo = Landarel.UI.Documents.DataModelEditors.TypeEditors.TypeInfo;

namespace Landarel.UI.Documents.DataModelEditors;

public class TableEditor : ComponentBase
{
    /// <summary>
    /// A fresh GUID per instance keeps the offcanvas id unique, so several editors on one page each
    /// open their own panel.
    /// </summary>
    private string _canvasId = $"canvas_{Guid.NewGuid():N}";
    /// <summary>
    /// Filled once in OnInitialized. Each entry carries the DTO type that OnAdd will instantiate.
    /// </summary>
    private ICollection<MenuItem> _add = new List<MenuItem>();

    [Parameter]
    public TableModelDto? Table { get; set; }
    
    [Parameter]
    public EventCallback<TableModelDto> TableChanged { get; set; }
    
    [Parameter]
    public Expression<Func<TableModelDto>>? TableExpression { get; set; }

    /// <summary>
    /// Forwarded only to each column's name input and DataTypeEditor.
    /// </summary>
    [Parameter]
    public bool disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no table bound, nothing at all is rendered.
        if (Table == null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");

        // Sequence numbers are fixed literals, so every iteration reuses them. With no @key, the
        // renderer matches rows to columns by position.
        foreach (var column in Table.Columns)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex p-2 border");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "p-2 flex-shrink-1 text-nowrap");
            builder.OpenElement(6, "i");
            builder.AddAttribute(7, "class", "bi bi-caret-up-square rb-clickable");
            // The lambda captures this iteration's column, so each arrow moves its own row.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnUp(column)));
            builder.CloseElement();
            builder.OpenElement(10, "i");
            builder.AddAttribute(11, "class", "bi bi-caret-down-square rb-clickable");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDown(column)));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "p-2 w-100");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "d-flex");

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "pe-2 w-100");
            builder.OpenComponent<InputText>(20);
            builder.AddComponentParameter(21, "class", "form-control");
            builder.AddComponentParameter(22, "disabled", disabled);
            builder.AddComponentParameter(23, "Value", column.Name);
            // The edit is written straight onto the column object held in Table.Columns, and
            // TableChanged is not raised. The parent sees the new name only through that shared
            // object.
            builder.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => column.Name = value));
            builder.AddComponentParameter(25, "ValueExpression", (Expression<Func<string>>)(() => column.Name));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "ps-2 flex-shrink-1 text-nowrap");
            builder.OpenComponent<DataTypeEditor>(29);
            builder.AddComponentParameter(30, "disabled", disabled);
            // The delete action lives inside DataTypeEditor, which calls back here to remove the
            // whole column.
            builder.AddComponentParameter(31, "OnDelete", EventCallback.Factory.Create(this, () => OnDelete(column)));
            builder.AddComponentParameter(32, "DataType", column.DataType);
            builder.AddComponentParameter(33, "DataTypeChanged", EventCallback.Factory.Create<DataTypeDto>(this, value => column.DataType = value));
            builder.AddComponentParameter(34, "DataTypeExpression", (Expression<Func<DataTypeDto>>)(() => column.DataType));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "d-flex");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "p-2");
        builder.OpenElement(39, "i");
        builder.AddAttribute(40, "class", "bi bi-plus rb-clickable");
        // Bootstrap's data attributes open the panel on the client, so no C# click handler is
        // involved.
        builder.AddAttribute(41, "data-bs-toggle", "offcanvas");
        builder.AddAttribute(42, "data-bs-target", $"#{_canvasId}");
        builder.AddAttribute(43, "aria-controls", _canvasId);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "offcanvas offcanvas-start");
        builder.AddAttribute(47, "tabindex", "-1");
        builder.AddAttribute(48, "id", _canvasId);
        builder.AddAttribute(49, "aria-labelledby", $"label_{_canvasId}");

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "offcanvas-header");
        builder.OpenElement(52, "h5");
        builder.AddAttribute(53, "class", "offcanvas-title");
        builder.AddAttribute(54, "id", $"label_{_canvasId}");
        builder.AddContent(55, "Inhoud toevoegen");
        builder.CloseElement();
        builder.AddMarkupContent(56, "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"offcanvas\" aria-label=\"Close\"></button>");
        builder.CloseElement();

        builder.OpenElement(58, "div");
        builder.AddAttribute(59, "class", "offcanvas-body");
        // Each button also carries data-bs-dismiss, so one click both closes the panel and runs
        // OnAdd for that item.
        foreach (var item in _add)
        {
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "m-2");
            builder.OpenElement(62, "button");
            builder.AddAttribute(63, "type", "button");
            builder.AddAttribute(64, "class", "btn btn-primary");
            builder.AddAttribute(65, "data-bs-dismiss", "offcanvas");
            builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnAdd(item)));
            builder.OpenElement(67, "i");
            builder.AddAttribute(68, "class", $"bi bi-{item.Icon}");
            builder.CloseElement();
            builder.AddContent(69, " ");
            builder.AddContent(70, item.Text);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // These are the only column types offered for adding. Each type's Name is the lookup key
        // into TypeInfo.Icons and TypeInfo.Titles.
        Type[] types = new[]
        {
            typeof(TextTypeDto),
            typeof(DateTimeTypeDto),
            typeof(ListTypeDto),
            typeof(EmployeeListTypeDto),
            typeof(CalculatedTypeDto)
        };
        foreach (var type in types)
        {
            _add.Add(new MenuItem(TypeInfo.Icons[type.Name], $"{TypeInfo.Titles[type.Name]} toevoegen", type));
        }
    }

    /// <summary>
    /// The column is created through the type's public parameterless constructor. An item with no
    /// type, no such constructor, or an instance that is not a DataTypeDto adds nothing and raises
    /// no event. The new column's Name is left at the default that TableColumnDto gives it.
    /// </summary>
    private async void OnAdd(MenuItem menuItem)
    {
        if (Table != null)
        {
            if (menuItem.ItemType != null)
            {
                // GetConstructor with an empty type array matches only a public instance
                // constructor with no parameters.
                ConstructorInfo? ctor = menuItem.ItemType.GetConstructor([]);
                if (ctor != null)
                {
                    if (ctor.Invoke(null) is DataTypeDto type)
                    {
                        Table.Columns.Add(new TableColumnDto { DataType = type });
                        await TableChanged.InvokeAsync(Table);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called from the DataTypeEditor's OnDelete callback. Once the column is removed from the
    /// list, the next render drops its row.
    /// </summary>
    public async void OnDelete(TableColumnDto column)
    {
        if (Table != null)
        {
            Table.Columns.Remove(column);
            await TableChanged.InvokeAsync(Table);
        }
    }
    
    /// <summary>
    /// Example: with columns [A, B, C], OnUp(B) finds index 1, removes B to get [A, C], then
    /// inserts it at 0, giving [B, A, C]. The first column (index 0) stays put, as does a column
    /// not in the list (index -1).
    /// </summary>
    public async void OnUp(TableColumnDto column)
    {
        if (Table != null)
        {
            int index = Table.Columns.IndexOf(column);
            if (index > 0)
            {
                Table.Columns.RemoveAt(index);
                Table.Columns.Insert(index - 1, column);
                await TableChanged.InvokeAsync(Table);
            }
        }
    }
    
    /// <summary>
    /// Example: with [A, B, C], OnDown(B) finds index 1. Since 2 &lt; 3 it removes B to get [A, C],
    /// then inserts it at 2, giving [A, C, B]. For the last column C, index 2 gives 3 &lt; 3, which
    /// is false, so nothing moves.
    /// </summary>
    public async void OnDown(TableColumnDto column)
    {
        if (Table != null)
        {
            int index = Table.Columns.IndexOf(column);
            if (index + 1 < Table.Columns.Count)
            {
                // After the removal the list is one item shorter, so index + 1 is at most Count
                // and Insert stays in range.
                Table.Columns.RemoveAt(index);
                Table.Columns.Insert(index + 1, column);
                await TableChanged.InvokeAsync(Table);
            }
        }
    }
    
    /// <summary>
    /// Icon is the suffix of a Bootstrap icon class, rendered as "bi bi-{Icon}". A null ItemType
    /// makes OnAdd a no-op.
    /// </summary>
    private record MenuItem(string Icon, string Text, Type? ItemType = null);
}
