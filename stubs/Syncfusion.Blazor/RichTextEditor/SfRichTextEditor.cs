// Stand-in for Syncfusion's SfRichTextEditor: a textarea bound through Value, ValueChanged and
// ValueExpression. Its toolbar and paste settings are accepted and render nothing.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.RichTextEditor;

public enum ToolbarType
{
    MultiRow,
}

public enum ToolbarCommand
{
    Bold,
    Italic,
    Underline,
    StrikeThrough,
    SuperScript,
    SubScript,
    Separator,
    FontColor,
    BackgroundColor,
    FontName,
    FontSize,
    ClearFormat,
    Indent,
    Outdent,
    Formats,
    NumberFormatList,
    Alignments,
    BulletFormatList,
    LowerCase,
    UpperCase,
    Undo,
    Redo,
}

public class ToolbarItemModel
{
    public ToolbarCommand Command { get; set; }
}

public class SfRichTextEditor : SfInputBase<string>
{
    /// <summary>
    /// Ignored here: in Syncfusion it updates Value after a typing pause, while this stub updates
    /// Value only on the textarea's change event.
    /// </summary>
    [Parameter] public bool AutoSaveOnIdle { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override string? InputType => null;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        base.BuildRenderTree(builder);
        builder.AddContent(10, ChildContent);
    }
}

public class RichTextEditorToolbarSettings : ComponentBase
{
    [Parameter] public List<ToolbarItemModel>? Items { get; set; }
    [Parameter] public ToolbarType Type { get; set; }
}

public class RichTextEditorPasteCleanupSettings : ComponentBase
{
    [Parameter] public bool PlainText { get; set; }
    [Parameter] public bool Prompt { get; set; }
}
