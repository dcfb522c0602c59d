using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// Edits the formula of a calculated value: "{Column A} op {Column B}", with op one of + - * /.
    /// </summary>
    public class CalculatedTypeEditor : RemovableTypeEditorBase<CalculatedTypeDto>
    {
        protected override void BuildSettings(RenderTreeBuilder builder, CalculatedTypeDto dataType)
        {
            BuildInput(builder, 0, "Formule", "text", dataType.Calculation, value => dataType.Calculation = value);
        }
    }
}
