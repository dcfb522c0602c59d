// Stand-in for Syncfusion's data adaptor types: the adaptor a grid reads its rows through, the
// request it is given and the result it returns.
using System.Collections;

namespace Syncfusion.Blazor.Data;

public abstract class DataAdaptor
{
    /// <summary>
    /// Returns the rows, or a <see cref="DataResult"/> when the request asks for counts.
    /// </summary>
    public virtual object Read(DataManagerRequest dataManagerRequest, string? key = null) => Array.Empty<object>();
}

public class DataManagerRequest
{
    public int Skip { get; set; }
    public int Take { get; set; }
    public bool RequiresCounts { get; set; }
    public List<SearchFilter>? Search { get; set; }
    public List<WhereFilter>? Where { get; set; }
    public List<Sort>? Sorted { get; set; }
}

/// <summary>
/// Rows whose text at one of the Fields contains Key.
/// </summary>
public class SearchFilter
{
    public List<string> Fields { get; set; } = [];
    public string Key { get; set; } = string.Empty;
}

/// <summary>
/// Rows whose value at Field compares to Value as Operator says: equal, notequal, greaterthan,
/// lessthan or contains.
/// </summary>
public class WhereFilter
{
    public string Field { get; set; } = string.Empty;
    public string Operator { get; set; } = "equal";
    public object? Value { get; set; }
}

/// <summary>
/// Rows ordered by the value at Name; Direction is "ascending" or "descending".
/// </summary>
public class Sort
{
    public string Name { get; set; } = string.Empty;
    public string Direction { get; set; } = "ascending";
}

public class DataResult
{
    public IEnumerable Result { get; set; } = Array.Empty<object>();
    public int Count { get; set; }
}

/// <summary>
/// What a grid reads through: the adaptor that SfDataManager creates.
/// </summary>
public class DataManager
{
    public BaseAdaptor? BaseAdaptor { get; set; }
}

public class BaseAdaptor
{
    public DataAdaptor? Instance { get; set; }
}
