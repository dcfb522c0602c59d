using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;

namespace Landarel.UI.Documents.TemplateEditors
{
    /// <summary>
    /// Form for a whole template: name, description, page content and a save button. Nothing
    /// renders while Template is null.
    /// </summary>
    public class TemplateEditor : ComponentBase
    {
        [Parameter] public TemplateDto? Template { get; set; }

        [Parameter] public EventCallback<TemplateDto> OnSave { get; set; }

        bool _isSaving = false;

        /// <summary>
        /// Runs only after EditForm validation passes. _isSaving disables the inputs and the page
        /// editor and shows the spinner for the duration of the OnSave call.
        /// </summary>
        async Task OnValidSubmit()
        {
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

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (Template is not null)
            {
                __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(0);
                __builder.AddComponentParameter(1, "Model", (object?)(Template));
                // The template is passed to OnSave as the same instance the inputs edit, with no
                // copy made.
                __builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                __builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)((context) => (__builder2) =>
                {
                    __builder2.OpenElement(4, "div");
                    __builder2.AddAttribute(5, "class", "mb-3");
                    __builder2.AddMarkupContent(6, "<label for=\"naam\" class=\"col-3 col-form-label\">Naam</label>\r\n            ");
                    __builder2.OpenElement(7, "div");
                    __builder2.AddAttribute(8, "class", "col-9");
                    __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(9);
                    __builder2.AddComponentParameter(10, "class", "form-control");
                    __builder2.AddComponentParameter(11, "id", "naam");
                    // All inputs are bound to _isSaving rather than to a parameter. This form has
                    // no other way to be disabled.
                    __builder2.AddComponentParameter(12, "disabled", (bool)(_isSaving));
                    __builder2.AddComponentParameter(13, "Value", (string?)(Template.Name));
                    __builder2.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Template.Name = __value, Template.Name)));
                    __builder2.AddComponentParameter(15, "ValueExpression", (System.Linq.Expressions.Expression<Func<string?>>)(() => Template.Name));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(16, "\r\n        ");
                    __builder2.OpenElement(17, "div");
                    __builder2.AddAttribute(18, "class", "mb-3");
                    __builder2.AddMarkupContent(19, "<label for=\"omschrijving\" class=\"col-3 col-form-label\">Omschrijving</label>\r\n            ");
                    __builder2.OpenElement(20, "div");
                    __builder2.AddAttribute(21, "class", "col-9");
                    __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(22);
                    __builder2.AddComponentParameter(23, "class", "form-control");
                    __builder2.AddComponentParameter(24, "id", "omschrijving");
                    __builder2.AddComponentParameter(25, "disabled", (bool)(_isSaving));
                    __builder2.AddComponentParameter(26, "Value", (string?)(Template.Description));
                    __builder2.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Template.Description = __value, Template.Description)));
                    __builder2.AddComponentParameter(28, "ValueExpression", (System.Linq.Expressions.Expression<Func<string?>>)(() => Template.Description));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(29, "\r\n        ");
                    __builder2.OpenElement(30, "div");
                    __builder2.AddAttribute(31, "class", "mb-3 border");
                    __builder2.OpenComponent<PageEditor>(32);
                    __builder2.AddComponentParameter(33, "disabled", (bool)(_isSaving));
                    __builder2.AddComponentParameter(34, "Page", (global::Landarel.Dto.Documents.Templates.PageDto?)(Template.Content));
                    // The page editor can replace Template.Content with a new PageDto. The
                    // write-back assigns that value straight onto the template.
                    __builder2.AddComponentParameter(35, "PageChanged", EventCallback.Factory.Create<PageDto>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Template.Content = __value, Template.Content)));
                    __builder2.AddComponentParameter(36, "PageExpression", (System.Linq.Expressions.Expression<Func<PageDto?>>)(() => Template.Content));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(37, "\r\n        ");
                    __builder2.OpenElement(38, "div");
                    __builder2.AddAttribute(39, "class", "mb-3");
                    __builder2.OpenElement(40, "button");
                    __builder2.AddAttribute(41, "class", "btn btn-primary");
                    __builder2.AddAttribute(42, "type", "submit");
                    __builder2.AddAttribute(43, "disabled", (bool)(_isSaving));
                    __builder2.AddAttribute(44, "title", "Opslaan");
                    __builder2.OpenElement(45, "span");
                    __builder2.AddAttribute(46, "class", "spinner-border spinner-border-sm");
                    __builder2.AddAttribute(47, "aria-hidden", "true");
                    // The spinner stays in the markup and is only hidden, so the button's layout
                    // is the same in both states.
                    __builder2.AddAttribute(48, "hidden", (bool)(!_isSaving));
                    __builder2.CloseElement();
                    __builder2.AddMarkupContent(49, "\r\n                ");
                    __builder2.AddMarkupContent(50, "<span role=\"status\"><i class=\"bi bi-floppy\"></i> Opslaan\r\n                </span>");
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
            }
        }
    }
}
