// Stand-in for Syncfusion's SfDatePicker, SfDateTimePicker and SfTimePicker: a date, datetime-local
// or time input.
namespace Syncfusion.Blazor.Calendars;

public class SfDatePicker<TValue> : SfInputBase<TValue>
{
    protected override string? InputType => "date";
    protected override string? Format => "yyyy-MM-dd";
}

public class SfDateTimePicker<TValue> : SfInputBase<TValue>
{
    protected override string? InputType => "datetime-local";
    protected override string? Format => "yyyy-MM-ddTHH:mm";
}

public class SfTimePicker<TValue> : SfInputBase<TValue>
{
    protected override string? InputType => "time";
    protected override string? Format => "HH:mm";
}
