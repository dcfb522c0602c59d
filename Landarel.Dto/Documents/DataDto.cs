namespace Landarel.Dto.Documents.Data;

/// <summary>
/// The base of the data sets: the values of one data model.
/// </summary>
public abstract class DataSetDto
{
    public int Id { get; set; }
}

/// <summary>
/// The rows of a table data model.
/// </summary>
public class TableSetDto : DataSetDto
{
    public List<TableRowDto> Rows { get; set; } = [];
}

public class TableRowDto
{
    public List<TableColumnValueDto> Columns { get; set; } = [];
}

/// <summary>
/// The value of one column in a row; ModelId is the Id of the model's column.
/// </summary>
public class TableColumnValueDto
{
    public int ModelId { get; set; }

    public string StringValue { get; set; } = string.Empty;

    public int? IntValue { get; set; }

    public DateTime? DateTimeValue { get; set; }
}

/// <summary>
/// The values of a container data model, one per container.
/// </summary>
public class ContainerSetDto : DataSetDto
{
    public List<DataValueDto> Children { get; set; } = [];
}

/// <summary>
/// The value of one field; ModelId is the Id of the field's data type. A container's value holds
/// the values of its fields as Children.
/// </summary>
public class DataValueDto
{
    public int ModelId { get; set; }

    public string StringValue { get; set; } = string.Empty;

    public int? IntValue { get; set; }

    public DateTime? DateTimeValue { get; set; }

    public List<DataValueDto> Children { get; set; } = [];
}
