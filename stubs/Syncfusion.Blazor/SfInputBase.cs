// Stand-in for the common part of Syncfusion's input components (text box, text area, numeric text
// box, pickers, rich text editor): an HTML input bound through Value, ValueChanged and
// ValueExpression.
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Inputs;

namespace Syncfusion.Blazor;

public abstract class SfInputBase<TValue> : ComponentBase
{
    [Parameter] public TValue? Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>>? ValueExpression { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public FloatLabelType FloatLabelType { get; set; }
    [Parameter] public string? Width { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;

    /// <summary>
    /// The input's type attribute; null renders a textarea.
    /// </summary>
    protected virtual string? InputType => "text";

    /// <summary>
    /// The format in which the input shows and reads the value.
    /// </summary>
    protected virtual string? Format => null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, InputType == null ? "textarea" : "input");
        builder.AddAttribute(1, "type", InputType);
        builder.AddAttribute(2, "class", "e-input form-control");
        builder.AddAttribute(3, "placeholder", Placeholder);
        builder.AddAttribute(4, "style", Width == null ? null : $"width: {Width}");
        builder.AddAttribute(5, "value", Value is IFormattable formattable ? formattable.ToString(Format, CultureInfo.InvariantCulture) : Value?.ToString());
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.AddAttribute(7, "disabled", !Enabled);
        builder.CloseElement();
    }

    /// <summary>
    /// Raises ValueChanged with the parsed value (empty is null), then the change events of the
    /// component.
    /// </summary>
    private async Task OnChange(ChangeEventArgs args)
    {
        BindConverter.TryConvertTo(args.Value, CultureInfo.InvariantCulture, out TValue? value);
        Value = value;
        await ValueChanged.InvokeAsync(value!);
        await OnChanged(args);
    }

    protected virtual Task OnChanged(ChangeEventArgs args) => Task.CompletedTask;
}
