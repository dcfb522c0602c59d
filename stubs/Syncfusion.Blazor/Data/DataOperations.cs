// Stand-in for Syncfusion's QueryableOperation and DynamicObjectOperation: paging, searching,
// filtering and sorting of rows that are dictionaries of fields.
using System.Collections;

namespace Syncfusion.Blazor.Data;

public static class QueryableOperation
{
    public static IQueryable<T> PerformSkip<T>(IQueryable<T> dataSource, int skip) => dataSource.Skip(skip);

    public static IQueryable<T> PerformTake<T>(IQueryable<T> dataSource, int take) => dataSource.Take(take);
}

public static class DynamicObjectOperation
{
    public static IQueryable PerformSearching(IQueryable dataSource, List<SearchFilter> searchFilter) =>
        Enumerable.Cast<object>(dataSource)
            .Where(row => searchFilter.All(search => search.Fields.Any(field =>
                (GetFieldValue(row, field)?.ToString() ?? string.Empty).Contains(search.Key, StringComparison.CurrentCultureIgnoreCase))))
            .AsQueryable();

    /// <summary>
    /// Keeps the rows that match all filters, or any of them when condition is "or".
    /// </summary>
    public static IQueryable PerformFiltering(IQueryable dataSource, List<WhereFilter> whereFilter, string condition) =>
        Enumerable.Cast<object>(dataSource)
            .Where(row => condition == "or" ? whereFilter.Any(filter => Matches(row, filter)) : whereFilter.All(filter => Matches(row, filter)))
            .AsQueryable();

    /// <summary>
    /// Orders the rows by each sort in turn; rows that compare equal keep their order.
    /// </summary>
    public static IQueryable PerformSorting(IQueryable dataSource, List<Sort> sortedColumns)
    {
        var sorted = Enumerable.Cast<object>(dataSource).OrderBy(row => 0);
        foreach (var sort in sortedColumns)
        {
            Func<object, object?> key = row => GetFieldValue(row, sort.Name);
            sorted = sort.Direction == "descending" ? sorted.ThenByDescending(key) : sorted.ThenBy(key);
        }
        return sorted.AsQueryable();
    }

    /// <summary>
    /// The value at a path such as "Naam.StringValue": the row's field "Naam", then its member
    /// StringValue.
    /// </summary>
    internal static object? GetFieldValue(object? row, string? path)
    {
        foreach (var name in (path ?? string.Empty).Split('.', StringSplitOptions.RemoveEmptyEntries))
        {
            row = row is IDictionary<string, object?> fields
                ? fields.TryGetValue(name, out var field) ? field : null
                : row?.GetType().GetProperty(name)?.GetValue(row);
        }
        return row;
    }

    private static bool Matches(object row, WhereFilter filter)
    {
        var value = GetFieldValue(row, filter.Field);
        var order = value is IComparable comparable && value.GetType() == filter.Value?.GetType()
            ? comparable.CompareTo(filter.Value)
            : string.Compare(value?.ToString(), filter.Value?.ToString(), StringComparison.CurrentCulture);
        return filter.Operator switch
        {
            "notequal" => order != 0,
            "greaterthan" => order > 0,
            "lessthan" => order < 0,
            "contains" => (value?.ToString() ?? string.Empty).Contains(filter.Value?.ToString() ?? string.Empty, StringComparison.CurrentCultureIgnoreCase),
            _ => order == 0,
        };
    }
}
