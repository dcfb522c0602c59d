/*
 * Edits a whole container model as a vertical list of ContainerEditor rows followed by a plus icon
 * that appends a new ContainerDto. Each row's remove, up and down requests arrive here as
 * EditEventArgs whose Subject is the container, and are applied to Model.Children. Edits inside a
 * row bubble up as ModelChanged carrying the same model object.
 */
namespace Landarel.UI.Documents.DataModelEditors;

using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;

public class ContainerModelEditor : ComponentBase
{
    [Parameter]
    public ContainerModelDto? Model { get; set; }

    [Parameter]
    public EventCallback<ContainerModelDto> ModelChanged { get; set; }

    [Parameter]
    public Expression<Func<ContainerModelDto>>? ModelExpression { get; set; }

    [Parameter]
    public bool disabled { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Model == null)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mb-3");
        for (int i = 0; i < Model.Children.Count; i++)
        {
            // child is declared inside the loop, so each ContainerExpression lambda returns its
            // own row's container.
            var child = Model.Children[i];
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "p-2 border");
            builder.OpenComponent<ContainerEditor>(4);
            builder.AddComponentParameter(5, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
            builder.AddComponentParameter(6, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
            builder.AddComponentParameter(7, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, RemoveContainer));
            builder.AddComponentParameter(8, "Container", child);
            // The value is ignored because ContainerEditor edits its container in place and passes
            // that same object, which Model.Children already holds. Raising ModelChanged with the
            // model is enough.
            builder.AddComponentParameter(9, "ContainerChanged",
                EventCallback.Factory.Create<ContainerDto>(this, value => ModelChanged.InvokeAsync(Model)));
            builder.AddComponentParameter(10, "ContainerExpression",
                (Expression<Func<ContainerDto>>)(() => child));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "mb-3");
        builder.OpenElement(14, "i");
        builder.AddAttribute(15, "class", "bi bi-plus rb-clickable");
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddContainer));
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Appends a newly constructed container at the end of the list, which the next render shows as
    /// a new last row.
    /// </summary>
    private void AddContainer()
    {
        if (Model != null)
        {
            Model.Children.Add(new ContainerDto());
        }
    }

    /// <summary>
    /// Removes the subject only when it is a ContainerDto held by this model, and only then sets
    /// IsSucceeded; any other subject leaves both the list and IsSucceeded untouched.
    /// </summary>
    private void RemoveContainer(EditEventArgs args)
    {
        if (Model != null)
        {
            if (args.Subject is ContainerDto ctn && Model.Children.Contains(ctn))
            {
                Model.Children.Remove(ctn);
                args.IsSucceeded = true;
            }
        }
    }

    /// <summary>
    /// Moves the subject one row up with the same remove-then-insert step as
    /// ContainerEditor.ItemUp. The first row, a non-container subject, or one not in this model
    /// leaves the list alone and raises no ModelChanged.
    /// </summary>
    private async void OnUp(EditEventArgs args)
    {
        if (Model != null)
        {
            if (args.Subject is ContainerDto item)
            {
                if (Model.Children.Contains(item))
                {
                    var idx = Model.Children.IndexOf(item);
                    if (idx > 0)
                    {
                        Model.Children.RemoveAt(idx);
                        Model.Children.Insert(idx - 1, item);
                        await ModelChanged.InvokeAsync(Model);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the subject one row down; removal shifts later rows back, so inserting at idx + 1 puts
    /// it after its old successor. For rows [a, b] and subject a this gives [b, a]. The last row
    /// does not move.
    /// </summary>
    private async void OnDown(EditEventArgs args)
    {
        if (Model != null)
        {
            if (args.Subject is ContainerDto item)
            {
                if (Model.Children.Contains(item))
                {
                    var idx = Model.Children.IndexOf(item);
                    if (idx + 1 < Model.Children.Count)
                    {
                        Model.Children.RemoveAt(idx);
                        Model.Children.Insert(idx + 1, item);
                        await ModelChanged.InvokeAsync(Model);
                    }
                }
            }
        }
    }
}
