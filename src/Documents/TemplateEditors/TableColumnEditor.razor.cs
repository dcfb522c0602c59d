/*
 * Renders an editor row for one table column DTO: a PageContentMenu for moving or removing the
 * column and three text inputs bound to its Titel, Name and Format. Each input writes its value
 * directly into the Column object. The menu's move and remove requests pass straight through to
 * the parent's callbacks. The disabled flag is applied to the menu and to all three inputs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;
using Landarel.Dto.Documents.Templates;

namespace Landarel.UI.Documents.TemplateEditors
{
    public class TableColumnEditor : ComponentBase
    {
        /// <summary>
        /// When null, the component renders nothing at all.
        /// </summary>
        [Parameter]
        public TableColumnDto? Column { get; set; }

        [Parameter]
        public EventCallback<TableColumnDto> ColumnChanged { get; set; }

        [Parameter]
        public Expression<Func<TableColumnDto>>? ColumnExpression { get; set; }

        /// <summary>
        /// Passed to the menu and each input; this component has no handlers of its own that check
        /// it.
        /// </summary>
        [Parameter]
        public bool disabled { get; set; } = false;

        /// <summary>
        /// Forwarded unchanged to the menu, as are OnUp and OnDown; this component never invokes
        /// them itself.
        /// </summary>
        [Parameter]
        public EventCallback<EditEventArgs> OnRemove { get; set; }

        [Parameter]
        public EventCallback<EditEventArgs> OnUp { get; set; }

        [Parameter]
        public EventCallback<EditEventArgs> OnDown { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Column == null)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex p-2 border");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "p-2 flex-shrink-1");
            builder.OpenComponent<PageContentMenu>(4);
            // The column is passed to the menu as a content item, and no OnAdd is supplied, unlike
            // the paragraph editor's menu.
            builder.AddComponentParameter(5, "ContentItem", (ContentItemDto)Column);
            builder.AddComponentParameter(6, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
            builder.AddComponentParameter(7, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
            builder.AddComponentParameter(8, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
            builder.AddComponentParameter(9, "disabled", disabled);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(10, "\r\n        ");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "p-2 w-100");

            builder.OpenComponent<InputText>(13);
            builder.AddComponentParameter(14, "class", "form-control");
            builder.AddComponentParameter(15, "placeholder", "Titel...");
            builder.AddComponentParameter(16, "disabled", disabled);
            builder.AddComponentParameter(17, "Value", Column.Titel);
            // Edits go straight into the DTO without raising ColumnChanged; because the callback
            // targets this component, it re-renders after each change.
            builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Column.Titel = value; }));
            builder.AddComponentParameter(19, "ValueExpression", (Expression<Func<string>>)(() => Column.Titel));
            builder.CloseComponent();

            builder.AddMarkupContent(20, "\r\n            ");
            builder.OpenComponent<InputText>(21);
            builder.AddComponentParameter(22, "class", "form-control");
            builder.AddComponentParameter(23, "placeholder", "Gegevensnaam...");
            builder.AddComponentParameter(24, "disabled", disabled);
            // Name is stored separately from the displayed Titel; both are kept exactly as typed,
            // with no trimming or validation here.
            builder.AddComponentParameter(25, "Value", Column.Name);
            builder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Column.Name = value; }));
            builder.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => Column.Name));
            builder.CloseComponent();

            builder.AddMarkupContent(28, "\r\n            ");
            builder.OpenComponent<InputText>(29);
            builder.AddComponentParameter(30, "class", "form-control");
            builder.AddComponentParameter(31, "placeholder", "Formaat...");
            builder.AddComponentParameter(32, "disabled", disabled);
            // Format is stored as free text and is not checked against any pattern in this
            // component.
            builder.AddComponentParameter(33, "Value", Column.Format);
            builder.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Column.Format = value; }));
            builder.AddComponentParameter(35, "ValueExpression", (Expression<Func<string>>)(() => Column.Format));
            builder.CloseComponent();

            // Closes the input container first and then the outer flex row opened at the start,
            // keeping the element nesting balanced.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
