/*
 * Edits one container of a data model as a bordered row, with a ContainerModelMenu on the left and
 * the container's children on the right. Nested containers are drawn by a recursive
 * ContainerEditor, and every other child by a DataTypeEditor with its own move buttons. Each edit
 * changes Container.Children in place and then raises ContainerChanged with that same container
 * object, so a parent editor sees it as a change to its own child. Adding goes from the menu's
 * OnAdd into OnAdd here. Removing or moving this container itself is passed up unchanged to the
 * host through OnRemove, OnUp and OnDown.
 */
namespace Landarel.UI.Documents.DataModelEditors;

using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto.Documents.Model.Types;
using Landarel.UI.Documents.DataModelEditors.TypeEditors;

public class ContainerEditor : ComponentBase
{
    [Parameter]
    public ContainerDto? Container { get; set; }

    [Parameter]
    public EventCallback<ContainerDto> ContainerChanged { get; set; }

    [Parameter]
    public Expression<Func<ContainerDto>>? ContainerExpression { get; set; }

    [Parameter]
    public EventCallback<EditEventArgs> OnRemove { get; set; }

    [Parameter]
    public EventCallback<EditEventArgs> OnUp { get; set; }

    [Parameter]
    public EventCallback<EditEventArgs> OnDown { get; set; }

