using Bunit;
using Landarel.Dto.Documents.Templates;
using Landarel.UI.Documents;
using Landarel.UI.Documents.TemplateEditors;

namespace Landarel.UI.Tests;

public class TemplateEditorTests : BunitContext
{
    private static void ClickButton(IRenderedComponent<TemplateEditor> cut, string text, bool last = false)
    {
        var buttons = cut.FindAll("button").Where(f => f.TextContent.Trim() == text);
        (last ? buttons.Last() : buttons.First()).Click();
    }

    /// <summary>
    /// The menu icons of the item editors, in page order: .m-2 elements holding the icon.
    /// </summary>
    private static AngleSharp.Dom.IElement MenuIcon(IRenderedComponent<TemplateEditor> cut, string icon, int index) =>
        cut.FindAll($".m-2.rb-clickable:has(> .{icon})")[index];

    [Fact]
    public void MovesPastTheEndsAndRemovalsOfOthersChangeNothing()
    {
        var paragraph = new ParagraphDto { Children = [new TextboxDto(), new TextboxDto()] };
        var table = new TableDto { Columns = [new(), new()] };
        var template = new TemplateDto { Content = new PageDto { ContentItems = [paragraph, table] } };
        var children = paragraph.Children.ToList();
        var columns = table.Columns.ToList();
        var cut = Render<TemplateEditor>(p => p.Add(f => f.Template, template));

        // Menus in page order: the paragraph, its two text boxes, the table, its two columns.
        foreach (var (icon, index) in new[] { ("bi-caret-up-square", 0), ("bi-caret-down-square", 3), ("bi-caret-up-square", 1), ("bi-caret-down-square", 2), ("bi-caret-up-square", 4), ("bi-caret-down-square", 5) })
        {
            MenuIcon(cut, icon, index).Click();
        }
        var others = new EditEventArgs { Subject = new TextboxDto() };
        cut.InvokeAsync(() => cut.FindComponent<PageEditor>().FindComponent<ContentItemEditor>().Instance.OnRemove.InvokeAsync(others));
        cut.InvokeAsync(() => cut.FindComponent<ParagraphEditor>().FindComponent<ContentItemEditor>().Instance.OnRemove.InvokeAsync(new EditEventArgs { Subject = new TextboxDto() }));
        cut.InvokeAsync(() => cut.FindComponent<TableColumnEditor>().Instance.OnRemove.InvokeAsync(new EditEventArgs { Subject = new TableColumnDto() }));

        Assert.Equal([paragraph, table], template.Content.ContentItems);
        Assert.Equal(children, paragraph.Children);
        Assert.Equal(columns, table.Columns);
        Assert.False(others.IsSucceeded);
    }
}
