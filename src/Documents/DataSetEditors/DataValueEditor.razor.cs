/*
 * Blazor component for editing one data value. When its data type is an employee list, it loads
 * employees from the organisation service on a worker thread each time parameters are set.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Logging;
using Landarel.Dto;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model.Types;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Landarel.UI.Documents.DataSetEditors
{
    public partial class DataValueEditor : ComponentBase
    {
        [Inject] private OrganisatieService _organisatieService { get; set; } = default!;

        [Inject] private ILogger<DataValueEditor> _logger { get; set; } = default!;

        [Parameter] public DataValueDto? Value { get; set; }

        [Parameter] public DataTypeDto? DataModel { get; set; }

        /// <summary>
        /// Starts as an empty list so rendering works before or without a load; a failed load keeps
        /// whatever list was there.
        /// </summary>
        private ICollection<MedewerkerDto> _medewerkers = new List<MedewerkerDto>();

        protected override async Task OnParametersSetAsync()
        {
            if (DataModel is EmployeeListTypeDto)
            {
                // For any other data type no fetch happens and the previously loaded list is kept.
                await Task.Run(() =>
                {
                    try
                    {
                        _medewerkers = _organisatieService.GetMedewerkers(0);
                    }
                    catch (Exception ex)
                    {
                        ex.Log(_logger);
                    }
                });
            }
        }
    }
}
