/*
 * Blazor component holding a data set, its model and a BedrijfId, which reports a changed table
 * set to its parent through DataSetChanged.
 */
using Microsoft.AspNetCore.Components;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using System.Threading.Tasks;

namespace Landarel.UI.Documents.DataSetEditors
{
    public partial class DataSetEditor : ComponentBase
    {
        [Parameter] public int BedrijfId { get; set; }

        [Parameter] public DataSetDto? DataSet { get; set; }

        [Parameter] public DataModelDto? DataModel { get; set; }

        [Parameter] public EventCallback<DataSetDto> DataSetChanged { get; set; }

        private async Task OnTableSetChanged(TableSetDto tableSet)
        {
            // The table set is handed on as the DataSetDto argument of the callback.
            await DataSetChanged.InvokeAsync(tableSet);
        }
    }
}
