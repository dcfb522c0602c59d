/*
 * Chooses and renders the editor component that matches the runtime subtype of a data type value.
 * BuildRenderTree tests DataType against six subtypes in turn and gives the first match to
 * RenderEditor, which opens that child component and passes it six parameters: the disabled flag,
 * ShowDefaultValue, OnDelete, the typed value, a change callback and a binding expression.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Landarel.Dto.Documents.Model.Types;

namespace Landarel.UI.Documents.DataModelEditors.TypeEditors
{
    public class DataTypeEditor : ComponentBase
    {
        [Parameter]
        public DataTypeDto DataType { get; set; }

        [Parameter]
        public EventCallback<DataTypeDto> DataTypeChanged { get; set; }

        [Parameter]
        public Expression<Func<DataTypeDto>>? DataTypeExpression { get; set; }

        [Parameter]
        public EventCallback OnDelete { get; set; }

        /// <summary>
        /// Passed to child editors under the same lowercase name, so each child needs a parameter
        /// spelled exactly "disabled".
        /// </summary>
        [Parameter]
        public bool disabled { get; set; }

        [Parameter]
        public bool ShowDefaultValue { get; set; }

        /// <summary>
        /// Sequence bases step by 7 because RenderEditor uses sequence through sequence + 6, and
        /// overlapping ranges would confuse Blazor's diffing between branches. Text, date/time,
        /// list, employee list, calculated and whole-number types get their editor; any other
        /// value, including null, renders nothing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The first matching pattern wins, so if one subtype derived from another, the order
            // of these checks would decide which editor appears.
            if (DataType is TextTypeDto text)
            {
                RenderEditor<TextDataTypeEditor, TextTypeDto>(builder, 0, text);
            }
            else if (DataType is DateTimeTypeDto date)
            {
                RenderEditor<DateTimeDataTypeEditor, DateTimeTypeDto>(builder, 7, date);
            }
            else if (DataType is ListTypeDto select)
            {
                RenderEditor<ListDataTypeEditor, ListTypeDto>(builder, 14, select);
            }
            else if (DataType is EmployeeListTypeDto employeeList)
            {
                RenderEditor<EmployeeListDataTypeEditor, EmployeeListTypeDto>(builder, 21, employeeList);
            }
            else if (DataType is CalculatedTypeDto calculated)
            {
                RenderEditor<CalculatedTypeEditor, CalculatedTypeDto>(builder, 28, calculated);
            }
            else if (DataType is IntTypeDto number)
            {
                RenderEditor<IntDataTypeEditor, IntTypeDto>(builder, 35, number);
            }
        }

        /// <summary>
        /// Parameters are set by string name, so TEditor must declare a parameter for each of the
        /// six names; Blazor throws at render time if a name has no matching property.
        /// </summary>
        private void RenderEditor<TEditor, TType>(RenderTreeBuilder builder, int sequence, TType dataType)
            where TEditor : IComponent
            where TType : DataTypeDto
        {
            builder.OpenComponent<TEditor>(sequence);
            builder.AddComponentParameter(sequence + 1, "disabled", disabled);
            builder.AddComponentParameter(sequence + 2, "ShowDefaultValue", ShowDefaultValue);
            builder.AddComponentParameter(sequence + 3, "OnDelete", EventCallback.Factory.Create(this, OnDelete));
            builder.AddComponentParameter(sequence + 4, "DataType", dataType);
            // The lambda assigns only the captured local dataType, so this component's own
            // DataType property and its DataTypeChanged callback are not touched here.
            builder.AddComponentParameter(sequence + 5, "DataTypeChanged", EventCallback.Factory.Create<TType>(this, (TType value) => dataType = value));
            // Reads the same captured variable that the callback above writes to, so after a
            // change the expression returns the new value.
            builder.AddComponentParameter(sequence + 6, "DataTypeExpression", (Expression<Func<TType>>)(() => dataType));
            builder.CloseComponent();
        }
    }
}
