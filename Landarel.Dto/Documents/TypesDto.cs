namespace Landarel.Dto.Documents.Model.Types;

/// <summary>
/// The base of the data types of model fields and columns. Every kind has a public parameterless
/// constructor, because the editors create them by reflection.
/// </summary>
public abstract class DataTypeDto
{
    public int Id { get; set; }
}

/// <summary>
/// A group of fields, which may hold other containers.
/// </summary>
public class ContainerDto : DataTypeDto
{
    public List<DataTypeDto> Children { get; set; } = [];
}

public class TextTypeDto : DataTypeDto
{
    /// <summary>
    /// The greatest length of the text; 0 for no limit.
    /// </summary>
    public int MaxLen { get; set; }

    public bool SingleLine { get; set; }

    /// <summary>
    /// The text is a heading and is shown bold.
    /// </summary>
    public bool Koptekst { get; set; }

    public string DefaultValue { get; set; } = string.Empty;
}

public class DateTimeTypeDto : DataTypeDto
{
    public bool AllowDate { get; set; }

    public bool AllowTime { get; set; }
}

/// <summary>
/// A choice from a list of texts; the value stored is the key of the chosen text.
/// </summary>
public class ListTypeDto : DataTypeDto
{
    public Dictionary<int, string> Data { get; set; } = [];
}

/// <summary>
/// A choice of one of the company's employees.
/// </summary>
public class EmployeeListTypeDto : DataTypeDto
{
}

/// <summary>
/// A value calculated from two other columns, as "{Column A} op {Column B}" with op one of + - * /.
/// </summary>
public class CalculatedTypeDto : DataTypeDto
{
    public string Calculation { get; set; } = string.Empty;
}

public abstract class NumericTypeDto : DataTypeDto
{
}

/// <summary>
/// A whole number.
/// </summary>
public class IntTypeDto : NumericTypeDto
{
    public int DefaultValue { get; set; }
}
