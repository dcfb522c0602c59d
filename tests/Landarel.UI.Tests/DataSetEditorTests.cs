/*
 * Tests the data-set editor and its parts with bUnit. It covers a table set edited in a grid
 * through a dialog, a container set edited one field at a time, single table cells edited by
 * column type, and the download buttons. Each test builds a model and a matching set in memory,
 * renders the component, acts on the markup, and then checks both the markup and the objects
 * passed in. Those objects are expected to change in place. Employees and templates are put into
 * the services registered by LandarelContext before rendering, because the components load them
 * from there.
 */
using Bunit;
using Landarel.Dto;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.Dto.Documents.Templates;
using Landarel.UI.Documents.DataSetEditors;
using Microsoft.AspNetCore.Components.Forms;

namespace Landarel.UI.Tests;

public class DataSetEditorTests : LandarelContext
{
    /// <summary>
    /// Returns the trimmed text of each td in the row, in order, so a whole row can be checked
    /// against one expected array.
    /// </summary>
    private static string[] Cells(AngleSharp.Dom.IElement row) => row.QuerySelectorAll("td").Select(f => f.TextContent.Trim()).ToArray();

    [Fact]
    public void TableSetIsEditedInTheGrid()
    {
        // Column 14 stores employee Id 2, so the grid is expected to show "Bram" for it.
        Organisatie.Medewerkers.AddRange([new MedewerkerDto { Id = 1, Naam = "Anna" }, new MedewerkerDto { Id = 2, Naam = "Bram" }]);
        // A new model and set, not yet saved, have Id 0.
        var model = new TableModelDto
        {
            Columns =
            [
                new() { Id = 11, Name = "Omschrijving", DataType = new TextTypeDto { SingleLine = true } },
                new() { Id = 12, Name = "Datum", DataType = new DateTimeTypeDto { AllowDate = true } },
                new() { Id = 13, Name = "Staat", DataType = new ListTypeDto { Data = { [1] = "Goed", [2] = "Slecht" } } },
                new() { Id = 14, Name = "Beheerder", DataType = new EmployeeListTypeDto() },
                new() { Id = 15, Name = "Aantal", DataType = new IntTypeDto() },
                new() { Id = 16, Name = "Prijs", DataType = new IntTypeDto() },
                new() { Id = 17, Name = "Totaal", DataType = new CalculatedTypeDto { Calculation = "{Aantal} * {Prijs}" } },
            ],
        };
        // The one row has no value for column 12, so its date cell stays blank. Column 17 has no
        // value of its own because its calculation gives 2 * 150 = 300.
        var set = new TableSetDto
        {
            Rows = [new() { Columns = [new() { ModelId = 11, StringValue = "Bureau" }, new() { ModelId = 13, IntValue = 1 }, new() { ModelId = 14, IntValue = 2 }, new() { ModelId = 15, IntValue = 2 }, new() { ModelId = 16, IntValue = 150 }, new() { ModelId = 17 }] }],
        };
        // Receives what DataSetChanged hands back, so the test can check it is the same set
        // instance.
        DataSetDto? changed = null;
        var cut = Render<DataSetEditor>(p => p.Add(f => f.DataSet, set).Add(f => f.DataModel, model).Add(f => f.DataSetChanged, value => changed = value));

        // Retried until the grid has rendered the row. The first cell is empty and the rest follow
        // the column order: the list value as key and text, the employee by name, and the computed
        // total.
        cut.WaitForAssertion(() => Assert.Equal(["", "Bureau", "", "1 - Goed", "Bram", "2", "150", "300"], Cells(cut.Find("tr.e-row"))));
        // The first toolbar button adds a row; the test then opens the new second row for editing
        // with a double click.
        cut.Find(".e-toolbar button").Click();
        cut.FindAll("tr.e-row")[1].DoubleClick();
        cut.Find(".e-dialog input[type=text]").Change("Stoel");
        cut.Find(".e-dialog input[type=date]").Change("2024-03-01");
        // The first select in the dialog is the Staat list, where key 2 is "Slecht".
        cut.FindAll(".e-dialog select")[0].Change("2");
        // The second select is the employee column, where Id 1 is "Anna".
        cut.FindAll(".e-dialog select")[1].Change("1");
        // The two number inputs are Aantal and Prijs, in column order.
        cut.FindAll(".e-dialog input[type=number]")[0].Change("3");
        cut.FindAll(".e-dialog input[type=number]")[1].Change("5");
        // The first footer button saves, and the dialog is expected to close.
        cut.Find(".e-footer-content button").Click();

        Assert.Same(set, changed);
        Assert.Empty(cut.FindAll(".e-dialog"));
        // The date input "2024-03-01" is shown as "01-03-2024", and the total is recomputed as 3 *
        // 5 = 15.
        Assert.Equal(["", "Stoel", "01-03-2024", "2 - Slecht", "Anna", "3", "5", "15"], Cells(cut.FindAll("tr.e-row")[1]));
        // The first row's button removes the original "Bureau" row, so only the added row remains
        // in both the set and the grid.
        cut.Find("tr.e-row button").Click();
        Assert.Equal("Stoel", Assert.Single(set.Rows).Columns.Single(f => f.ModelId == 11).StringValue);
        Assert.Single(cut.FindAll("tr.e-row"));
    }