    [Parameter]
    public bool disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no container nothing is rendered, so the handlers created below can rely on
        // Container having been set when the markup was built.
        if (Container == null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex p-2 border");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "p-2 flex-shrink-1");
        // The menu gets this editor's own OnRemove, OnUp and OnDown unchanged, so removing or
        // moving this container is handled by the host, while OnAdd is handled here.
        builder.OpenComponent<ContainerModelMenu>(4);
        builder.AddComponentParameter(5, "Container", Container);
        builder.AddComponentParameter(6, "OnAdd", EventCallback.Factory.Create<EditEventArgs>(this, OnAdd));
        builder.AddComponentParameter(7, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
        builder.AddComponentParameter(8, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
        builder.AddComponentParameter(9, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "p-2 w-100");
        for (int i = 0; i < Container.Children.Count; i++)
        {
            // The lambdas below capture index rather than i because the for loop variable is
            // shared by all iterations. Without this copy, every handler would see i's final
            // value, equal to Children.Count, and write past the end of the list.
            var index = i;
            if (Container.Children[index] is ContainerDto subContainer)
            {
                // A nested container gets its own ContainerEditor, so the editor recurses as deep
                // as the data nests containers.
                builder.OpenComponent<ContainerEditor>(13);
                builder.AddComponentParameter(14, "Container", subContainer);
                // A change in the nested container is a change in this one too.
                builder.AddComponentParameter(15, "ContainerChanged",
                    EventCallback.Factory.Create<ContainerDto>(this, async value => { Container!.Children[index] = value; await ContainerChanged.InvokeAsync(Container); }));
                builder.AddComponentParameter(16, "ContainerExpression",
                    (Expression<Func<ContainerDto>>)(() => subContainer));
                // A nested container is a child like any other, so this container moves and
                // removes it.
                builder.AddComponentParameter(40, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, () => OnRemoveItem(subContainer)));
                builder.AddComponentParameter(41, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, () => ItemUp(subContainer)));
                builder.AddComponentParameter(42, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, () => ItemDown(subContainer)));
                builder.CloseComponent();
            }
            else
            {
                var child = Container.Children[index];
                // The child's runtime type name is the key for its icon in TypeInfo.Icons.
                var typeName = child == null ? string.Empty : child.GetType().Name;
                var icon = TypeInfo.Icons[typeName];

                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "d-flex p-2 border");

                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "p-2 flex-shrink-1 text-nowrap");
                builder.OpenElement(21, "i");
                builder.AddAttribute(22, "class", "bi bi-" + icon);
                builder.CloseElement();
                builder.AddMarkupContent(23, " ");
                builder.OpenElement(24, "i");
                builder.AddAttribute(25, "class", "bi bi-caret-up-square rb-clickable");
                // The move buttons pass the child object rather than its index, because ItemUp and
                // ItemDown find it again with IndexOf when clicked.
                builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemUp(child!)));
                builder.CloseElement();
                builder.AddMarkupContent(27, " ");
                builder.OpenElement(28, "i");
                builder.AddAttribute(29, "class", "bi bi-caret-down-square rb-clickable");
                builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ItemDown(child!)));
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "p-2 w-100");
                builder.OpenComponent<DataTypeEditor>(34);
                builder.AddComponentParameter(35, "ShowDefaultValue", true);
                // Deleting a field removes it by object through OnRemoveItem, the same path a
                // nested container takes through its OnRemove.
                builder.AddComponentParameter(36, "OnDelete", EventCallback.Factory.Create(this, () => OnRemoveItem(child!)));
                builder.AddComponentParameter(37, "DataType", Container.Children[index]);
                // Writes the edited value back into the same slot by index, so a replaced field
                // object keeps its position in the list, and then raises ContainerChanged.
                builder.AddComponentParameter(38, "DataTypeChanged",
                    EventCallback.Factory.Create<DataTypeDto>(this, async value => { Container!.Children[index] = value; await ContainerChanged.InvokeAsync(Container); }));
                builder.AddComponentParameter(39, "DataTypeExpression",
                    (Expression<Func<DataTypeDto>>)(() => Container!.Children[index]));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }
        }
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Runs when the menu asks for a new child. It acts only when Subject is this very container
    /// and SubjectType derives from DataTypeDto and has a public parameterless constructor. That
    /// constructor builds an empty child, which is appended at the end. IsSucceeded is set only
    /// after the child is added and ContainerChanged has been awaited.
    /// </summary>
    private async void OnAdd(EditEventArgs args)
    {
        if (Container != null && args.Subject == Container)
        {
            var st = args.SubjectType;
            if (st != null && st.IsAssignableTo(typeof(DataTypeDto)))
            {
                var ctor = st.GetConstructor(Type.EmptyTypes);
                if (ctor != null)
                {
                    var dataType = ctor.Invoke(null) as DataTypeDto;
                    if (dataType != null)
                    {
                        Container.Children.Add(dataType);
                        await ContainerChanged.InvokeAsync(Container);
                        args.IsSucceeded = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the first entry equal to item and raises ContainerChanged; an item not in the list
    /// is ignored and no event is raised.
    /// </summary>
    private async void OnRemoveItem(DataTypeDto item)
    {
        if (Container != null && Container.Children.Contains(item))
        {
            Container.Children.Remove(item);
            await ContainerChanged.InvokeAsync(Container);
        }
    }

    /// <summary>
    /// Moves item one slot earlier by removing it and reinserting it. For [a, b, c] and item c, idx
    /// is 2, removal gives [a, b], and inserting at 1 gives [a, c, b]. The first item stays where
    /// it is and raises no event.
    /// </summary>
    private async void ItemUp(DataTypeDto item)
    {
        if (Container != null && Container.Children.Contains(item))
        {
            var idx = Container.Children.IndexOf(item);
            if (idx > 0)
            {
                Container.Children.RemoveAt(idx);
                Container.Children.Insert(idx - 1, item);
                await ContainerChanged.InvokeAsync(Container);
            }
        }
    }

    /// <summary>
    /// Moves item one slot later. Removing it shifts the following entries down, so inserting at
    /// idx + 1 lands it after its old successor. For [a, b, c] and item a, removal gives [b, c] and
    /// inserting at 1 gives [b, a, c]. The last item stays put.
    /// </summary>
    private async void ItemDown(DataTypeDto item)
    {
        if (Container != null && Container.Children.Contains(item))
        {
            var idx = Container.Children.IndexOf(item);
            if (idx + 1 < Container.Children.Count)
            {
                Container.Children.RemoveAt(idx);
                Container.Children.Insert(idx + 1, item);
                await ContainerChanged.InvokeAsync(Container);
            }
        }
    }
}
