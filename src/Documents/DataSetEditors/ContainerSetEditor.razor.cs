/*
 * Blazor component that, whenever its parameters are set, wraps the container set in an edit
 * context and loads the templates the data model lists through the template service on a worker
 * thread. It then asks for a re-render. Every field change on the edit context resets that
 * context's modified state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Logging;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Templates;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Landarel.UI.Documents.DataSetEditors
{
    public partial class ContainerSetEditor : ComponentBase
    {
        [Inject] private TemplateService _templateService { get; set; } = default!;

        [Inject] private ILogger<ContainerSetEditor> _logger { get; set; } = default!;

        private ICollection<TemplateDto>? _templates;

        private EditContext? _context;

        [Parameter] public int BedrijfId { get; set; }

        [Parameter] public ContainerSetDto? Container { get; set; }

        [Parameter] public ContainerModelDto? DataModel { get; set; }

        protected override async void OnParametersSet()
        {
            base.OnParametersSet();

            if (Container != null)
            {
                // A new edit context is built on each parameter set and the handler is attached to
                // it; if Container is null the earlier context stays in place.
                _context = new EditContext(Container);
                _context.OnFieldChanged += OnFieldChanged;
            }

            // The list is cleared before any fetch, so the component shows no templates while
            // loading, or when the model is null or lists no template ids.
            _templates = null;
            // The model is copied to a local so that the check inside the worker compares the
            // model this fetch was made for with the DataModel parameter at the time the fetch
            // ends.
            var dataModel = DataModel;
            if (dataModel != null && dataModel.TemplateIds.Any())
            {
                await Task.Run(() =>
                {
                    try
                    {
                        // The service call runs on a worker thread; a failure is logged and leaves
                        // the template list null. A fetch for a model since replaced is dropped.
                        var templates = _templateService.GetByIds(dataModel.TemplateIds);
                        if (dataModel == DataModel)
                        {
                            _templates = templates;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.Log(_logger);
                    }
                });
                // Re-renders once the worker ends, whether the templates were stored, dropped or
                // failed to load.
                StateHasChanged();
            }
        }

        private void OnFieldChanged(object? sender, FieldChangedEventArgs args)
        {
            if (Container != null && _context != null)
            {
                // After each field edit the whole context reports no modified fields.
                _context.MarkAsUnmodified();
            }
        }

        private void OnValidSubmit()
        {

        }
    }
}
