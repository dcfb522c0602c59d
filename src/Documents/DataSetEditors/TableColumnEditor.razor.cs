/*
 * Holds the parameters for editing one column value of a table row, with the row's table and
 * column models and a list of Medewerkers passed in by the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Landarel.Dto;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.ServiceProxy;

namespace Landarel.UI.Documents.DataSetEditors;

public partial class TableColumnEditor
{
    [Parameter]
    public TableColumnValueDto? Value { get; set; }

    [Parameter]
    public EventCallback<TableColumnValueDto> ValueChanged { get; set; }

    [Parameter]
    public TableModelDto? TableModel { get; set; }

    [Parameter]
    public TableColumnDto? ColumnModel { get; set; }

    [Parameter]
    public TableRowDto? Row { get; set; }

    [Parameter]
    public ICollection<MedewerkerDto>? Medewerkers { get; set; }
}
