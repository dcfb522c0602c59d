// Stand-in for the settings and event arguments of Syncfusion's SfCheckBox.
namespace Syncfusion.Blazor.Buttons;

public enum LabelPosition
{
    After,
    Before,
}

public class ChangeEventArgs<TChecked>
{
    public TChecked? Checked { get; set; }
}
