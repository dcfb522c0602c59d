/*
 * Renders an editor for a numeric data type by checking the runtime type of DataType. When it is
 * an IntTypeDto, it nests an IntDataTypeEditor that receives the disabled flag and that same
 * instance. Any other numeric type renders nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;
using System;
using System.Linq.Expressions;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    public class NumericDataTypeEditor : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (DataType is IntTypeDto intType)
            {
                // The sequence numbers 0–4 are fixed literals, so the renderer can match this
                // subtree across renders.
                builder.OpenComponent<IntDataTypeEditor>(0);
                builder.AddComponentParameter(1, "disabled", disabled);
                builder.AddComponentParameter(2, "DataType", intType);
                builder.AddComponentParameter(3, "DataTypeChanged", EventCallback.Factory.Create<IntTypeDto>(this, value => intType = value));
                builder.AddComponentParameter(4, "DataTypeExpression", (Expression<Func<IntTypeDto>>)(() => intType));
                builder.CloseComponent();
            }
        }

        [Parameter]
        public NumericTypeDto DataType { get; set; }
        [Parameter]
        public EventCallback<NumericTypeDto> DataTypeChanged { get; set; }
        [Parameter]
        public Expression<Func<NumericTypeDto>> DataTypeExpression { get; set; }
        /// <summary>
        /// Passed through unchanged to the nested editor.
        /// </summary>
        [Parameter]
        public bool disabled { get; set; }
    }
}
