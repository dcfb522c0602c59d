using System;
using Landarel.Dto.Documents.Templates;

namespace Landarel.UI.Documents.TemplateEditors;

/// <summary>
/// A class containing the information of the injected editors
/// </summary>
internal static class ItemInfo
{
    #region Properties
    /// <summary>
    /// Gets a dictionary with the icons to use in the <see cref="TreeView"/>
    /// </summary>
    public static IDictionary<string, string> Icons { get; } = new Dictionary<string, string>()
    {
        { string.Empty, string.Empty },
        { nameof(ParagraphDto), "paragraph" },
        { nameof(TextboxDto), "text-paragraph" },
        { nameof(TableDto), "table" },
        { nameof(TableColumnDto), "columns" },
    };

    /// <summary>
    /// Gets a dictionary with the titles to use in the <see cref="TreeView"/> and indicators.
    /// </summary>
    public static IDictionary<string, string> Titles { get; } = new Dictionary<string, string>()
    {
        { nameof(ParagraphDto), "Paragraaf" },
        { nameof(TextboxDto), "Tekstvak" },
        { nameof(TableDto), "Tabel" },
        { nameof(TableColumnDto), "Kolom" },
    };

    /// <summary>
    /// Gets a dictionary with the types of the injectable editors for each key.
    /// </summary>
    public static IDictionary<string, Type[]> ChildTypes { get; } = new Dictionary<string, Type[]>()
    {
        { string.Empty, new Type[]{ typeof(ParagraphDto), typeof(TextboxDto), typeof(TableDto) } },
        { nameof(ParagraphDto), new Type[]{ typeof(ParagraphDto), typeof(TextboxDto), typeof(TableDto) } },
        { nameof(TextboxDto), Array.Empty<Type>() },
        { nameof(TableDto), new Type[]{ typeof(TableColumnDto) } },
        { nameof(TableColumnDto), Array.Empty<Type>() },
    };

    /// <summary>
    /// Gets a dictionary with the items that can be moved in the <see cref="TreeView"/>.
    /// </summary>
    public static IDictionary<string, bool> Movable { get; } = new Dictionary<string, bool>()
    {
        { string.Empty, false },
        { nameof(ParagraphDto), true },
        { nameof(TextboxDto), true },
        { nameof(TableDto), true },
        { nameof(TableColumnDto), true },
    };
    #endregion
}
