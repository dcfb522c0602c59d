/*
 * Shows a matching editor for a content item, picked by the item's runtime type. Each case builds
 * one child component by hand. It hands over the item cast to its own subtype, plus a change
 * callback that raises ItemChanged with the new value. It also passes OnUp, OnDown, OnRemove and
 * disabled unchanged. The parent therefore binds Item and ItemChanged once and never needs to know
 * which concrete editor appears.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;
using System;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.TemplateEditors;

/// <summary>
/// Komponente zum Bearbeiten eines <see cref="ContentItemDto"/>
/// </summary>
public class ContentItemEditor
    : ComponentBase
{
    /// <summary>
    /// Auswählbares Objekt
    /// </summary>
    [Parameter]
    public ContentItemDto Item { get; set; }

    /// <summary>
    /// EventCallback für Änderung des Objektes
    /// </summary>
    [Parameter]
    public EventCallback<ContentItemDto> ItemChanged { get; set; }

    /// <summary>
    /// Ausdruck für die Bindung des Objektes
    /// </summary>
    [Parameter]
    public Expression<Func<ContentItemDto>> ItemExpression { get; set; }

    /// <summary>
    /// Deaktiviert das Control
    /// </summary>
    [Parameter]
    public bool disabled { get; set; }

    /// <summary>
    /// EventCallback für das Hochschieben eines Items
    /// </summary>
    [Parameter]
    public EventCallback<EditEventArgs> OnUp { get; set; }

    /// <summary>
    /// EventCallback für das Herunterschieben eines Items
    /// </summary>
    [Parameter]
    public EventCallback<EditEventArgs> OnDown { get; set; }

    /// <summary>
    /// EventCallback für das Löschen eines Items
    /// </summary>
    [Parameter]
    public EventCallback<EditEventArgs> OnRemove { get; set; }

    /// <summary>
    /// Zeigt je nach Typ des Objektes den passenden Editor an
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The first matching case wins. If Item is null or of any other type, no case matches and
        // nothing is rendered.
        switch (Item)
        {
            case ParagraphDto paragraph:
                // Sequence numbers are hard-coded and unique across all cases (0–7, 8–15, 16–23,
                // 24–31). Blazor's diffing expects each number to stay fixed for its source
                // position, so new cases need a fresh range.
                builder.OpenComponent<ParagraphEditor>(0);
                // Re-wraps the parent's callback with this component as receiver, so the child
                // raises the parent's handler directly. Afterwards this component is also
                // re-rendered.
                builder.AddComponentParameter(1, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                builder.AddComponentParameter(2, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                builder.AddComponentParameter(3, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                // Parameter names are plain strings matched to the child's parameter properties at
                // render time. A renamed property in the child fails only when this case is
                // rendered.
                builder.AddComponentParameter(4, "disabled", disabled);
                builder.AddComponentParameter(5, "Paragraph", paragraph);
                // The child reports its changed value typed as ParagraphDto. It is passed up
                // unchanged through ItemChanged, typed as ContentItemDto, so the parent can
                // replace Item and re-render this switch.
                builder.AddComponentParameter(6, "ParagraphChanged", EventCallback.Factory.Create<ParagraphDto>(this, value => ItemChanged.InvokeAsync(value)));
                // The expression returns the local pattern variable, giving the child a typed
                // accessor for the current item.
                builder.AddComponentParameter(7, "ParagraphExpression", (Expression<Func<ParagraphDto>>)(() => paragraph));
                builder.CloseComponent();
                break;

            case TextboxDto textbox:
                // Same wiring as the paragraph case, with the TextboxEditor parameter names and
                // sequence numbers 8–15.
                builder.OpenComponent<TextboxEditor>(8);
                builder.AddComponentParameter(9, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                builder.AddComponentParameter(10, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                builder.AddComponentParameter(11, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                builder.AddComponentParameter(12, "disabled", disabled);
                builder.AddComponentParameter(13, "Textbox", textbox);
                builder.AddComponentParameter(14, "TextboxChanged", EventCallback.Factory.Create<TextboxDto>(this, value => ItemChanged.InvokeAsync(value)));
                builder.AddComponentParameter(15, "TextboxExpression", (Expression<Func<TextboxDto>>)(() => textbox));
                builder.CloseComponent();
                break;

            case TableDto table:
                // Same wiring, with sequence numbers 16–23 and the Table parameter names.
                builder.OpenComponent<TableEditor>(16);
                builder.AddComponentParameter(17, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                builder.AddComponentParameter(18, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                builder.AddComponentParameter(19, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                builder.AddComponentParameter(20, "disabled", disabled);
                builder.AddComponentParameter(21, "Table", table);
                builder.AddComponentParameter(22, "TableChanged", EventCallback.Factory.Create<TableDto>(this, value => ItemChanged.InvokeAsync(value)));
                builder.AddComponentParameter(23, "TableExpression", (Expression<Func<TableDto>>)(() => table));
                builder.CloseComponent();
                break;

            case TableColumnDto tableColumn:
                builder.OpenComponent<TableColumnEditor>(24);
                builder.AddComponentParameter(25, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                builder.AddComponentParameter(26, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                builder.AddComponentParameter(27, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                builder.AddComponentParameter(28, "disabled", disabled);
                // This editor names its parameters Column, ColumnChanged and ColumnExpression
                // rather than after the type, so the strings here differ from the pattern of the
                // other cases.
                builder.AddComponentParameter(29, "Column", tableColumn);
                builder.AddComponentParameter(30, "ColumnChanged", EventCallback.Factory.Create<TableColumnDto>(this, value => ItemChanged.InvokeAsync(value)));
                builder.AddComponentParameter(31, "ColumnExpression", (Expression<Func<TableColumnDto>>)(() => tableColumn));
                builder.CloseComponent();
                break;
        }
    }
}
