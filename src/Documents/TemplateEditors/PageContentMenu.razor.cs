/*
 * Builds a context menu for one template content item and forwards the user's menu choices to the
 * parent. On each parameter update it looks up the item's runtime type name in the ItemInfo tables
 * to get its icon, whether it can move, one add entry per allowed child type and a remove entry.
 * Each action becomes an EditEventArgs passed to the matching callback, unless the menu is
 * disabled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Landarel.Dto.Documents.Templates;

namespace Landarel.UI.Documents.TemplateEditors
{
    public partial class PageContentMenu : ComponentBase
    {
        /// <summary>
        /// A GUID in "N" format gives each instance its own id of 32 hex digits without hyphens.
        /// </summary>
        private string _canvasId = $"canvas_{Guid.NewGuid():N}";
        private MenuItem? _remove;
        private ICollection<MenuItem> _add = new List<MenuItem>();
        private string _icon = string.Empty;
        private bool _movable;

        [Parameter] public ContentItemDto? ContentItem { get; set; }
        [Parameter] public bool disabled { get; set; }
        [Parameter] public EventCallback<EditEventArgs> OnAdd { get; set; }
        [Parameter] public EventCallback<EditEventArgs> OnRemove { get; set; }
        [Parameter] public EventCallback<EditEventArgs> OnUp { get; set; }
        [Parameter] public EventCallback<EditEventArgs> OnDown { get; set; }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // A null ContentItem uses the empty string as its lookup key, so every ItemInfo table
            // read below needs an entry for that key.
            string typename = (ContentItem == null) ? string.Empty : ContentItem.GetType().Name;
            _movable = ItemInfo.Movable[typename];
            _icon = ItemInfo.Icons[typename];
            // Clearing first keeps the previous item's child entries out when the parameters
            // change.
            _add.Clear();
            foreach(Type type in ItemInfo.ChildTypes[typename])
            {
                _add.Add(new MenuItem(ItemInfo.Icons[type.Name], $"{ItemInfo.Titles[type.Name]} toevoegen", type));
            }
            // A null item gets no remove entry, because there is nothing to remove.
            _remove = (ContentItem == null) ? null : new MenuItem(ItemInfo.Icons[typename], $"{ItemInfo.Titles[typename]} verwijderen");
        }

        private async void AddItem(MenuItem menuItem)
        {
            // Entries with no ItemType cannot add anything. The child type to create travels in
            // SubjectType, and the current item is its parent Subject.
            if (disabled || menuItem.ItemType == null) return;
            EditEventArgs args = new EditEventArgs() { Subject=ContentItem, SubjectType=menuItem.ItemType};
            await OnAdd.InvokeAsync(args);
        }

        private async void RemoveItem(ContentItemDto? item)
        {
            if (disabled || item == null) return;
            EditEventArgs args = new EditEventArgs() { Subject = item };
            await OnRemove.InvokeAsync(args);
        }

        private async void ItemUp(ContentItemDto? item)
        {
            if (disabled || item == null) return;
            EditEventArgs args = new EditEventArgs() { Subject = item };
            await OnUp.InvokeAsync(args);
        }

        private async void ItemDown(ContentItemDto? item)
        {
            if (disabled || item == null) return;
            EditEventArgs args = new EditEventArgs() { Subject = item };
            await OnDown.InvokeAsync(args);
        }

        /// <summary>
        /// ItemType defaults to null, which marks entries that do not add a child.
        /// </summary>
        private record MenuItem(string Icon, string Text, Type? ItemType = null);
    }
}
