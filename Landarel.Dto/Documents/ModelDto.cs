using Landarel.Dto.Documents.Model.Types;

namespace Landarel.Dto.Documents.Model;

/// <summary>
/// The base of the data models: what a data set holds, and the templates it can be built with.
/// </summary>
public abstract class DataModelDto
{
    public int Id { get; set; }

    public string Name { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public ICollection<int> TemplateIds { get; set; } = new List<int>();
}

/// <summary>
/// A data model of rows with the same columns.
/// </summary>
public class TableModelDto : DataModelDto
{
    public List<TableColumnDto> Columns { get; set; } = [];
}

/// <summary>
/// A data model of containers of fields.
/// </summary>
public class ContainerModelDto : DataModelDto
{
    public List<ContainerDto> Children { get; set; } = [];
}

/// <summary>
/// A column of a table data model.
/// </summary>
public class TableColumnDto
{
    public int Id { get; set; }

    public string Name { get; set; } = string.Empty;

    public DataTypeDto DataType { get; set; } = null!;
}
