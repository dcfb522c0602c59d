using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// Edits the settings of a text: its greatest length (0 for none), one line or more, heading,
    /// and its default value when ShowDefaultValue is set.
    /// </summary>
    public class TextDataTypeEditor : RemovableTypeEditorBase<TextTypeDto>
    {
        protected override void BuildSettings(RenderTreeBuilder builder, TextTypeDto dataType)
        {
            BuildInput(builder, 0, "Max. lengte", "number", dataType.MaxLen, value => dataType.MaxLen = value);
            BuildInput(builder, 1, "Eén regel", "checkbox", dataType.SingleLine, value => dataType.SingleLine = value);
            BuildInput(builder, 2, "Koptekst", "checkbox", dataType.Koptekst, value => dataType.Koptekst = value);
            if (ShowDefaultValue)
            {
                BuildInput(builder, 3, "Standaardwaarde", "text", dataType.DefaultValue, value => dataType.DefaultValue = value);
            }
        }
    }
}
