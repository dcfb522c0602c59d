/*
 * Builds the fixed sample that Program loads into its in-memory services at start-up: employees,
 * templates, a table model and a container model with a data set each, a risk category and a
 * measure matrix. The data sets point at their models only by Id: each row value's ModelId equals
 * a column Id of TableModel, and each container value's ModelId equals a data type Id inside
 * ContainerModel. Changing an Id on one side therefore needs the same change on the other. Each
 * property is created once and hands out the same mutable lists on every read.
 */
using Landarel.Dto;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.Dto.Documents.Templates;

namespace Landarel.UI.Example;

/// <summary>
/// The sample that the example shows: employees, templates, a table and a container data model
/// with a data set each, a risk category and a measure matrix.
/// </summary>
public static class Sample
{
    /// <summary>
    /// Two kinds of employee reference point here: table rows store the Id (1 to 3) in IntValue,
    /// and container values store the Subject text.
    /// </summary>
    public static List<MedewerkerDto> Medewerkers { get; } =
    [
        new() { Id = 1, Naam = "Anna de Vries", Subject = "anna" },
        new() { Id = 2, Naam = "Bram Jansen", Subject = "bram" },
        new() { Id = 3, Naam = "Chris Bakker", Subject = "chris" },
    ];

    public static List<TemplateDto> Templates { get; } =
    [
        new()
        {
            // The table's Bron and its column Names are the same texts as TableModel's Name and
            // column Names; the date column is formatted as day-month-year.
            Id = 1, Name = "Inventarislijst", Description = "Lijst van bezittingen",
            Content = new PageDto
            {
                MarginLeft = 20, MarginRight = 20, MarginTop = 25, MarginBottom = 25,
                ContentItems =
                [
                    new ParagraphDto { Title = "Inventaris", Children = [new TextboxDto { Text = "Overzicht van de bezittingen." }] },
                    new TableDto { Name = "Bezittingen", Bron = "Inventaris", Columns = [new() { Titel = "Omschrijving", Name = "Omschrijving" }, new() { Titel = "Datum", Name = "Datum", Format = "dd-MM-yyyy" }] },
                ],
            },
        },
        new() { Id = 2, Name = "Brief", Description = "Brief aan de klant", Content = new PageDto { ContentItems = [new TextboxDto { Text = "Geachte heer, mevrouw," }] } },
    ];

    /// <summary>
    /// TemplateIds 1 and 2 are the Ids in Templates. Each column's DataType carries the same Id as
    /// the column (11 to 17), which is the ModelId the row values use.
    /// </summary>
    public static TableModelDto TableModel { get; } = new()
    {
        Id = 10, Name = "Inventaris", Description = "Bezittingen van het bedrijf", TemplateIds = [1, 2],
        Columns =
        [
            new() { Id = 11, Name = "Omschrijving", DataType = new TextTypeDto { Id = 11, MaxLen = 80, SingleLine = true } },
            new() { Id = 12, Name = "Datum", DataType = new DateTimeTypeDto { Id = 12, AllowDate = true } },
            new() { Id = 13, Name = "Staat", DataType = new ListTypeDto { Id = 13, Data = { [1] = "Goed", [2] = "Matig", [3] = "Slecht" } } },
            new() { Id = 14, Name = "Beheerder", DataType = new EmployeeListTypeDto { Id = 14 } },
            new() { Id = 15, Name = "Aantal", DataType = new IntTypeDto { Id = 15 } },
            new() { Id = 16, Name = "Prijs", DataType = new IntTypeDto { Id = 16 } },
            new() { Id = 17, Name = "Totaal", DataType = new CalculatedTypeDto { Id = 17, Calculation = "{Aantal} * {Prijs}" } },
        ],
    };

    /// <summary>
    /// In each row, staat is a key of the Staat list (1 is "Goed", 2 is "Matig") and beheerder an
    /// employee Id. For the first row the Totaal formula gives 2 * 150 = 300, and for the second 4
    /// * 80 = 320.
    /// </summary>
    public static TableSetDto TableSet { get; } = new()
    {
        Id = 20,
        Rows =
        [
            Row("Bureau", new DateTime(2024, 3, 1), 1, 1, 2, 150),
            Row("Stoel", new DateTime(2025, 6, 15), 2, 2, 4, 80),
        ],
    };

