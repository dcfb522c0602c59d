/*
 * Renders a hand-built Blazor toolbar for one container in a data model editor: an icon for the
 * container's type, a plus that opens a Bootstrap offcanvas panel listing the types that can be
 * added, a trash button and up/down buttons. OnParametersSet rebuilds the add list and the remove
 * entry from the Container parameter before each render, and BuildRenderTree draws only the parts
 * that are set. Clicks go to private handlers that return early when disabled is true or no
 * container is present. Otherwise they raise the matching callback with an EditEventArgs, leaving
 * the actual change to the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto.Documents.Model.Types;
using Landarel.UI.Documents.DataModelEditors.TypeEditors;

namespace Landarel.UI.Documents.DataModelEditors;

public class ContainerModelMenu : ComponentBase
{
    /// <summary>
    /// Unique per component instance, so several menus on one page each open their own offcanvas
    /// panel through the plus button's data-bs-target and aria-controls.
    /// </summary>
    private readonly    string                _canvasId = $"canvas_{Guid.NewGuid():N}";
    /// <summary>
    /// Filled by OnParametersSet with one entry per addable type; each entry carries the type that
    /// AddItem passes on.
    /// </summary>
    private readonly ICollection<MenuItem> _add      = new List<MenuItem>();
    /// <summary>
    /// Null when there is no Container, which hides the trash button; its ItemType stays null
    /// because removal acts on Container itself.
    /// </summary>
    private          MenuItem?             _remove;
    private          string                _icon    = string.Empty;

    
    /// <summary>
    /// ItemType is the type to add; it is left null for the remove entry.
    /// </summary>
    private record MenuItem(string Icon, string Text, Type? ItemType = null);

    [Parameter] public ContainerDto?                   Container { get; set; }

    [Parameter] public bool                           disabled { get; set; }

    [Parameter] public EventCallback<EditEventArgs> OnAdd    { get; set; }
    [Parameter] public EventCallback<EditEventArgs> OnRemove { get; set; }
    [Parameter] public EventCallback<EditEventArgs> OnUp     { get; set; }
    [Parameter] public EventCallback<EditEventArgs> OnDown   { get; set; }

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can match elements between
    /// renders; the loop reuses 39 to 49 for every add button.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!string.IsNullOrEmpty(_icon))
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-2");
            builder.OpenElement(2, "i");
            builder.AddAttribute(3, "class", $"bi bi-{_icon}");
            builder.CloseElement();
            builder.CloseElement();
        }

        if (_add.Any())
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "m-2 rb-clickable");
            builder.OpenElement(6, "i");
            builder.AddAttribute(7, "class", "bi bi-plus");
            // Bootstrap opens the panel with the matching id on click; no C# handler is involved
            // in opening it.
            builder.AddAttribute(8, "data-bs-toggle", "offcanvas");
            builder.AddAttribute(9, "data-bs-target", $"#{_canvasId}");
            builder.AddAttribute(10, "aria-controls", _canvasId);
            builder.CloseElement();
            builder.CloseElement();
        }

        if (_remove is not null)
        {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "m-2 rb-clickable");
            // The lambda reads Container at click time, so it uses the current parameter value
            // rather than one captured at render.
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveItem(Container)));
            builder.AddMarkupContent(14, "<i class=\"bi bi-trash\"></i>");
            builder.CloseElement();
        }

        if (_movable)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "m-2 rb-clickable");
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemUp(Container)));
            builder.AddMarkupContent(18, "<i class=\"bi bi-caret-up-square\"></i>");
            builder.CloseElement();
            builder.AddMarkupContent(19, "\r\n    ");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "m-2 rb-clickable");
            builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemDown(Container)));
            builder.AddMarkupContent(23, "<i class=\"bi bi-caret-down-square\"></i>");
            builder.CloseElement();
        }

        // The panel is always rendered, even with no add items, but only the plus button can open
        // it.
        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "offcanvas offcanvas-start");
        builder.AddAttribute(26, "tabindex", "-1");
        builder.AddAttribute(27, "id", _canvasId);
        builder.AddAttribute(28, "aria-labelledby", $"label_{_canvasId}");

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "offcanvas-header");
        builder.OpenElement(31, "h5");
        builder.AddAttribute(32, "class", "offcanvas-title");
        builder.AddAttribute(33, "id", $"label_{_canvasId}");
        builder.AddContent(34, "Inhoud toevoegen");
        builder.CloseElement();
        builder.AddMarkupContent(35, "\r\n        <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"offcanvas\" aria-label=\"Close\"></button>");
        builder.CloseElement();

        builder.AddMarkupContent(36, "\r\n    ");

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "offcanvas-body");
        foreach (var item in _add)
        {
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "m-2");
            builder.OpenElement(41, "button");
            builder.AddAttribute(42, "type", "button");
            builder.AddAttribute(43, "class", "btn btn-primary");
            // Closes the panel on click, while the same click also runs AddItem.
            builder.AddAttribute(44, "data-bs-dismiss", "offcanvas");
            builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddItem(item)));
            builder.OpenElement(46, "i");
            builder.AddAttribute(47, "class", $"bi bi-{item.Icon}");
            builder.CloseElement();
            builder.AddContent(48, " ");
            builder.AddContent(49, item.Text);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        // A null Container maps to the empty-string key, so the icon lookup still runs.
        var type = Container is null ? string.Empty : Container.GetType().Name;

        _icon = TypeInfo.Icons[type];
        // Clearing first keeps repeated parameter updates from stacking duplicate entries.
        _add.Clear();
        foreach (var subType in new[]
                 {
                     typeof(DateTimeTypeDto),
                     typeof(ListTypeDto),
                     typeof(TextTypeDto),
                     typeof(IntTypeDto),
                     typeof(EmployeeListTypeDto),
                     typeof(ContainerDto)
                 })
        {
            // Icon and title are looked up by the type's simple name, so each listed type needs
            // entries in both TypeInfo tables.
            _add.Add(new(TypeInfo.Icons[subType.Name], $"{TypeInfo.Titles[subType.Name]} toevoegen", subType));
        }

        _remove = Container is null ? null : new(TypeInfo.Icons[type], $"{TypeInfo.Titles[type]} verwijderen");
    }

    private async void AddItem(MenuItem menuItem)
    {
        // Add entries always carry a type; the null check guards against the remove-style entry.
        if (disabled || menuItem.ItemType is null)
            return;
        // Subject is the parent container and SubjectType the chosen type, so the handler of OnAdd
        // decides how to create and insert the new item.
        var eventArgs = new EditEventArgs()
        {
            Subject     = Container,
            SubjectType = menuItem.ItemType
        };
        await OnAdd.InvokeAsync(eventArgs);
    }

    /// <summary>
    /// Every handler ignores clicks while disabled, even though the buttons are still drawn and
    /// clickable.
    /// </summary>
    private async void RemoveItem(ContainerDto? item)
    {
        if (disabled || item is null)
            return;

        var eventArgs = new EditEventArgs()
        {
            Subject = item
        };
        await OnRemove.InvokeAsync(eventArgs);
    }

    private async void ItemUp(ContainerDto? item)
    {
        if (disabled || item is null)
            return;

        var eventArgs = new EditEventArgs()
        {
            Subject = item
        };
        await OnUp.InvokeAsync(eventArgs);
    }

    private async void ItemDown(ContainerDto? item)
    {
        if (disabled || item is null)
            return;

        var eventArgs = new EditEventArgs()
        {
           Subject = item
        };
        await OnDown.InvokeAsync(eventArgs);
    }

    /// <summary>
    /// Controls whether the up and down buttons render; it starts true.
    /// </summary>
    private bool _movable = true;
}
