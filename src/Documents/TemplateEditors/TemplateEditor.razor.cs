/*
 * Renders an EditForm over a TemplateDto with name and description inputs, a PageEditor for
 * Template.Content, and a submit button. On a valid submit, _isSaving is set to true, which
 * disables the inputs, page editor and button and shows a spinner. The parent's OnSave is then
 * awaited with the template, after which the flag is cleared and the component re-renders. Input
 * changes are written straight into the Template instance the parent passed in, so OnSave receives
 * that edited object. Nothing is rendered while Template is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.TemplateEditors
{
    public class TemplateEditor : ComponentBase
    {
        [Parameter] public TemplateDto? Template { get; set; }

        [Parameter] public EventCallback<TemplateDto> OnSave { get; set; }

        /// <summary>
        /// This is true only while OnSave is being awaited. Every disabled attribute and the
        /// spinner's hidden attribute read it.
        /// </summary>
        bool _isSaving = false;

        /// <summary>
        /// EditForm calls this only after its validation passes for the Template model.
        /// </summary>
        async Task OnValidSubmit()
        {
            // Setting the flag before the await means the render Blazor runs when this handler
            // yields already shows the spinner and disabled inputs.
            _isSaving = true;
            try
            {
                await OnSave.InvokeAsync(Template);
            }
            finally
            {
                // Also when OnSave throws, the spinner is hidden and the inputs are enabled again
                // after the await finishes.
                _isSaving = false;
                StateHasChanged();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Template is not null)
            {
                // EditForm uses Template as its model, so validation runs against the same object
                // the inputs write into.
                builder.OpenComponent<EditForm>(0);
                builder.AddComponentParameter(1, "Model", Template);
                builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                // The inner builder, named form, continues the sequence numbers from 4 upward
                // inside EditForm's ChildContent.
                builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenElement(4, "div");
                    form.AddAttribute(5, "class", "mb-3");
                    form.AddMarkupContent(6, "<label for=\"naam\" class=\"col-3 col-form-label\">Naam</label>\r\n            ");
                    form.OpenElement(7, "div");
                    form.AddAttribute(8, "class", "col-9");
                    form.OpenComponent<InputText>(9);
                    form.AddComponentParameter(10, "class", "form-control");
                    form.AddComponentParameter(11, "id", "naam");
                    // Inputs are locked while saving so the template cannot change while OnSave is
                    // running.
                    form.AddComponentParameter(12, "disabled", _isSaving);
                    form.AddComponentParameter(13, "Value", Template.Name);
                    form.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Template.Name = value));
                    form.AddComponentParameter(15, "ValueExpression", (Expression<Func<string?>>)(() => Template.Name));
                    form.CloseComponent();
                    form.CloseElement();
                    form.CloseElement();
                    form.AddMarkupContent(16, "\r\n        ");
                    form.OpenElement(17, "div");
                    form.AddAttribute(18, "class", "mb-3");
                    form.AddMarkupContent(19, "<label for=\"omschrijving\" class=\"col-3 col-form-label\">Omschrijving</label>\r\n            ");
                    form.OpenElement(20, "div");
                    form.AddAttribute(21, "class", "col-9");
                    form.OpenComponent<InputText>(22);
                    form.AddComponentParameter(23, "class", "form-control");
                    form.AddComponentParameter(24, "id", "omschrijving");
                    form.AddComponentParameter(25, "disabled", _isSaving);
                    form.AddComponentParameter(26, "Value", Template.Description);
                    form.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Template.Description = value));
                    form.AddComponentParameter(28, "ValueExpression", (Expression<Func<string?>>)(() => Template.Description));
                    form.CloseComponent();
                    form.CloseElement();
                    form.CloseElement();
                    form.AddMarkupContent(29, "\r\n        ");
                    form.OpenElement(30, "div");
                    form.AddAttribute(31, "class", "mb-3 border");
                    form.OpenComponent<PageEditor>(32);
                    form.AddComponentParameter(33, "disabled", _isSaving);
                    form.AddComponentParameter(34, "Page", Template.Content);
                    // When the page editor reports a new page, it replaces Template.Content.
                    form.AddComponentParameter(35, "PageChanged", EventCallback.Factory.Create<PageDto>(this, value => Template.Content = value));
                    form.AddComponentParameter(36, "PageExpression", (Expression<Func<PageDto?>>)(() => Template.Content));
                    form.CloseComponent();
                    form.CloseElement();
                    form.AddMarkupContent(37, "\r\n        ");
                    form.OpenElement(38, "div");
                    form.AddAttribute(39, "class", "mb-3");
                    form.OpenElement(40, "button");
                    form.AddAttribute(41, "class", "btn btn-primary");
                    form.AddAttribute(42, "type", "submit");
                    // A disabled submit button blocks a second submit while a save is in progress.
                    form.AddAttribute(43, "disabled", _isSaving);
                    form.AddAttribute(44, "title", "Opslaan");
                    form.OpenElement(45, "span");
                    form.AddAttribute(46, "class", "spinner-border spinner-border-sm");
                    form.AddAttribute(47, "aria-hidden", "true");
                    // Blazor omits a false bool attribute. The spinner therefore carries hidden
                    // when not saving and appears only while _isSaving is true.
                    form.AddAttribute(48, "hidden", !_isSaving);
                    form.CloseElement();
                    form.AddMarkupContent(49, "\r\n                ");
                    form.AddMarkupContent(50, "<span role=\"status\"><i class=\"bi bi-floppy\"></i> Opslaan\r\n                </span>");
                    form.CloseElement();
                    form.CloseElement();
                }));
                builder.CloseComponent();
            }
        }
    }
}
