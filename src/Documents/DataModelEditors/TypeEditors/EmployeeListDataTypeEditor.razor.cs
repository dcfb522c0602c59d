using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// An employee choice has no settings of its own: only the delete icon is shown.
    /// </summary>
    public class EmployeeListDataTypeEditor : RemovableTypeEditorBase<EmployeeListTypeDto>
    {
        protected override void BuildSettings(RenderTreeBuilder builder, EmployeeListTypeDto dataType)
        {
        }
    }
}
