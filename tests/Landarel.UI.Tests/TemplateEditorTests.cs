/*
 * Tests the template editor. It covers page settings, adding paragraphs, tables and text boxes,
 * editing their fields, moving and removing items with the menu icons, and saving by submitting
 * the form. Item and column editors are checked too, including that moves past either end and
 * removals of items that are not present change nothing. Nested editors repeat the same button
 * texts, so helpers pick buttons and icons by their position in page order.
 */
using Bunit;
using Landarel.Dto.Documents.Templates;
using Landarel.UI.Documents;
using Landarel.UI.Documents.TemplateEditors;

namespace Landarel.UI.Tests;

public class TemplateEditorTests : BunitContext
{
    /// <summary>
    /// Among the buttons whose trimmed text matches, clicks either the first or, with last, the
    /// final one.
    /// </summary>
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
    public void TemplateIsEditedAndSaved()
    {
        var template = new TemplateDto();
        TemplateDto? saved = null;
        var cut = Render<TemplateEditor>(p => p.Add(f => f.Template, template).Add(f => f.OnSave, value => saved = value));

        cut.Find("#naam").Change("Brief");
        cut.FindAll("select")[0].Change("A3");
        cut.FindAll("select")[1].Change("Liggend");
        cut.FindAll("input[type=number]")[0].Change("20");
        // With last, the page's own add buttons are used rather than the paragraph's buttons with
        // the same text.
        ClickButton(cut, "Paragraaf toevoegen", last: true);
        ClickButton(cut, "Tabel toevoegen", last: true);
        ClickButton(cut, "Tekstvak toevoegen", last: true);
        // The items are expected in the order added: the paragraph, then the table, then the text
        // box.
        var paragraph = Assert.IsType<ParagraphDto>(template.Content.ContentItems[0]);
        var table = Assert.IsType<TableDto>(template.Content.ContentItems[1]);

        cut.Find("input[placeholder='Titel...']").Change("Inleiding");
        // The first match here is the paragraph's own button, so the text box goes inside the
        // paragraph.
        ClickButton(cut, "Tekstvak toevoegen");
        cut.FindAll("textarea")[0].Change("Geachte heer,");
        // The first checkbox is the paragraph's Herhalen.
        cut.FindAll("input[type=checkbox]")[0].Change(true);
        cut.Find("input[placeholder='Naam...']").Change("Regels");
        ClickButton(cut, "Kolom toevoegen");
        ClickButton(cut, "Kolom toevoegen");
        // Index 0 is the paragraph's title, so index 2 is the second column's title. In the other
        // two lists, index 1 is the second column.
        cut.FindAll("input[placeholder='Titel...']")[2].Change("Omschrijving");
        cut.FindAll("input[placeholder='Gegevensnaam...']")[1].Change("Bedrag");
        cut.FindAll("input[placeholder='Formaat...']")[1].Change("0.00");
        // Menus in page order: the paragraph, its text box, the table, its two columns, the page's text box.
        MenuIcon(cut, "bi-caret-up-square", 4).Click();
        // After the move, the former first column sits at index 4 and is deleted, leaving the
        // column that holds the typed values.
        MenuIcon(cut, "bi-trash", 4).Click();
        // With one column left, index 4 is the page's text box, which moves above the table.
        MenuIcon(cut, "bi-caret-up-square", 4).Click();
        // Submitting the form should pass the template to OnSave.
        cut.Find("form").Submit();

        Assert.Same(template, saved);
        Assert.Equal(("Brief", PageSize.A3, PageOrientation.Liggend, 20), (template.Name, template.Content.Size, template.Content.Orientation, template.Content.MarginLeft));
        Assert.Equal([typeof(ParagraphDto), typeof(TextboxDto), typeof(TableDto)], template.Content.ContentItems.Select(f => f.GetType()));
        Assert.Equal("Geachte heer,", Assert.IsType<TextboxDto>(Assert.Single(paragraph.Children)).Text);
        Assert.Equal(("Inleiding", true), (paragraph.Title, paragraph.Herhalen));
        var column = Assert.Single(table.Columns);
        Assert.Equal(("Regels", "Omschrijving", "Bedrag", "0.00"), (table.Name, column.Titel, column.Name, column.Format));
    }

    [Fact]
    public void ItemEditorHandsOnTheChangedItem()
    {
        var paragraph = new ParagraphDto();
        ContentItemDto? changed = null;
        // Adding a text box in the item editor should raise ItemChanged with the same paragraph.
        var cut = Render<ContentItemEditor>(p => p.Add(f => f.Item, paragraph).Add(f => f.ItemChanged, value => changed = value));

        cut.FindAll("button").First(f => f.TextContent.Trim() == "Tekstvak toevoegen").Click();

        Assert.Single(paragraph.Children);
        Assert.Same(paragraph, changed);
    }

    [Fact]
    public void FailedSaveUnlocksTheForm()
    {
        // OnSave throws; the exception reaches Submit, and the name field must not stay disabled
        // afterwards.
        var cut = Render<TemplateEditor>(p => p.Add(f => f.Template, new TemplateDto()).Add(f => f.OnSave, _ => throw new InvalidOperationException("Opslaan mislukt")));

        Assert.Throws<InvalidOperationException>(() => cut.Find("form").Submit());
        Assert.False(cut.Find("#naam").HasAttribute("disabled"));
    }

    [Fact]
    public void MovesPastTheEndsAndRemovalsOfOthersChangeNothing()
    {
        // Two children and two columns each, so there are both first and last items to move past.
        var paragraph = new ParagraphDto { Children = [new TextboxDto(), new TextboxDto()] };
        var table = new TableDto { Columns = [new(), new()] };
        var template = new TemplateDto { Content = new PageDto { ContentItems = [paragraph, table] } };
        var children = paragraph.Children.ToList();
        var columns = table.Columns.ToList();
        var cut = Render<TemplateEditor>(p => p.Add(f => f.Template, template));

        // Menus in page order: the paragraph, its two text boxes, the table, its two columns.
        foreach (var (icon, index) in new[] { ("bi-caret-up-square", 0), ("bi-caret-down-square", 3), ("bi-caret-up-square", 1), ("bi-caret-down-square", 2), ("bi-caret-up-square", 4), ("bi-caret-down-square", 5) })
        {
            // Moves up the first item or down the last item at each level, so every move points
            // past an end.
            MenuIcon(cut, icon, index).Click();
        }
        // This text box is not in the template, so removing it should change nothing and leave
        // IsSucceeded false.
        var others = new EditEventArgs { Subject = new TextboxDto() };
        cut.InvokeAsync(() => cut.FindComponent<PageEditor>().FindComponent<ContentItemEditor>().Instance.OnRemove.InvokeAsync(others));
        var otherColumn = new EditEventArgs { Subject = new TableColumnDto() };
        // The same check for a column that is not in the table, invoked on the renderer's thread.
        cut.InvokeAsync(() => cut.FindComponent<TableColumnEditor>().Instance.OnRemove.InvokeAsync(otherColumn));

        Assert.Equal([paragraph, table], template.Content.ContentItems);
        Assert.Equal(children, paragraph.Children);
        Assert.Equal(columns, table.Columns);
        Assert.False(others.IsSucceeded);
        Assert.False(otherColumn.IsSucceeded);
    }
}
