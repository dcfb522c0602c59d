using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;
using Syncfusion.Blazor.RichTextEditor;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.TemplateEditors
{
    /// <summary>
    /// Edits one formatted text box inside a page. Nothing renders while Textbox is null.
    /// </summary>
    public class TextboxEditor : ComponentBase
    {
        [Parameter] public TextboxDto? Textbox { get; set; }

        [Parameter] public EventCallback<TextboxDto?> TextboxChanged { get; set; }

        [Parameter] public Expression<Func<TextboxDto?>>? TextboxExpression { get; set; }

        [Parameter] public bool disabled { get; set; } = false;

        [Parameter] public EventCallback<EditEventArgs> OnRemove { get; set; }

        [Parameter] public EventCallback<EditEventArgs> OnUp { get; set; }

        [Parameter] public EventCallback<EditEventArgs> OnDown { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Textbox is not null)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "d-flex p-2 border");
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "p-2 flex-shrink-1");
                __builder.OpenComponent<PageContentMenu>(4);
                // The text box is passed as its ContentItemDto base, so the shared menu gets no
                // add action. Only up, down and remove are wired.
                __builder.AddComponentParameter(5, "ContentItem", (global::Landarel.Dto.Documents.Templates.ContentItemDto?)(Textbox));
                __builder.AddComponentParameter(6, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                __builder.AddComponentParameter(7, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                __builder.AddComponentParameter(8, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                __builder.AddComponentParameter(9, "disabled", (bool)(disabled));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.AddMarkupContent(10, "\r\n        ");
                __builder.OpenElement(11, "div");
                __builder.AddAttribute(12, "class", "p-2 w-100");
                __builder.OpenComponent<global::Syncfusion.Blazor.RichTextEditor.SfRichTextEditor>(13);
                // With AutoSaveOnIdle off, the editor updates its value only on its own change
                // event, not while the user types.
                __builder.AddComponentParameter(14, "AutoSaveOnIdle", (bool)(false));
                __builder.AddComponentParameter(15, "Value", (string?)(Textbox.Text));
                // Text is written into the shared TextboxDto in place, and TextboxChanged is not
                // raised.
                __builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Textbox.Text = __value, Textbox.Text)));
                __builder.AddComponentParameter(17, "ValueExpression", (System.Linq.Expressions.Expression<Func<string?>>)(() => Textbox.Text));
                __builder.AddAttribute(18, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<global::Syncfusion.Blazor.RichTextEditor.RichTextEditorToolbarSettings>(19);
                    // The toolbar items are taken from a shared list, so changing DefaultSettings
                    // affects every text box.
                    __builder2.AddComponentParameter(20, "Items", (global::System.Collections.Generic.List<global::Syncfusion.Blazor.RichTextEditor.ToolbarItemModel>?)(DefaultSettings.RichTextEditorTools));
                    __builder2.AddComponentParameter(21, "Type", (global::Syncfusion.Blazor.RichTextEditor.ToolbarType)(ToolbarType.MultiRow));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(22, "\r\n                ");
                    __builder2.OpenComponent<global::Syncfusion.Blazor.RichTextEditor.RichTextEditorPasteCleanupSettings>(23);
                    // Pasted content is turned into plain text without asking the user, so no
                    // outside formatting reaches the template.
                    __builder2.AddComponentParameter(24, "PlainText", (bool)(true));
                    __builder2.AddComponentParameter(25, "Prompt", (bool)(false));
                    __builder2.CloseComponent();
                }));
                __builder.AddComponentParameter(26, "Enabled", !disabled);
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
    }
}
