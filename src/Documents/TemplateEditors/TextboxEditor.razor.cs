/*
 * Renders one TextboxDto as a bordered row with two parts. On the left, a PageContentMenu passes
 * the parent's up, down and remove callbacks through. On the right, a Syncfusion SfRichTextEditor
 * is bound to Textbox.Text. Edits are written straight into the Textbox object the parent
 * supplied. The disabled parameter locks both the menu and the editor, and nothing is rendered
 * while Textbox is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;
using Syncfusion.Blazor.RichTextEditor;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.TemplateEditors
{
    public class TextboxEditor : ComponentBase
    {
        [Parameter] public TextboxDto? Textbox { get; set; }

        [Parameter] public EventCallback<TextboxDto?> TextboxChanged { get; set; }

        [Parameter] public Expression<Func<TextboxDto?>>? TextboxExpression { get; set; }

        [Parameter] public bool disabled { get; set; } = false;

        [Parameter] public EventCallback<EditEventArgs> OnRemove { get; set; }

        [Parameter] public EventCallback<EditEventArgs> OnUp { get; set; }

        [Parameter] public EventCallback<EditEventArgs> OnDown { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null Textbox renders nothing.
            if (Textbox is not null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "d-flex p-2 border");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "p-2 flex-shrink-1");
                builder.OpenComponent<PageContentMenu>(4);
                // The menu receives the textbox as a ContentItemDto.
                builder.AddComponentParameter(5, "ContentItem", (ContentItemDto)Textbox);
                builder.AddComponentParameter(6, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                builder.AddComponentParameter(7, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                // No OnAdd is passed, unlike TableEditor, because a textbox has no child items to
                // add.
                builder.AddComponentParameter(8, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                builder.AddComponentParameter(9, "disabled", disabled);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(10, "\r\n        ");
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "p-2 w-100");
                builder.OpenComponent<SfRichTextEditor>(13);
                // AutoSaveOnIdle is set to false, so the editor does not trigger its idle-based
                // auto save.
                builder.AddComponentParameter(14, "AutoSaveOnIdle", false);
                builder.AddComponentParameter(15, "Value", Textbox.Text);
                // Each change the editor reports is written into Textbox.Text on the shared
                // object.
                builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Textbox.Text = value));
                builder.AddComponentParameter(17, "ValueExpression", (Expression<Func<string?>>)(() => Textbox.Text));
                // The editor's ChildContent holds the toolbar and paste cleanup settings
                // components, with sequence numbers continuing from 19.
                builder.AddAttribute(18, "ChildContent", (RenderFragment)(settings =>
                {
                    settings.OpenComponent<RichTextEditorToolbarSettings>(19);
                    // The toolbar items come from the shared DefaultSettings.RichTextEditorTools
                    // list. MultiRow wraps the items onto several rows instead of collapsing them.
                    settings.AddComponentParameter(20, "Items", DefaultSettings.RichTextEditorTools);
                    settings.AddComponentParameter(21, "Type", ToolbarType.MultiRow);
                    settings.CloseComponent();
                    settings.AddMarkupContent(22, "\r\n                ");
                    settings.OpenComponent<RichTextEditorPasteCleanupSettings>(23);
                    // With PlainText on and Prompt off, pasted content is cleaned to plain text
                    // without asking the user first.
                    settings.AddComponentParameter(24, "PlainText", true);
                    settings.AddComponentParameter(25, "Prompt", false);
                    settings.CloseComponent();
                }));
                // The editor is read-only exactly when disabled is true.
                builder.AddComponentParameter(26, "Enabled", !disabled);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
