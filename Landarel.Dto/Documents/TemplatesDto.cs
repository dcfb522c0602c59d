namespace Landarel.Dto.Documents.Templates;

public enum PageSize
{
    A4,
    A3,
    A5,
}

public enum PageOrientation
{
    Staand,
    Liggend,
}

/// <summary>
/// A document template: the layout a data set is built into.
/// </summary>
public class TemplateDto
{
    public int Id { get; set; }

    public string Name { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public PageDto Content { get; set; } = new();
}

public class PageDto
{
    public List<ContentItemDto> ContentItems { get; set; } = [];

    public PageSize Size { get; set; }

    public PageOrientation Orientation { get; set; }

    public int MarginLeft { get; set; }

    public int MarginRight { get; set; }

    public int MarginTop { get; set; }

    public int MarginBottom { get; set; }

    /// <summary>
    /// The unit of the margins.
    /// </summary>
    public string MeasureUnits { get; set; } = "mm";
}

/// <summary>
/// The base of what a page holds.
/// </summary>
public abstract class ContentItemDto
{
}

/// <summary>
/// A paragraph with a title and content of its own; repeated once per item of
/// Herhalingsbron when Herhalen is set.
/// </summary>
public class ParagraphDto : ContentItemDto
{
    public string Title { get; set; } = string.Empty;

    public List<ContentItemDto> Children { get; set; } = [];

    public bool Herhalen { get; set; }

    public string Herhalingsbron { get; set; } = string.Empty;

    public bool PaginaEindeErvoor { get; set; }

    public bool PaginaEindeErna { get; set; }

    /// <summary>
    /// Creates a child of the given content type and appends it.
    /// </summary>
    public ContentItemDto AddChild(Type type)
    {
        var child = (ContentItemDto)Activator.CreateInstance(type)!;
        Children.Add(child);
        return child;
    }

    public bool RemoveChild(ContentItemDto item) => Children.Remove(item);
}

public class TextboxDto : ContentItemDto
{
    public string Text { get; set; } = string.Empty;
}

/// <summary>
/// A table that shows one row per item of Bron.
/// </summary>
public class TableDto : ContentItemDto
{
    public string Name { get; set; } = string.Empty;

    public List<TableColumnDto> Columns { get; set; } = [];

    public string Bron { get; set; } = string.Empty;
}

/// <summary>
/// A column of a template table: its title, the name of the data it shows and its format.
/// </summary>
public class TableColumnDto : ContentItemDto
{
    public string Titel { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string Format { get; set; } = string.Empty;
}
