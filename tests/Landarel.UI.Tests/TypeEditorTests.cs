/*
 * Tests the data-type editor: the settings of each type, the list entries, the delete callback,
 * and a disabled editor that ignores every action.
 */
using Bunit;
using Landarel.Dto.Documents.Model.Types;
using Landarel.UI.Documents.DataModelEditors.TypeEditors;

namespace Landarel.UI.Tests;

public class TypeEditorTests : BunitContext
{
    /// <summary>
    /// ShowDefaultValue makes the default value input appear, and OnDelete falls back to a no-op.
    /// </summary>
    private IRenderedComponent<DataTypeEditor> RenderEditor(DataTypeDto dataType, Action? onDelete = null) =>
        Render<DataTypeEditor>(p => p.Add(f => f.DataType, dataType).Add(f => f.ShowDefaultValue, true).Add(f => f.OnDelete, onDelete ?? (() => { })));

    [Fact]
    public void DataTypeSettingsAreEdited()
    {
        var text = new TextTypeDto();
        var cut = RenderEditor(text);
        cut.Find("input[type=number]").Change("40");
        // The first checkbox sets SingleLine and the second sets Koptekst; the text input is the
        // default value.
        cut.FindAll("input[type=checkbox]")[0].Change(true);
        cut.FindAll("input[type=checkbox]")[1].Change(true);
        cut.Find("input[type=text]").Change("Naam");
        Assert.Equal((40, true, true, "Naam"), (text.MaxLen, text.SingleLine, text.Koptekst, text.DefaultValue));

        var date = new DateTimeTypeDto();
        cut = RenderEditor(date);
        // The second checkbox is AllowTime, so AllowDate stays false.
        cut.FindAll("input[type=checkbox]")[1].Change(true);
        Assert.Equal((false, true), (date.AllowDate, date.AllowTime));

        var list = new ListTypeDto { Data = { [1] = "Goed" } };
        cut = RenderEditor(list);
        // The plus adds an entry keyed 2 and named "Slecht", and the first cross removes key 1.
        cut.Find(".bi-plus-circle").Click();
        cut.FindAll("input[type=text]")[1].Change("Slecht");
        cut.FindAll(".bi-x-circle")[0].Click();
        Assert.Equal(new Dictionary<int, string> { [2] = "Slecht" }, list.Data);

        var calculated = new CalculatedTypeDto();
        cut = RenderEditor(calculated);
        cut.Find("input[type=text]").Change("{Aantal} * {Prijs}");
        Assert.Equal("{Aantal} * {Prijs}", calculated.Calculation);

        var deleted = false;
        cut = RenderEditor(new EmployeeListTypeDto(), () => deleted = true);
        cut.Find(".bi-trash").Click();
        Assert.True(deleted);

        var number = new IntTypeDto();
        // The numeric editor on its own sets the default value and shows no delete icon.
        var numeric = Render<NumericDataTypeEditor>(p => p.Add(f => f.DataType, number));
        numeric.Find("input[type=number]").Change("7");
        Assert.Equal(7, number.DefaultValue);
        Assert.Empty(numeric.FindAll(".bi-trash"));
    }

    [Fact]
    public void DisabledEditorChangesNothing()
    {
        var list = new ListTypeDto { Data = { [1] = "Goed" } };
        var deleted = false;
        // When disabled, every input is expected to be disabled, and clicking the icons must
        // change neither the list nor call OnDelete.
        var cut = Render<DataTypeEditor>(p => p.Add(f => f.DataType, list).Add(f => f.disabled, true).Add(f => f.OnDelete, () => deleted = true));

        Assert.All(cut.FindAll("input"), f => Assert.True(f.HasAttribute("disabled")));
        cut.Find(".bi-plus-circle").Click();
        cut.Find(".bi-x-circle").Click();
        cut.Find(".bi-trash").Click();
        Assert.Equal(new Dictionary<int, string> { [1] = "Goed" }, list.Data);
        Assert.False(deleted);
    }
}
