/*
 * Renders a single number input that writes the whole-number type's default value straight into
 * the DTO.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// Edits the default value of a whole number.
    /// </summary>
    public class IntDataTypeEditor : RemovableTypeEditorBase<IntTypeDto>
    {
        protected override void BuildSettings(RenderTreeBuilder builder, IntTypeDto dataType)
        {
            // BuildInput parses the entered text as an int with the invariant culture before the
            // setter stores it.
            BuildInput(builder, 0, "Standaardwaarde", "number", dataType.DefaultValue, value => dataType.DefaultValue = value);
        }
    }
}
