/*
 * Renders one text input per key/text pair of a list type, labelled with the key and followed by a
 * remove icon, and then one add icon. The input writes its text back under the same key. The icons
 * add or remove keys in Data directly; they do nothing while disabled is set. The outer div
 * (sequences 0, 1) and the add icon (9 to 12) wrap the per-pair elements, which reuse sequences 2
 * to 8 for every pair.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// Edits the key/text pairs of a list: the text of each pair, a new pair under the next free
    /// key, and the removal of a pair.
    /// </summary>
    public class ListDataTypeEditor : RemovableTypeEditorBase<ListTypeDto>
    {
        protected override void BuildSettings(RenderTreeBuilder builder, ListTypeDto dataType)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column gap-1");
            foreach (var pair in dataType.Data)
            {
                // Each lambda below captures this key, so editing or removing acts on the pair it
                // was rendered for.
                var key = pair.Key;
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "d-flex align-items-center gap-1");
                BuildInput(builder, 4, key.ToString(), "text", pair.Value, value => dataType.Data[key] = value);
                builder.OpenElement(5, "i");
                builder.AddAttribute(6, "class", "bi bi-x-circle rb-clickable");
                builder.AddAttribute(7, "title", "Waarde verwijderen");
                builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Remove(dataType, key)));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(9, "i");
            builder.AddAttribute(10, "class", "bi bi-plus-circle rb-clickable");
            builder.AddAttribute(11, "title", "Waarde toevoegen");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Add(dataType)));
            builder.CloseElement();
            builder.CloseElement();
        }

        private void Add(ListTypeDto dataType)
        {
            if (!disabled)
            {
                // A new key is one above the largest: keys 1, 2, 3 give 4, and an empty list gives
                // 0 + 1 = 1 through DefaultIfEmpty. After removing 2 from 1, 2, 3, the next key is
                // 4, so freed keys are not reused.
                dataType.Data[dataType.Data.Keys.DefaultIfEmpty().Max() + 1] = string.Empty;
            }
        }

        private void Remove(ListTypeDto dataType, int key)
        {
            if (!disabled)
            {
                dataType.Data.Remove(key);
            }
        }
    }
}
