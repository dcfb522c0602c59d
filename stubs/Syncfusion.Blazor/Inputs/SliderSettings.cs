// Stand-in for the settings and events of Syncfusion's SfSlider.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Inputs;

public enum SliderType
{
    Range,
}

public enum TooltipShowOn
{
    Auto,
}

public enum TooltipPlacement
{
    Before,
}

public enum Placement
{
    Both,
}

/// <summary>
/// The part of SfSlider that its settings components reach without knowing its value type.
/// </summary>
public abstract class SfSliderBase : ComponentBase
{
    internal SliderLimits? Limits { get; set; }

    internal void Refresh() => InvokeAsync(StateHasChanged);
}

public class SliderChangeEventArgs<TValue>
{
}

public class SliderEvents<TValue> : ComponentBase
{
    [CascadingParameter] public SfSlider<TValue>? Slider { get; set; }
    [Parameter] public EventCallback<SliderChangeEventArgs<TValue>> ValueChange { get; set; }

    protected override void OnParametersSet()
    {
        if (Slider != null)
        {
            Slider.Events = this;
        }
    }
}

/// <summary>
/// A fixed handle cannot be moved: its input is disabled.
/// </summary>
public class SliderLimits : ComponentBase
{
    [CascadingParameter] public SfSliderBase? Slider { get; set; }
    [Parameter] public bool StartHandleFixed { get; set; }
    [Parameter] public bool EndHandleFixed { get; set; }

    protected override void OnParametersSet()
    {
        if (Slider != null)
        {
            Slider.Limits = this;
            Slider.Refresh();
        }
    }
}

/// <summary>
/// Accepted and not shown.
/// </summary>
public class SliderTooltip : ComponentBase
{
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public TooltipShowOn ShowOn { get; set; }
    [Parameter] public TooltipPlacement Placement { get; set; }
}

/// <summary>
/// Accepted and not shown.
/// </summary>
public class SliderTicks : ComponentBase
{
    [Parameter] public Placement Placement { get; set; }
    [Parameter] public bool ShowSmallTicks { get; set; }
    [Parameter] public double LargeStep { get; set; }
}
