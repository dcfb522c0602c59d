/*
 * Renders an edit form for one data model: name and description text fields, a checkbox list of
 * templates, a sub-editor chosen by the model's runtime type, and a save button. Templates are
 * loaded once during initialization into an id-to-name dictionary that the render reads; the
 * template section only appears once that dictionary has entries. A valid submit sets a saving
 * flag, which disables the inputs and shows a spinner, then passes the model to the parent's
 * OnSave callback and clears the flag. While Model is null nothing is rendered.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model;
using Landarel.ServiceProxy.Documents;

namespace Landarel.UI.Documents.DataModelEditors;

/// <summary>
/// Builds its markup in code rather than from a Razor template. The sequence numbers passed to the
/// builder are fixed constants, which Blazor's diffing uses to match frames between renders, so
/// they should stay unique and unchanged when editing.
/// </summary>
public class ModelEditor : ComponentBase
{
    /// <summary>
    /// The edit callbacks below write into this same instance, so the parent's object holds the
    /// edits before OnSave is called.
    /// </summary>
    [Parameter] public DataModelDto? Model { get; set; }
    [Parameter] public EventCallback<DataModelDto> OnSave { get; set; }
    [Inject] private TemplateService _templateService { get; set; } = null!;
    
    /// <summary>
    /// Read at render time to disable every input and the button, and to unhide the spinner.
    /// </summary>
    private bool _isSaving;
    /// <summary>
    /// Starts empty, so the first render, which can happen before loading finishes, leaves out the
    /// template section.
    /// </summary>
    private IDictionary<int, string> _templates = new Dictionary<int, string>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning without adding frames yields an empty output rather than a form with no
            // model.
            if (Model == null)
            {
                return;
            }

            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "Model", Model);
            // EditForm calls this only after validation of its EditContext passes.
            builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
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
                form.AddComponentParameter(12, "disabled", _isSaving);
                // Value, ValueChanged and ValueExpression together form what @bind-Value expands
                // to; the expression tells the EditContext which field this input belongs to, so
                // that field's validation state can be tracked.
                form.AddComponentParameter(13, "Value", Model.Name);
                form.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Name = value));
                form.AddComponentParameter(15, "ValueExpression", (Expression<Func<string>>)(() => Model.Name));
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
                form.AddComponentParameter(26, "Value", Model.Description);
                form.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Model.Description = value));
                form.AddComponentParameter(28, "ValueExpression", (Expression<Func<string>>)(() => Model.Description));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();

                // Also stays empty when loading fails, because the exception is swallowed before
                // _templates is replaced.
                if (_templates.Any())
                {
                    form.OpenElement(29, "div");
                    form.AddAttribute(30, "class", "mb-3");
                    form.AddMarkupContent(31, "<label class=\"col-3 col-form-label\">Te gebruiken templates</label>\r\n                ");
                    form.OpenElement(32, "div");
                    form.AddAttribute(33, "class", "col-9");
                    form.OpenComponent<MultiColumnCheckboxSelect>(34);
                    form.AddComponentParameter(35, "Options", _templates);
                    form.AddComponentParameter(36, "ColumnCount", 2);
                    // The checkbox component receives the model's collection and reports changes
                    // back through ValueChanged, which assigns the new collection to TemplateIds.
                    form.AddComponentParameter(37, "Value", Model.TemplateIds);
                    form.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<ICollection<int>>(this, value => Model.TemplateIds = value));
                    form.AddComponentParameter(39, "ValueExpression", (Expression<Func<ICollection<int>>>)(() => Model.TemplateIds));
                    form.CloseComponent();
                    form.CloseElement();
                    form.CloseElement();
                }

                // At most one sub-editor is rendered. TableModelDto is tested first, and a model
                // of any other type gets no sub-editor.
                if (Model is TableModelDto table)
                {
                    form.OpenComponent<TableEditor>(40);
                    form.AddComponentParameter(41, "Table", table);
                    form.AddComponentParameter(42, "TableChanged", EventCallback.Factory.Create<TableModelDto>(this, value => table = value));
                    form.AddComponentParameter(43, "TableExpression", (Expression<Func<TableModelDto>>)(() => table));
                    form.CloseComponent();
                }
                else if (Model is ContainerModelDto containerModel)
                {
                    form.OpenComponent<ContainerModelEditor>(44);
                    form.AddComponentParameter(45, "Model", containerModel);
                    form.AddComponentParameter(46, "ModelChanged", EventCallback.Factory.Create<ContainerModelDto>(this, value => containerModel = value));
                    form.AddComponentParameter(47, "ModelExpression", (Expression<Func<ContainerModelDto>>)(() => containerModel));
                    form.CloseComponent();
                }

                form.OpenElement(48, "div");
                form.AddAttribute(49, "class", "mb-3");
                form.OpenElement(50, "button");
                form.AddAttribute(51, "class", "btn btn-primary");
                form.AddAttribute(52, "type", "submit");
                // The button state and the spinner below both follow _isSaving, so they switch
                // together on the render after the flag changes.
                form.AddAttribute(53, "disabled", _isSaving);
                form.AddAttribute(54, "title", "Opslaan");
                form.OpenElement(55, "span");
                form.AddAttribute(56, "class", "spinner-border spinner-border-sm");
                form.AddAttribute(57, "aria-hidden", "true");
                // hidden is the inverse of the flag, so the spinner shows only while saving.
                form.AddAttribute(58, "hidden", !_isSaving);
                form.CloseElement();
                form.AddMarkupContent(59, "\r\n                ");
                form.AddMarkupContent(60, "<span role=\"status\"><i class=\"bi bi-floppy\"></i> Opslaan\r\n                </span>");
                form.CloseElement();
                form.CloseElement();
            }));
            builder.CloseComponent();
        }

    protected override async Task OnInitializedAsync()
        {
            // The service call runs on a thread-pool thread. When the returned task completes,
            // Blazor renders again, and that render picks up the loaded templates.
            await Task.Run(() =>
            {
                try
                {
                    // Ordering by Name and then by Id gives templates with the same name a fixed
                    // order by id.
                    var templates = _templateService.GetAll().OrderBy(f => f.Name).ThenBy(f=>f.Id);
                    // Filled apart and then put in place whole, so a render never reads it while
                    // it is being written.
                    var loaded = new Dictionary<int, string>();
                    foreach (var template in templates)
                    {
                        // The indexer is used rather than Add, so a duplicate id overwrites the
                        // earlier name instead of throwing.
                        loaded[template.Id] = template.Name;
                    }
                    _templates = loaded;
                }
                catch (Exception)
                {
                }

                return;
            });
        }

        /// <summary>
        /// Setting _isSaving before the first await lets the render after the handler's synchronous
        /// part show the spinner and disable the inputs. Once OnSave completes, or throws, they are
        /// enabled again; an exception goes on to Blazor, which awaits this handler.
        /// </summary>
        private async Task OnValidSubmit()
        {
            _isSaving = true;
            try
            {
                await OnSave.InvokeAsync(Model);
            }
            finally
            {
                _isSaving = false;
                // Asks for a render so the re-enabled inputs and the hidden spinner appear once
                // saving ends, including after OnSave throws.
                StateHasChanged();
            }
        }
}
