/*
 * Renders an editor for one page of a document template: a settings toggle, one ContentItemEditor
 * per content item, an add menu, and a Bootstrap offcanvas panel holding the page size,
 * orientation and four margin inputs. Child editors report moves, removals and additions through
 * EditEventArgs callbacks. Those handlers change Page.ContentItems in place and then raise
 * PageChanged, so the parent sees the same mutated PageDto. Settings inputs write straight into
 * Page through setter lambdas. The two Build helpers open their own render regions so they can be
 * called repeatedly with local sequence numbers.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.TemplateEditors;

public class PageEditor : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing at all is rendered while Page is null, so every handler and helper below can
        // rely on a non-null Page whenever its markup exists.
        if (Page != null)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "p-2");
            builder.OpenElement(2, "i");
            // The gear icon opens the offcanvas panel through Bootstrap data attributes whose
            // target is this instance's _canvasId.
            builder.AddAttribute(3, "class", "bi bi-gear rb-clickable");
            builder.AddAttribute(4, "data-bs-toggle", "offcanvas");
            builder.AddAttribute(5, "data-bs-target", $"#{_canvasId}");
            builder.AddAttribute(6, "aria-controls", _canvasId);
            builder.CloseElement();
            builder.CloseElement();
            // Sequence numbers inside the loop stay fixed across iterations, so Blazor's diff
            // matches each item's wrapper and editor by position in the list.
            for (var i = 0; i < Page.ContentItems.Count; i++)
            {
                // The lambdas below capture this copy rather than i, because a for-loop variable
                // is shared by all iterations; without the copy every callback would see the final
                // value Count and index past the end.
                var index = i;
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "p-2 border");
                builder.OpenComponent<ContentItemEditor>(9);
                builder.AddComponentParameter(10, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnChildUp));
                builder.AddComponentParameter(11, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnChildDown));
                builder.AddComponentParameter(12, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemoveChild));
                builder.AddComponentParameter(13, "disabled", disabled);
                builder.AddComponentParameter(14, "Item", Page.ContentItems[index]);
                // A replaced item from the child is written back into the same list slot it was
                // rendered from.
                builder.AddComponentParameter(15, "ItemChanged", EventCallback.Factory.Create<ContentItemDto>(this, (ContentItemDto value) => Page.ContentItems[index] = value));
                // Supplies the expression that form components use to identify the bound field for
                // validation.
                builder.AddComponentParameter(16, "ItemExpression", (Expression<Func<ContentItemDto>>)(() => Page.ContentItems[index]));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "d-flex");
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "p-2");
            builder.OpenComponent<PageContentMenu>(21);
            builder.AddComponentParameter(22, "OnAdd", EventCallback.Factory.Create<EditEventArgs>(this, OnAddChild));
            builder.AddComponentParameter(23, "disabled", disabled);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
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
            builder.AddContent(34, "Paragraaf instellingen");
            builder.CloseElement();
            builder.AddMarkupContent(35, "<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"offcanvas\" aria-label=\"Close\"></button>");
            builder.CloseElement();
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "offcanvas-body");

            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "row mb-3");
            builder.OpenElement(40, "label");
            builder.AddAttribute(41, "class", "form-check-label");
            builder.AddContent(42, "Pagina formaat");
            // Each helper call gets a distinct outer sequence number (43, 49, 50–53), and the
            // helper's region keeps its inner numbers from clashing with this method's.
            BuildEnumSelect<PageSize>(builder, 43, Page.Size, value => Page.Size = value, () => Page.Size);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "row mb-3");
            builder.OpenElement(46, "label");
            builder.AddAttribute(47, "class", "form-check-label");
            builder.AddContent(48, "Pagina orientatie");
            BuildEnumSelect<PageOrientation>(builder, 49, Page.Orientation, value => Page.Orientation = value, () => Page.Orientation);
            builder.CloseElement();
            builder.CloseElement();

            BuildMarginRow(builder, 50, "Marge links", Page.MarginLeft, value => Page.MarginLeft = value, () => Page.MarginLeft);
            BuildMarginRow(builder, 51, "Marge rechts", Page.MarginRight, value => Page.MarginRight = value, () => Page.MarginRight);
            BuildMarginRow(builder, 52, "Marge boven", Page.MarginTop, value => Page.MarginTop = value, () => Page.MarginTop);
            BuildMarginRow(builder, 53, "Marge onder", Page.MarginBottom, value => Page.MarginBottom = value, () => Page.MarginBottom);

            builder.AddMarkupContent(54, "<div class=\"mb-3\"><button type=\"button\" class=\"btn btn-primary\" data-bs-dismiss=\"offcanvas\">Sluiten</button></div>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Builds an InputSelect bound to an enum through the given value, setter and expression, with
    /// one option per defined member.
    /// </summary>
    private void BuildEnumSelect<TEnum>(RenderTreeBuilder builder, int sequence, TEnum value, Action<TEnum> setter, Expression<Func<TEnum>> expression) where TEnum : struct, Enum
    {
        // Opening a region lets the inner sequence numbers restart at 0 without colliding with the
        // caller's numbering.
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputSelect<TEnum>>(0);
        builder.AddAttribute(1, "class", "form-select");
        builder.AddComponentParameter(2, "Value", value);
        builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<TEnum>(this, setter));
        builder.AddComponentParameter(4, "ValueExpression", expression);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(options =>
        {
            // Options follow the order returned by Enum.GetValues, and each option's value and
            // text both come from the member itself.
            foreach (var i in Enum.GetValues(typeof(TEnum)))
            {
                options.OpenElement(6, "option");
                options.AddAttribute(7, "value", i);
                options.AddContent(8, i.ToString());
                options.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds one labelled integer input for a margin, followed by an addon showing the page's
    /// measure units.
    /// </summary>
    private void BuildMarginRow(RenderTreeBuilder builder, int sequence, string label, int value, Action<int> setter, Expression<Func<int>> expression)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row mb-3");
        builder.OpenElement(2, "label");
        builder.AddAttribute(3, "class", "form-check-label");
        builder.AddContent(4, label);
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "input-group");
        builder.OpenComponent<InputNumber<int>>(7);
        builder.AddAttribute(8, "class", "form-control");
        builder.AddAttribute(9, "placeholder", "0");
        builder.AddComponentParameter(10, "Value", value);
        builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<int>(this, setter));
        builder.AddComponentParameter(12, "ValueExpression", expression);
        builder.CloseComponent();
        builder.OpenElement(13, "span");
        builder.AddAttribute(14, "class", "input-group-text");
        // Reads Page directly; this is only reached from the non-null branch of BuildRenderTree.
        builder.AddContent(15, Page.MeasureUnits.ToString());
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// A new GUID per component instance keeps offcanvas and label ids unique when several page
    /// editors are on screen, so each gear opens its own panel.
    /// </summary>
    private string _canvasId = $"canvas_{Guid.NewGuid().ToString("N")}";

    [Parameter]
    public PageDto Page { get; set; }
    [Parameter]
    public EventCallback<PageDto> PageChanged { get; set; }
    [Parameter]
    public Expression<Func<PageDto>> PageExpression { get; set; }
    [Parameter]
    public bool disabled { get; set; }

    /// <summary>
    /// Adds content either inside a paragraph or at the end of the page, and raises PageChanged
    /// only if IsSucceeded ended up true.
    /// </summary>
    private async void OnAddChild(EditEventArgs args)
    {
        try
        {
            if (args.SubjectType == null || Page == null)
            {
                return;
            }
            // When the event carries a ParagraphDto as subject, the new child goes into that
            // paragraph rather than onto the page.
            if (args.Subject is ParagraphDto parent)
            {
                parent.AddChild(args.SubjectType);
                args.IsSucceeded = true;
            }
            else
            {
                // Creates the new item by reflection from a public parameterless constructor; a
                // type without one, or one that is not a ContentItemDto, adds nothing and leaves
                // IsSucceeded unchanged.
                var constructor = args.SubjectType.GetConstructor(new Type[] { });
                if (constructor != null)
                {
                    var item = constructor.Invoke(null) as ContentItemDto;
                    if (item != null)
                    {
                        Page.ContentItems.Add(item);
                        args.IsSucceeded = true;
                    }
                }
            }
            if (args.IsSucceeded)
            {
                await PageChanged.InvokeAsync(Page);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Swaps the subject with its predecessor; for example, with items [A, B, C], moving B gives
    /// remove at 1 then insert at 0, yielding [B, A, C].
    /// </summary>
    private async void OnChildUp(EditEventArgs args)
    {
        var subject = args.Subject as ContentItemDto;
        if (subject == null || Page == null)
        {
            return;
        }
        if (!disabled && Page.ContentItems.Contains(subject))
        {
            var idx = Page.ContentItems.IndexOf(subject);
            // The first item (idx 0) stays put and no change is raised.
            if (idx > 0)
            {
                Page.ContentItems.RemoveAt(idx);
                Page.ContentItems.Insert(idx - 1, subject);
                await PageChanged.InvokeAsync(Page);
            }
        }
    }

    /// <summary>
    /// Mirror of OnChildUp: with [A, B, C], moving B down removes it at 1 and inserts it at 2,
    /// giving [A, C, B].
    /// </summary>
    private async void OnChildDown(EditEventArgs args)
    {
        var subject = args.Subject as ContentItemDto;
        if (subject == null || Page == null)
        {
            return;
        }
        if (!disabled && Page.ContentItems.Contains(subject))
        {
            var idx = Page.ContentItems.IndexOf(subject);
            // For the last item, idx + 1 equals Count, so nothing moves and no change is raised.
            if (idx + 1 < Page.ContentItems.Count)
            {
                Page.ContentItems.RemoveAt(idx);
                Page.ContentItems.Insert(idx + 1, subject);
                await PageChanged.InvokeAsync(Page);
            }
        }
    }

    /// <summary>
    /// Removes the subject from the page and reports success; a subject not in the list leaves the
    /// page and IsSucceeded untouched.
    /// </summary>
    private async void OnRemoveChild(EditEventArgs args)
    {
        var subject = args.Subject as ContentItemDto;
        if (subject == null || Page == null)
        {
            return;
        }
        if (Page.ContentItems.Contains(subject))
        {
            // List.Remove drops the first element equal to subject, matching the Contains check
            // above.
            Page.ContentItems.Remove(subject);
            args.IsSucceeded = true;
            await PageChanged.InvokeAsync(Page);
        }
    }
}
