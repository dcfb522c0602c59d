using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.RichTextEditor;

namespace Landarel.UI
{
    internal static class DefaultSettings
    {
        /// <summary>
        /// The default document builder to use
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that contains the current document builder
        /// </returns>
        public static string DocumentBuilder()
        {
            return "pdf";
        }


        /// <summary>
        /// collection of the toolbars that are displayed for all  <see cref="SfRichTextEditor" /> controls
        /// </summary>
        public static List<ToolbarItemModel> RichTextEditorTools { get; } =
        [
            new() { Command = ToolbarCommand.Bold },
            new() { Command = ToolbarCommand.Italic },
            new() { Command = ToolbarCommand.Underline },
            new() { Command = ToolbarCommand.StrikeThrough },
            new() { Command = ToolbarCommand.SuperScript },
            new() { Command = ToolbarCommand.SubScript },
            new() { Command = ToolbarCommand.Separator },
            new() { Command = ToolbarCommand.FontColor },
            new() { Command = ToolbarCommand.BackgroundColor },
            new() { Command = ToolbarCommand.FontName },
            new() { Command = ToolbarCommand.FontSize },
            new() { Command = ToolbarCommand.ClearFormat },
            new() { Command = ToolbarCommand.Indent },
            new() { Command = ToolbarCommand.Outdent },
            new() { Command = ToolbarCommand.Separator },
            new() { Command = ToolbarCommand.Formats },
            new() { Command = ToolbarCommand.Separator },
            new() { Command = ToolbarCommand.NumberFormatList },
            new() { Command = ToolbarCommand.Alignments },
            new() { Command = ToolbarCommand.BulletFormatList },
            new() { Command = ToolbarCommand.Separator },
            new() { Command = ToolbarCommand.LowerCase },
            new() { Command = ToolbarCommand.UpperCase },
            new() { Command = ToolbarCommand.Undo },
            new() { Command = ToolbarCommand.Redo }
        ];
    }

    //Custom Components
    /// <summary>
    /// Represents the multi column Checkbox that allows user to select multiple checkbox
    /// </summary>
    public class MultiColumnCheckboxSelect : ComponentBase
    {
        /// <summary>
        /// Gets or sets the Column count to specify
        /// </summary>
        [Parameter]
        public int ColumnCount { get; set; } = 1;

        /// <summary>
        /// Gets or sets the keys of the checked options
        /// </summary>
        [Parameter]
        public ICollection<int> Value { get; set; }

        /// <summary>
        /// Used to notify that, selected value is changed.
        /// </summary>
        [Parameter]
        public EventCallback<ICollection<int>> ValueChanged { get; set; }

        /// <summary>
        /// The expression that identifies the integer value of the selected options in the select list.
        /// </summary>
        [Parameter]
        public Expression<Func<ICollection<int>>> ValueExpression { get; set; }

        /// <summary>
        /// Gets or sets the dictionary of integer key and value pair which are to be listed on multiple columns as checkbox
        /// </summary>
        [Parameter]
        public IDictionary<int, string> Options { get; set; }

        /// <summary>
        /// Display component as disabled
        /// </summary>
        [Parameter]
        public bool disabled { get; set; }

        /// <summary>
        /// Unique per component instance, so the id and label "for" pairs do not collide when
        /// several of these controls share a page.
        /// </summary>
        private string _idBase = "option_" + Guid.NewGuid().ToString("N");

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders nothing at all, not even the wrapper div, when there are no options.
            if (Options is null || !Options.Any())
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex");
            // Rows per column, rounded up so every option gets a slot. For example, 7 options in 3
            // columns gives 3, placing 3, 3 and 1. With 2 options in 3 columns it gives 1, and the
            // third column renders as an empty div.
            int itemsPerColumn = (int)Math.Ceiling((double)Options.Count / ColumnCount);
            for (int column = 0; column < ColumnCount; column++)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "p-2 flex-grow-1");
                int first = column * itemsPerColumn;
                int end = Math.Min(Options.Count, first + itemsPerColumn);
                // Fills columns top to bottom in the dictionary's enumeration order; that order
                // decides which column each option lands in.
                for (int index = first; index < end; index++)
                {
                    KeyValuePair<int, string> option = Options.ElementAt(index);
                    string id = $"{_idBase}_{option.Key}";
                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "form-check");
                    builder.OpenElement(6, "input");
                    builder.AddAttribute(7, "class", "form-check-input");
                    builder.AddAttribute(8, "type", "checkbox");
                    builder.AddAttribute(9, "checked", IsChecked(option.Key));
                    builder.AddAttribute(10, "id", id);
                    // The lambda captures the option declared inside this loop pass, so each
                    // handler reports its own key.
                    builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, args => OnCheck(option.Key, args)));
                    builder.CloseElement();
                    builder.AddMarkupContent(12, "\r\n                        ");
                    builder.OpenElement(13, "label");
                    builder.AddAttribute(14, "class", "form-check-label");
                    builder.AddAttribute(15, "for", id);
                    builder.AddContent(16, option.Value);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <inheritdoc/>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Clamped to at least 1 before each render, so the division and column loop in
            // BuildRenderTree always have a column to work with.
            ColumnCount = Math.Max(1, ColumnCount);
        }

        private bool IsChecked(int key)
        {
            // A null Value renders every box unchecked.
            return this.Value?.Contains(key) ?? false;
        }

        private async void OnCheck(int key, ChangeEventArgs args)
        {
            // Value is changed in place, so the bound collection must accept Add and Remove, and
            // the same instance is passed to ValueChanged. With a null Value, clicks change
            // nothing and raise no callback.
            if (this.Value is not null)
            {
                // A value that fails to parse leaves isChecked false and is handled as an uncheck.
                bool.TryParse(args.Value?.ToString(), out bool isChecked);
                // Raises ValueChanged only when membership actually changes, which also keeps
                // duplicate keys out.
                if (isChecked && !this.Value.Contains(key))
                {
                    this.Value.Add(key);
                    await ValueChanged.InvokeAsync(this.Value);
                }
                else if (!isChecked && this.Value.Contains(key))
                {
                    this.Value.Remove(key);
                    await ValueChanged.InvokeAsync(this.Value);
                }
            }
        }
    }
}