    /// <summary>
    /// One outer container, Id 31, holds fields 32 to 37 and a nested container 38 with one field,
    /// 39.
    /// </summary>
    public static ContainerModelDto ContainerModel { get; } = new()
    {
        Id = 30, Name = "Bedrijfsgegevens", Description = "Gegevens van het bedrijf", TemplateIds = [2],
        Children =
        [
            new ContainerDto
            {
                Id = 31,
                Children =
                [
                    new TextTypeDto { Id = 32, SingleLine = true, Koptekst = true, DefaultValue = "Bedrijfsnaam" },
                    new DateTimeTypeDto { Id = 33, AllowDate = true, AllowTime = true },
                    new ListTypeDto { Id = 34, Data = { [1] = "Klein", [2] = "Middelgroot", [3] = "Groot" } },
                    new IntTypeDto { Id = 35, DefaultValue = 10 },
                    new EmployeeListTypeDto { Id = 36 },
                    new TextTypeDto { Id = 37 },
                    new ContainerDto { Id = 38, Children = [new TextTypeDto { Id = 39, SingleLine = true }] },
                ],
            },
        ],
    };

    public static ContainerSetDto ContainerSet { get; } = new()
    {
        Id = 40,
        Children =
        [
            new DataValueDto
            {
                // The values follow the model's order and nesting. The list value stores key 2,
                // "Middelgroot", and the employee value stores the Subject "bram", not an Id as in
                // the table set. Value 38 holds its own field's value as a child.
                ModelId = 31,
                Children =
                [
                    new() { ModelId = 32, StringValue = "Landarel BV" },
                    new() { ModelId = 33, DateTimeValue = new DateTime(2020, 1, 2, 9, 30, 0) },
                    new() { ModelId = 34, IntValue = 2 },
                    new() { ModelId = 35, IntValue = 12 },
                    new() { ModelId = 36, StringValue = "bram" },
                    new() { ModelId = 37, StringValue = "Een bedrijf in de regio." },
                    new() { ModelId = 38, Children = [new() { ModelId = 39, StringValue = "Hoofdkantoor" }] },
                ],
            },
        ],
    };

    public static RisicosoortDto Risicosoort { get; } = new() { Id = 1 };

    /// <summary>
    /// The bands run from 1 to 25 without gaps or overlaps, which is the range of likelihood times
    /// impact when both run from 1 to 5. For example, 3 x 4 = 12 falls in the band 10 to 15, which
    /// requires a measure.
    /// </summary>
    public static RisicoMaatregelBeoordelingDto Maatregelmatrix { get; } = new()
    {
        Afhandelingen =
        [
            new() { VanRisicoScore = 1, TmRisicoScore = 4, Toelichting = "Accepteren" },
            new() { VanRisicoScore = 5, TmRisicoScore = 9, Toelichting = "Bewaken" },
            new() { VanRisicoScore = 10, TmRisicoScore = 15, MaatregelVereist = true, Toelichting = "Maatregel plannen" },
            new() { VanRisicoScore = 16, TmRisicoScore = 25, MaatregelVereist = true, Toelichting = "Direct ingrijpen" },
        ],
    };

    /// <summary>
    /// Values are given in column order, 11 to 17. The calculated column 17 gets a value with
    /// nothing set, because its result comes from the formula and not from stored input.
    /// </summary>
    private static TableRowDto Row(string omschrijving, DateTime datum, int staat, int beheerder, int aantal, int prijs) => new()
    {
        Columns =
        [
            new() { ModelId = 11, StringValue = omschrijving },
            new() { ModelId = 12, DateTimeValue = datum },
            new() { ModelId = 13, IntValue = staat },
            new() { ModelId = 14, IntValue = beheerder },
            new() { ModelId = 15, IntValue = aantal },
            new() { ModelId = 16, IntValue = prijs },
            new() { ModelId = 17 },
        ],
    };
}
