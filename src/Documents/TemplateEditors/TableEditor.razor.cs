/*
 * Renders an editor for one TableDto: a side menu, a name input, one TableColumnEditor per column,
 * and a gear icon that opens a Bootstrap offcanvas panel holding the Bron input. Adding, removing
 * and moving columns change Table.Columns in place and then pass the same Table object to
 * TableChanged. Up, down and remove for the table itself go straight to the parent's callbacks.
 * The name and Bron inputs write directly into the shared Table object. Nothing is rendered while
 * Table is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Templates;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.TemplateEditors
{
    public class TableEditor : ComponentBase
    {
        [Parameter] public TableDto? Table { get; set; }

        [Parameter] public EventCallback<TableDto?> TableChanged { get; set; }

        [Parameter] public Expression<Func<TableDto?>>? TableExpression { get; set; }

        [Parameter] public bool disabled { get; set; } = false;

        [Parameter] public EventCallback<EditEventArgs> OnRemove { get; set; }

        [Parameter] public EventCallback<EditEventArgs> OnUp { get; set; }

        [Parameter] public EventCallback<EditEventArgs> OnDown { get; set; }

        /// <summary>
        /// A GUID in "N" format gives 32 hex digits with no hyphens, so each instance gets its own
        /// id. This lets several tables on one page open their own offcanvas panel.
        /// </summary>
        string _canvasId = "canvas_" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Wired to the menu's OnAdd. Requests whose SubjectType is not TableColumnDto are ignored
        /// and leave IsSucceeded unchanged. IsSucceeded is set before the first await, so the
        /// caller already sees it when the callback returns.
        /// </summary>
        async void OnAddColumn(EditEventArgs args)
        {
            if (Table is null || disabled || args.SubjectType != typeof(TableColumnDto))
                return;

            Table.Columns.Add(new TableColumnDto());
            args.IsSucceeded = true;
            await TableChanged.InvokeAsync(Table);
        }

        /// <summary>
        /// Only a column already present in this table's list is removed. A null or foreign subject
        /// returns early without setting IsSucceeded.
        /// </summary>
        async void OnRemoveColumn(EditEventArgs args)
        {
            var column = args.Subject as TableColumnDto;
            if (Table is null || disabled || column is null || !Table.Columns.Contains(column))
                return;

            Table.Columns.Remove(column);
            args.IsSucceeded = true;
            await TableChanged.InvokeAsync(Table);
        }

        /// <summary>
        /// Moves a column one place within Table.Columns, step -1 toward the front and 1 toward the
        /// end. The first column does not move up and the last does not move down.
        /// </summary>
        async Task MoveColumn(EditEventArgs args, int step)
        {
            var column = args.Subject as TableColumnDto;
            // A null Table or a non-column subject yields -1, which the guard below rejects.
            int index = Table is null || column is null ? -1 : Table.Columns.IndexOf(column);
            // With columns [A, B, C], moving C (index 2) with step 1 gives 3, which is not below
            // Count 3, so nothing moves. Moving A with step 1 removes index 0 to give [B, C], then
            // inserts at 1 to give [B, A, C].
            if (Table is null || disabled || index < 0 || index + step < 0 || index + step >= Table.Columns.Count)
                return;

            Table.Columns.RemoveAt(index);
            // The null-forgiving operator is sound here because index >= 0 can only happen when
            // column was non-null.
            Table.Columns.Insert(index + step, column!);
            await TableChanged.InvokeAsync(Table);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A null Table renders nothing, including the offcanvas panel.
            if (Table is not null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "d-flex p-2 border");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "p-2 flex-shrink-1");
                builder.OpenComponent<PageContentMenu>(4);
                // The menu receives the table as a ContentItemDto.
                builder.AddComponentParameter(5, "ContentItem", (ContentItemDto)Table);
                // OnUp, OnDown and OnRemove pass the parent's callbacks through. OnAdd is routed
                // to OnAddColumn, so adding columns is handled in this component.
                builder.AddComponentParameter(6, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, OnUp));
                builder.AddComponentParameter(7, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, OnDown));
                builder.AddComponentParameter(8, "OnAdd", EventCallback.Factory.Create<EditEventArgs>(this, OnAddColumn));
                builder.AddComponentParameter(9, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemove));
                builder.AddComponentParameter(10, "disabled", disabled);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(11, "\r\n        ");
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "p-2 w-100");
                builder.OpenComponent<InputText>(14);
                builder.AddComponentParameter(15, "class", "form-control");
                builder.AddComponentParameter(16, "placeholder", "Naam...");
                builder.AddComponentParameter(17, "disabled", disabled);
                builder.AddComponentParameter(18, "Value", Table.Name);
                builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Table.Name = value));
                builder.AddComponentParameter(20, "ValueExpression", (Expression<Func<string?>>)(() => Table.Name));
                builder.CloseComponent();
                // Each iteration reuses sequence numbers 21 to 26 and 62 to 63 for one
                // TableColumnEditor.
                for (int i = 0; i < Table.Columns.Count; i++)
                {
                    // The lambdas below must capture this copy. Capturing i would leave every one
                    // of them seeing its final value, Table.Columns.Count, which is out of range.
                    int index = i;
                    builder.OpenComponent<TableColumnEditor>(21);
                    builder.AddComponentParameter(22, "OnRemove", EventCallback.Factory.Create<EditEventArgs>(this, OnRemoveColumn));
                    // Moving up uses step -1 and moving down uses step 1, following MoveColumn's
                    // convention.
                    builder.AddComponentParameter(62, "OnUp", EventCallback.Factory.Create<EditEventArgs>(this, args => MoveColumn(args, -1)));
                    builder.AddComponentParameter(63, "OnDown", EventCallback.Factory.Create<EditEventArgs>(this, args => MoveColumn(args, 1)));
                    builder.AddComponentParameter(23, "disabled", disabled);
                    builder.AddComponentParameter(24, "Column", Table.Columns[i]);
                    // A changed column replaces the element at its captured position in
                    // Table.Columns.
                    builder.AddComponentParameter(25, "ColumnChanged", EventCallback.Factory.Create<TableColumnDto>(this, value => Table.Columns[index] = value));
                    builder.AddComponentParameter(26, "ColumnExpression", (Expression<Func<TableColumnDto?>>)(() => Table.Columns[index]));
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.AddMarkupContent(27, "\r\n        ");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "ps-2 flex-shrink-1 text-nowrap");
                builder.OpenElement(30, "i");
                builder.AddAttribute(31, "class", "bi bi-gear rb-clickable");
                builder.AddAttribute(32, "data-bs-toggle", "offcanvas");
                // Bootstrap's offcanvas toggle finds the panel by this id selector. It pairs with
                // the id set on the panel below.
                builder.AddAttribute(33, "data-bs-target", "#" + _canvasId);
                builder.AddAttribute(34, "aria-controls", _canvasId);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                // The panel is a sibling that follows the bordered flex row, which closes just
                // above.
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "offcanvas offcanvas-start");
                builder.AddAttribute(37, "tabindex", "-1");
                builder.AddAttribute(38, "id", _canvasId);
                builder.AddAttribute(39, "aria-labelledby", "label_" + _canvasId);
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "offcanvas-header");
                builder.OpenElement(42, "h5");
                builder.AddAttribute(43, "class", "offcanvas-title");
                builder.AddAttribute(44, "id", "label_" + _canvasId);
                builder.AddContent(45, "Tabel instellingen");
                builder.CloseElement();
                // The header's close button uses data-bs-dismiss, so Bootstrap closes the panel
                // without any C# handler.
                builder.AddMarkupContent(46, "\r\n            <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"offcanvas\" aria-label=\"Close\"></button>");
                builder.CloseElement();
                builder.AddMarkupContent(47, "\r\n        ");
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "offcanvas-body");
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "row mb-3");
                builder.OpenElement(52, "label");
                builder.AddAttribute(53, "class", "form-label");
                builder.AddMarkupContent(54, "\r\n                    Bron:\r\n                    ");
                builder.OpenComponent<InputText>(55);
                builder.AddComponentParameter(56, "class", "form-control");
                // Bron is edited here and written straight into the shared Table object.
                builder.AddComponentParameter(57, "Value", Table.Bron);
                builder.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Table.Bron = value));
                builder.AddComponentParameter(59, "ValueExpression", (Expression<Func<string?>>)(() => Table.Bron));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(60, "\r\n            ");
                // Like the header button, this button only dismisses the panel through Bootstrap.
                // The value has already been written by the input's ValueChanged.
                builder.AddMarkupContent(61, "<div class=\"mb-3\"><button type=\"button\" class=\"btn btn-primary\" data-bs-dismiss=\"offcanvas\">Sluiten</button></div>");
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }
}
