// Stand-in for the settings and event arguments of Syncfusion's SfCheckBox.
namespace Syncfusion.Blazor.Buttons;

public enum LabelPosition
{
    After,
}

public class ChangeEventArgs<TChecked>
{
}
