// Stand-in for the back-end service: holds employees and data sets in memory, and builds a plain
// text document in place of the server's document builder.
using System.Text;
using Landarel.Dto;
using Landarel.Dto.Documents.Data;
using Landarel.ServiceProxy.Documents;

namespace Landarel.ServiceProxy;

public class OrganisatieService(TemplateService templateService)
{
    public List<MedewerkerDto> Medewerkers { get; } = [];

    public List<DataSetDto> DataSets { get; } = [];

    public ICollection<MedewerkerDto> GetMedewerkers(int bedrijfId) => Medewerkers.ToList();

    /// <summary>
    /// Names the template and lists the data set's values. An unknown id throws.
    /// </summary>
    public DocumentDto CreateDocument(int bedrijfId, int dataSetId, int templateId, string docBuilder)
    {
        var dataSet = DataSets.FirstOrDefault(f => f.Id == dataSetId) ?? throw new KeyNotFoundException($"Gegevensset {dataSetId} bestaat niet.");
        var template = templateService.GetByIds([templateId]).FirstOrDefault() ?? throw new KeyNotFoundException($"Template {templateId} bestaat niet.");
        var text = new StringBuilder().AppendLine(template.Name);
        if (dataSet is TableSetDto table)
        {
            foreach (var row in table.Rows)
            {
                text.AppendLine(string.Join("; ", row.Columns.Select(f => Text(f.StringValue, f.IntValue, f.DateTimeValue))));
            }
        }
        else if (dataSet is ContainerSetDto container)
        {
            AppendValues(text, container.Children);
        }
        return new DocumentDto { ContentType = "text/plain", FileContents = Encoding.UTF8.GetBytes(text.ToString()) };
    }

    private static void AppendValues(StringBuilder text, IEnumerable<DataValueDto> values)
    {
        foreach (var value in values)
        {
            text.AppendLine(Text(value.StringValue, value.IntValue, value.DateTimeValue));
            AppendValues(text, value.Children);
        }
    }

    private static string Text(string stringValue, int? intValue, DateTime? dateTimeValue) =>
        string.Join(" ", new[] { stringValue, intValue?.ToString(), dateTimeValue?.ToString("dd-MM-yyyy HH:mm") }.Where(f => !string.IsNullOrEmpty(f)));
}
