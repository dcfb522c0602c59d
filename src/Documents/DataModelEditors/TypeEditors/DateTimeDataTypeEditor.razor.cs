using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// Edits whether a date/time field holds a date, a time or both.
    /// </summary>
    public class DateTimeDataTypeEditor : RemovableTypeEditorBase<DateTimeTypeDto>
    {
        protected override void BuildSettings(RenderTreeBuilder builder, DateTimeTypeDto dataType)
        {
            BuildInput(builder, 0, "Datum", "checkbox", dataType.AllowDate, value => dataType.AllowDate = value);
            BuildInput(builder, 1, "Tijd", "checkbox", dataType.AllowTime, value => dataType.AllowTime = value);
        }
    }
}
