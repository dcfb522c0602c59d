/*
 * Renders an editor for one paragraph DTO with four parts: a menu of move, add and remove actions,
 * a title input, one nested ContentItemEditor per child item, and a Bootstrap offcanvas panel of
 * paragraph settings opened by a gear icon. Form inputs write their values straight into the
 * Paragraph object. Changes to the child list go through the private handlers, which mutate
 * Paragraph.Children and then raise ParagraphChanged. Move and remove requests for the paragraph
 * itself are forwarded unchanged to the parent's OnUp, OnDown and OnRemove. The disabled flag is
 * passed to every input and menu, and each child handler checks it before changing anything.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;
using Landarel.Dto.Documents.Templates;

namespace Landarel.UI.Documents.TemplateEditors
{
    public class ParagraphEditor : ComponentBase
    {
        /// <summary>
        /// When null, nothing is rendered and every child handler returns before touching the list.
        /// </summary>
        [Parameter]
        public ParagraphDto Paragraph { get; set; }

        /// <summary>
        /// Raised only after a child is added, moved or removed; edits to the title, the checkboxes
        /// or Herhalingsbron change the DTO without raising it.
        /// </summary>
        [Parameter]
        public EventCallback<ParagraphDto> ParagraphChanged { get; set; }

        [Parameter]
        public Expression<Func<ParagraphDto>> ParagraphExpression { get; set; }

        /// <summary>
        /// When true, all inputs and menus render disabled and the child handlers ignore add, move
        /// and remove requests.
        /// </summary>
        [Parameter]
        public bool disabled { get; set; } = false;

        /// <summary>
        /// Forwarded to the PageContentMenu for the paragraph itself, as are OnUp and OnDown; this
        /// component never invokes them on its own.
        /// </summary>
        [Parameter]
        public EventCallback<EditEventArgs> OnRemove { get; set; }

        [Parameter]
        public EventCallback<EditEventArgs> OnUp { get; set; }

        [Parameter]
        public EventCallback<EditEventArgs> OnDown { get; set; }

        /// <summary>
        /// Unique per component instance, so the gear icon's data-bs-target and the panel's id pair
        /// up even when several paragraph editors share a page; the "N" format gives 32 hex digits
        /// without hyphens, which keeps the id usable in the "#" selector.
        /// </summary>
        private string _canvasId = "canvas_" + Guid.NewGuid().ToString("N");

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning early also omits the settings panel, so no element with _canvasId exists
            // while Paragraph is null.
            if (Paragraph == null)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex p-2 border");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "p-2 flex-shrink-1");
            builder.OpenComponent<PageContentMenu>(4);
            // The menu receives the paragraph as its content item; OnAdd is handled here by
            // OnAddChild so added items land in this paragraph's Children, while the move and
            // remove callbacks go straight to the parent.
            builder.AddComponentParameter(5, "ContentItem", (ContentItemDto)Paragraph);
            builder.AddComponentParameter(6, "OnAdd", EventCallback.Factory.Create<EditEventArgs>(this, OnAddChild));
            builder.AddComponentParameter(7, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
            builder.AddComponentParameter(8, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
            builder.AddComponentParameter(9, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
            builder.AddComponentParameter(10, "disabled", disabled);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(11, "\r\n        ");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "p-2 w-100");
            builder.OpenComponent<InputText>(14);
            builder.AddComponentParameter(15, "class", "form-control");
            builder.AddComponentParameter(16, "placeholder", "Titel...");
            builder.AddComponentParameter(17, "disabled", disabled);
            builder.AddComponentParameter(18, "Value", Paragraph.Title);
            // The title is written directly into the DTO; InputText needs the ValueExpression to
            // identify which field it binds for an enclosing EditContext.
            builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Paragraph.Title = value; }));
            builder.AddComponentParameter(20, "ValueExpression", (Expression<Func<string>>)(() => Paragraph.Title));
            builder.CloseComponent();

            for (int i = 0; i < Paragraph.Children.Count; i++)
            {
                // Copying i gives each lambda its own value; the for-loop variable is shared
                // across iterations, so capturing i would make every ItemChanged and
                // ItemExpression read Children.Count after the loop ends.
                int index = i;
                // Every child reuses sequence numbers 21 to 28, so the renderer matches child
                // editors to items by position; after a move, each editor slot receives a
                // different Item.
                builder.OpenComponent<ContentItemEditor>(21);
                builder.AddComponentParameter(22, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnChildUp));
                builder.AddComponentParameter(23, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnChildDown));
                builder.AddComponentParameter(24, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemoveChild));
                builder.AddComponentParameter(25, "disabled", disabled);
                builder.AddComponentParameter(26, "Item", Paragraph.Children[index]);
                // Replacing a child writes the new DTO into the same slot of Children without
                // raising ParagraphChanged.
                builder.AddComponentParameter(27, "ItemChanged", EventCallback.Factory.Create<ContentItemDto>(this, value => { Paragraph.Children[index] = value; }));
                builder.AddComponentParameter(28, "ItemExpression", (Expression<Func<ContentItemDto>>)(() => Paragraph.Children[index]));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.AddMarkupContent(29, "\r\n        ");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "ps-2 flex-shrink-1 text-nowrap");
            builder.OpenElement(32, "i");
            builder.AddAttribute(33, "class", "bi bi-gear rb-clickable");
            builder.AddAttribute(34, "data-bs-toggle", "offcanvas");
            // The gear icon opens the panel through Bootstrap's data attributes, not C# code; the
            // target needs the leading "#" as a CSS selector while aria-controls takes the bare
            // id.
            builder.AddAttribute(35, "data-bs-target", "#" + _canvasId);
            builder.AddAttribute(36, "aria-controls", _canvasId);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "offcanvas offcanvas-start");
            builder.AddAttribute(39, "tabindex", "-1");
            builder.AddAttribute(40, "id", _canvasId);
            builder.AddAttribute(41, "aria-labelledby", "label_" + _canvasId);

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "offcanvas-header");
            builder.OpenElement(44, "h5");
            builder.AddAttribute(45, "class", "offcanvas-title");
            builder.AddAttribute(46, "id", "label_" + _canvasId);
            builder.AddContent(47, "Paragraaf instellingen");
            builder.CloseElement();
            // The header close button dismisses the panel through data-bs-dismiss and is emitted
            // as raw markup because it has no dynamic parts.
            builder.AddMarkupContent(48, "\r\n            <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"offcanvas\" aria-label=\"Close\"></button>");
            builder.CloseElement();

            builder.AddMarkupContent(49, "\r\n        ");
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "offcanvas-body");

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "row mb-3");
            builder.OpenElement(54, "label");
            builder.AddAttribute(55, "class", "form-check-label");
            builder.OpenComponent<InputCheckbox>(56);
            builder.AddComponentParameter(57, "class", "form-check-input");
            builder.AddComponentParameter(58, "disabled", disabled);
            // Because the callback is created against this component, it re-renders after each
            // toggle, which re-evaluates the disabled state of the Herhalingsbron input below.
            builder.AddComponentParameter(59, "Value", Paragraph.Herhalen);
            builder.AddComponentParameter(60, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { Paragraph.Herhalen = value; }));
            builder.AddComponentParameter(61, "ValueExpression", (Expression<Func<bool>>)(() => Paragraph.Herhalen));
            builder.CloseComponent();
            builder.AddMarkupContent(62, "\r\n                    Herhalen\r\n                ");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(63, "\r\n            ");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "row mb-3");
            builder.OpenElement(66, "label");
            builder.AddAttribute(67, "class", "form-label");
            builder.AddMarkupContent(68, "\r\n                    Bron voor herhaling:\r\n                    ");
            builder.OpenComponent<InputText>(69);
            builder.AddComponentParameter(70, "class", "form-control");
            // Editable only when the editor is enabled and Herhalen is checked; for example
            // disabled=false with Herhalen=false gives false || true = true, so the input stays
            // disabled while its stored value is kept in the DTO.
            builder.AddComponentParameter(71, "disabled", disabled || !Paragraph.Herhalen);
            builder.AddComponentParameter(72, "Value", Paragraph.Herhalingsbron);
            builder.AddComponentParameter(73, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Paragraph.Herhalingsbron = value; }));
            builder.AddComponentParameter(74, "ValueExpression", (Expression<Func<string>>)(() => Paragraph.Herhalingsbron));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(75, "\r\n            ");
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "row mb-3");
            builder.OpenElement(78, "label");
            builder.AddAttribute(79, "class", "form-check-label");
            builder.OpenComponent<InputCheckbox>(80);
            builder.AddComponentParameter(81, "class", "form-check-input");
            builder.AddComponentParameter(82, "disabled", disabled);
            // The two page-break flags are independent booleans written straight into the DTO;
            // either, both or neither may be set.
            builder.AddComponentParameter(83, "Value", Paragraph.PaginaEindeErvoor);
            builder.AddComponentParameter(84, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { Paragraph.PaginaEindeErvoor = value; }));
            builder.AddComponentParameter(85, "ValueExpression", (Expression<Func<bool>>)(() => Paragraph.PaginaEindeErvoor));
            builder.CloseComponent();
            builder.AddMarkupContent(86, "\r\n                    Pagina-einde ervoor\r\n                ");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(87, "\r\n            ");
            builder.OpenElement(88, "div");
            builder.AddAttribute(89, "class", "row mb-3");
            builder.OpenElement(90, "label");
            builder.AddAttribute(91, "class", "form-check-label");
            builder.OpenComponent<InputCheckbox>(92);
            builder.AddComponentParameter(93, "class", "form-check-input");
            builder.AddComponentParameter(94, "disabled", disabled);
            builder.AddComponentParameter(95, "Value", Paragraph.PaginaEindeErna);
            builder.AddComponentParameter(96, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { Paragraph.PaginaEindeErna = value; }));
            builder.AddComponentParameter(97, "ValueExpression", (Expression<Func<bool>>)(() => Paragraph.PaginaEindeErna));
            builder.CloseComponent();
            builder.AddMarkupContent(98, "\r\n                    Pagina-einde erna\r\n                ");
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(99, "\r\n            ");
            // Sluiten only closes the panel; every input already wrote its value into the DTO as
            // it changed, so there is nothing left to apply.
            builder.AddMarkupContent(100, "<div class=\"mb-3\"><button type=\"button\" class=\"btn btn-primary\" data-bs-dismiss=\"offcanvas\">Sluiten</button></div>");
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Declared async void so it fits the Action overload of EventCallback.Factory; the caller
        /// therefore resumes before ParagraphChanged finishes. IsSucceeded is set before the await,
        /// so it is already true when control returns. A null paragraph, the disabled state or a
        /// null SubjectType leaves IsSucceeded untouched, and any exception from AddChild or the
        /// callback is caught and ignored here.
        /// </summary>
        private async void OnAddChild(EditEventArgs args)
        {
            try
            {
                if (Paragraph == null || disabled || args.SubjectType == null)
                {
                    return;
                }

                Paragraph.AddChild(args.SubjectType);
                args.IsSucceeded = true;
                await ParagraphChanged.InvokeAsync(Paragraph);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves a child one slot toward the start by removing it and reinserting it at i-1; for
        /// example [A, B, C] with C at i=2 becomes [A, B] and then [A, C, B]. The first item (i=0)
        /// stays put and no event is raised. IsSucceeded is never set here.
        /// </summary>
        private async void OnChildUp(EditEventArgs args)
        {
            if (Paragraph == null) return;
            ContentItemDto? item = args.Subject as ContentItemDto;
            // Contains rules out an item not in this list, for which IndexOf would return -1 and
            // RemoveAt(-1) would throw.
            if (!disabled && item != null && Paragraph.Children.Contains(item))
            {
                int i = Paragraph.Children.IndexOf(item);
                if (i > 0)
                {
                    Paragraph.Children.RemoveAt(i);
                    Paragraph.Children.Insert(i-1, item);
                    await ParagraphChanged.InvokeAsync(Paragraph);
                }
            }
        }

        /// <summary>
        /// Mirror of OnChildUp: [A, B, C] with A at i=0 becomes [B, C] and then [B, A, C]. The
        /// check i+1 &lt; Count keeps the last item in place, because after its removal, inserting
        /// at i+1 would be past the end of the shortened list and throw.
        /// </summary>
        private async void OnChildDown(EditEventArgs args)
        {
            if (Paragraph == null) return;
            ContentItemDto? item = args.Subject as ContentItemDto;
            if (!disabled && item != null && Paragraph.Children.Contains(item))
            {
                int i = Paragraph.Children.IndexOf(item);
                if (i+1 < Paragraph.Children.Count)
                {
                    Paragraph.Children.RemoveAt(i);
                    Paragraph.Children.Insert(i + 1, item);
                    await ParagraphChanged.InvokeAsync(Paragraph);
                }
            }
        }

        /// <summary>
        /// Unlike the move handlers, membership is left to Paragraph.RemoveChild; after that call
        /// the request is marked successful and ParagraphChanged is raised, with any exception
        /// propagating out of this async void method.
        /// </summary>
        private async void OnRemoveChild(EditEventArgs args)
        {
            ContentItemDto? item = args.Subject as ContentItemDto;
            if (Paragraph == null || disabled || item == null)
            {
                return;
            }

            Paragraph.RemoveChild(item);
            args.IsSucceeded = true;
            await ParagraphChanged.InvokeAsync(Paragraph);
        }
    }
}
