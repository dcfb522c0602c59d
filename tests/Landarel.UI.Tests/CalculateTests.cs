/*
 * Checks how a calculated cell works out a formula that names other columns of its table model in
 * braces, such as "{Aantal} * {Prijs}". Each test builds a three-column model and a matching row,
 * calls Calculate on the third cell and compares the result, which the first test shows is also
 * stored in that cell's IntValue.
 */
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.UI.Documents.DataSetEditors;

namespace Landarel.UI.Tests;

public class CalculateTests
{
    /// <summary>
    /// The calculated column refers to the others by Name; typeOfB swaps the type of Prijs to try a
    /// non-integer operand.
    /// </summary>
    private static TableModelDto Model(string calculation, DataTypeDto? typeOfB = null) => new()
    {
        Columns =
        [
            new() { Id = 1, Name = "Aantal", DataType = new IntTypeDto() },
            new() { Id = 2, Name = "Prijs", DataType = typeOfB ?? new IntTypeDto() },
            new() { Id = 3, Name = "Totaal", DataType = new CalculatedTypeDto { Calculation = calculation } },
        ],
    };

    private static TableRowDto Row(int? aantal, int? prijs) => new()
    {
        Columns = [new() { ModelId = 1, IntValue = aantal }, new() { ModelId = 2, IntValue = prijs }, new() { ModelId = 3 }],
    };

    [Fact]
    public void CalculatedColumnIsWorkedOutFromTwoColumnsOfTheRow()
    {
        var row = Row(4, 25);

        Assert.Equal(100, row.Columns[2].Calculate(Model("{Aantal} * {Prijs}"), row));
        Assert.Equal(100, row.Columns[2].IntValue);
    }

    [Theory]
    [InlineData("{Aantal} + {Prijs}", 9)]
    [InlineData("{ aantal }-{PRIJS}", 5)]
    [InlineData("{Aantal} / {Prijs}", 3)]
    public void EachOperatorIsApplied(string calculation, int expected)
    {
        // With 7 and 2: 7 + 2 = 9, 7 - 2 = 5, and 7 / 2 = 3 because the division truncates.
        var row = Row(7, 2);
        Assert.Equal(expected, row.Columns[2].Calculate(Model(calculation), row));
    }

    [Fact]
    public void InvalidCalculationsGiveNothing()
    {
        var row = Row(7, 0);
        Assert.Null(row.Columns[2].Calculate(Model("{Aantal} / {Prijs}"), row));
        Assert.Null(row.Columns[2].Calculate(Model("{Aantal} * {Onbekend}"), row));
        Assert.Null(row.Columns[2].Calculate(Model("{Aantal} * {Prijs}", new TextTypeDto()), row));
        Assert.Null(row.Columns[2].Calculate(Model("{Aantal} % {Prijs}"), row));
        Assert.Null(row.Columns[2].IntValue);
    }

    [Fact]
    public void RowWithoutTheCellCountsAsZero()
    {
        var row = Row(7, 2);
        // Removing the Prijs cell moves the Totaal cell to index 1; the missing operand counts as
        // zero, so 7 + 0 = 7.
        row.Columns.RemoveAt(1);
        Assert.Equal(7, row.Columns[1].Calculate(Model("{Aantal} + {Prijs}"), row));
    }
}
