// Stand-in for Syncfusion's SfTextBox, SfTextArea and SfNumericTextBox, with the settings types they
// take.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Inputs;

public enum FloatLabelType
{
    Never,
    Always,
}

/// <summary>
/// The argument of SfTextBox.ValueChange.
/// </summary>
public class ChangedEventArgs
{
}

public class SfTextBox : SfInputBase<string>
{
    [Parameter] public EventCallback<ChangeEventArgs> OnChange { get; set; }
    [Parameter] public EventCallback<ChangedEventArgs> ValueChange { get; set; }

    protected override async Task OnChanged(ChangeEventArgs args)
    {
        await OnChange.InvokeAsync(args);
        await ValueChange.InvokeAsync(new ChangedEventArgs());
    }
}

/// <summary>
/// A text box that renders a textarea.
/// </summary>
public class SfTextArea : SfTextBox
{
    protected override string? InputType => null;
}

public class SfNumericTextBox<TValue> : SfInputBase<TValue>
{
    protected override string? InputType => "number";
}
