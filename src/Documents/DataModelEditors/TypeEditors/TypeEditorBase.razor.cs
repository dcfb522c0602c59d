using System;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    /// <summary>
    /// The parameters and inputs shared by the editors of a data type's settings. Each editor
    /// writes the settings straight into DataType. Nothing renders while DataType is null.
    /// </summary>
    public abstract class TypeEditorBase<TType> : ComponentBase
        where TType : DataTypeDto
    {
        [Parameter]
        public TType? DataType { get; set; }

        [Parameter]
        public EventCallback<TType> DataTypeChanged { get; set; }

        [Parameter]
        public Expression<Func<TType>>? DataTypeExpression { get; set; }

        [Parameter]
        public bool disabled { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DataType != null)
            {
                BuildSettings(builder, DataType);
            }
        }

        protected abstract void BuildSettings(RenderTreeBuilder builder, TType dataType);

        /// <summary>
        /// Renders a labelled input bound through setter; a checkbox binds its checked state, any
        /// other type its value. The region gives each call its own sequence numbers.
        /// </summary>
        protected void BuildInput<T>(RenderTreeBuilder builder, int sequence, string label, string type, T value, Action<T> setter)
        {
            var attribute = type == "checkbox" ? "checked" : "value";
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "d-flex align-items-center gap-1 text-nowrap");
            builder.AddContent(2, label);
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "type", type);
            builder.AddAttribute(5, "class", type == "checkbox" ? "form-check-input" : "form-control");
            builder.AddAttribute(6, "disabled", disabled);
            builder.AddAttribute(7, attribute, BindConverter.FormatValue(value, CultureInfo.InvariantCulture));
            builder.AddAttribute(8, "onchange", EventCallback.Factory.CreateBinder(this, setter, value, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName(attribute);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }

    /// <summary>
    /// An editor of a field's or column's data type, which ends with a delete icon that raises
    /// OnDelete, when OnDelete is given.
    /// </summary>
    public abstract class RemovableTypeEditorBase<TType> : TypeEditorBase<TType>
        where TType : DataTypeDto
    {
        [Parameter]
        public bool ShowDefaultValue { get; set; }

        [Parameter]
        public EventCallback OnDelete { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DataType == null)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center gap-2");
            builder.OpenRegion(2);
            base.BuildRenderTree(builder);
            builder.CloseRegion();
            if (OnDelete.HasDelegate)
            {
                builder.OpenElement(3, "i");
                builder.AddAttribute(4, "class", "bi bi-trash rb-clickable");
                builder.AddAttribute(5, "title", "Verwijderen");
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Delete));
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        private async Task Delete()
        {
            if (!disabled)
            {
                await OnDelete.InvokeAsync();
            }
        }
    }
}