    [Fact]
    public void ContainerSetIsEditedPerField()
    {
        // Id 1 matches the model's TemplateIds, so the editor has a template to offer.
        Templates.Templates.Add(new TemplateDto { Id = 1, Name = "Brief" });
        Organisatie.Medewerkers.AddRange([new MedewerkerDto { Id = 1, Naam = "Anna", Subject = "anna" }]);
        var model = new ContainerModelDto
        {
            TemplateIds = [1],
            Children =
            [
                new ContainerDto
                {
                    // Container 1 holds one field of each editor kind plus the nested container 8,
                    // so each kind of editor appears on the page.
                    Id = 1,
                    Children =
                    [
                        new DateTimeTypeDto { Id = 2, AllowDate = true, AllowTime = true },
                        new IntTypeDto { Id = 3 },
                        new ListTypeDto { Id = 4, Data = { [1] = "Klein", [2] = "Groot" } },
                        new TextTypeDto { Id = 5, SingleLine = true },
                        new TextTypeDto { Id = 6 },
                        new EmployeeListTypeDto { Id = 7 },
                        new ContainerDto { Id = 8, Children = [new TextTypeDto { Id = 9, SingleLine = true }] },
                    ],
                },
            ],
        };
        // ModelIds 2 to 7, one per leaf field of container 1, in the same order as the model.
        var values = Enumerable.Range(2, 6).Select(id => new DataValueDto { ModelId = id }).ToList();
        var nested = new DataValueDto { ModelId = 8, Children = [new() { ModelId = 9 }] };
        // The set mirrors the model: one value for container 1 holding the leaf values and then
        // the nested container's value.
        var set = new ContainerSetDto { Id = 40, Children = [new() { ModelId = 1, Children = [.. values, nested] }] };
        var cut = Render<DataSetEditor>(p => p.Add(f => f.DataSet, set).Add(f => f.DataModel, model));

        // The templates and the employees load in the background, and each load renders again.
        cut.WaitForElement("button.btn-secondary");
        // With one employee seeded, two options means the employee list has loaded and the select
        // can be used.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("select")[1].QuerySelectorAll("option").Length));
        // Each find and change runs through Act, so a background render cannot replace the element
        // between the two steps.
        Act(cut, () => cut.Find("input[type=datetime-local]").Change("2024-05-06T07:08"));
        Act(cut, () => cut.Find("input[type=number]").Change("12"));
        Act(cut, () => cut.FindAll("select")[0].Change("2"));
        // Single-line text fields 5 and 9 share this input name. In page order, index 0 is field 5
        // and index 1 is the nested field 9.
        Act(cut, () => cut.FindAll("input[name='Value.StringValue']")[0].Change("Landarel BV"));
        // The only textarea belongs to field 6, which is not single-line.
        Act(cut, () => cut.Find("textarea").Change("Een bedrijf"));
        // In a container the employee select's option value is the Subject, and it is stored in
        // StringValue.
        Act(cut, () => cut.FindAll("select")[1].Change("anna"));
        Act(cut, () => cut.FindAll("input[name='Value.StringValue']")[1].Change("Hoofdkantoor"));

        // The datetime-local text is read as a DateTime with zero seconds.
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 0), values[0].DateTimeValue);
        // values[1] is the number field and values[2] is the list, which stores the chosen key 2.
        Assert.Equal([12, 2], values.Skip(1).Take(2).Select(f => f.IntValue));
        Assert.Equal(["Landarel BV", "Een bedrijf", "anna"], values.Skip(3).Select(f => f.StringValue));
        Assert.Equal("Hoofdkantoor", nested.Children[0].StringValue);
    }

    [Fact]
    public void TableCellIsEditedByItsColumnType()
    {
        // The columns are listed in the same order as the row's values, so one index pairs each
        // value with its column model.
        var model = new TableModelDto
        {
            Columns =
            [
                new() { Id = 11, Name = "Omschrijving", DataType = new TextTypeDto { MaxLen = 80 } },
                new() { Id = 13, Name = "Staat", DataType = new ListTypeDto { Data = { [1] = "Goed", [2] = "Slecht" } } },
                new() { Id = 15, Name = "Aantal", DataType = new IntTypeDto() },
                new() { Id = 16, Name = "Prijs", DataType = new IntTypeDto() },
                new() { Id = 17, Name = "Totaal", DataType = new CalculatedTypeDto { Calculation = "{Aantal} * {Prijs}" } },
                new() { Id = 18, Name = "Beheerder", DataType = new EmployeeListTypeDto() },
            ],
        };
        var row = new TableRowDto { Columns = [new() { ModelId = 11 }, new() { ModelId = 13, IntValue = 1 }, new() { ModelId = 15, IntValue = 4 }, new() { ModelId = 16, IntValue = 3 }, new() { ModelId = 17 }, new() { ModelId = 18 }] };
        var medewerkers = new List<MedewerkerDto> { new() { Id = 1, Naam = "Anna", Subject = "anna" }, new() { Id = 2, Naam = "Bram", Subject = "bram" } };
        // Renders a fresh editor for one cell and cascades an EditContext over the row, which form
        // inputs need. The employee list is passed in directly rather than loaded.
        IRenderedComponent<TableColumnEditor> Cell(int index) => Render<TableColumnEditor>(p => p.AddCascadingValue(new EditContext(row))
            .Add(f => f.Value, row.Columns[index]).Add(f => f.ColumnModel, model.Columns[index]).Add(f => f.TableModel, model).Add(f => f.Row, row).Add(f => f.Medewerkers, medewerkers));

        Cell(0).Find("input").Change("Bureau");
        Cell(1).Find("select").Change("2");
        // In a table cell the employee select stores the employee Id, so "2" picks "bram" and
        // IntValue becomes 2.
        Cell(5).Find("select").Change("2");

        Assert.Equal(("Bureau", 2, 2), (row.Columns[0].StringValue, row.Columns[1].IntValue, row.Columns[5].IntValue));
        // The calculated cell shows Aantal * Prijs = 4 * 3 = 12 as read-only text.
        Assert.Equal("12", Cell(4).Find("span").TextContent);
    }

    [Fact]
    public void DownloadOpensTheDownloadPageForTheChosenTemplate()
    {
        var templates = new List<TemplateDto> { new() { Id = 1, Name = "Brief" }, new() { Id = 2, Name = "Rapport" } };
        // Data set 40 and company 5 are the values the download link is expected to carry.
        var cut = Render<DownloadDataSetButtons>(p => p.Add(f => f.BedrijfId, 5).Add(f => f.DataSet, new ContainerSetDto { Id = 40 }).Add(f => f.Templates, templates));

        cut.FindAll("li").Single(f => f.TextContent == "Rapport").Click();

        // Choosing "Rapport" should call JavaScript "open" exactly once, with a link built from
        // data set 40, template 2 and company 5, in a new tab.
        var open = Assert.Single(JSInterop.Invocations, f => f.Identifier == "open");
        Assert.Equal(["_download?DataSetId=40&TemplateId=2&BedrijfId=5", "_blank"], open.Arguments);
    }
}
