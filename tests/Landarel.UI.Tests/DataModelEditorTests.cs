/*
 * bUnit tests that render the data model editors, drive them by clicks and input changes on their
 * markup, and check the edits on the very DTO objects passed in. The element indexes follow the
 * order in which the editors render their add buttons, menus, carets and trash icons. ModelEditor
 * goes through RenderEditor, while TableEditor and ContainerEditor are also rendered alone to
 * check their change callbacks.
 */
using Bunit;
using Landarel.Dto.Documents.Model;
using Landarel.Dto.Documents.Model.Types;
using Landarel.UI.Documents;
using TemplateDto = Landarel.Dto.Documents.Templates.TemplateDto;
using Landarel.UI.Documents.DataModelEditors;

namespace Landarel.UI.Tests;

public class DataModelEditorTests : LandarelContext
{
    /// <summary>
    /// Two templates for the editor to offer; ticking the second checkbox in the first test gives
    /// TemplateIds [2].
    /// </summary>
    public DataModelEditorTests()
    {
        Templates.Templates.AddRange([new TemplateDto { Id = 1, Name = "Brief" }, new TemplateDto { Id = 2, Name = "Rapport" }]);
    }

    /// <summary>
    /// Renders the editor and waits for its second render, which follows the loading of the
    /// templates in the background.
    /// </summary>
    private IRenderedComponent<ModelEditor> RenderEditor(DataModelDto model, Action<DataModelDto>? onSave = null)
    {
        // An empty OnSave stands in when the test does not look at what is saved.
        var cut = Render<ModelEditor>(p => p.Add(f => f.Model, model).Add(f => f.OnSave, onSave ?? (_ => { })));
        cut.WaitForState(() => cut.RenderCount >= 2);
        return cut;
    }

    [Fact]
    public void TableModelIsEditedAndSaved()
    {
        var model = new TableModelDto();
        DataModelDto? saved = null;
        var cut = RenderEditor(model, value => saved = value);

        cut.FindAll("input[type=checkbox]")[1].Change(true);
        cut.Find("#naam").Change("Inventaris");
        // FindAll runs again on each pass so the button comes from the latest render. By the
        // asserts, the first button's column is the text column that is renamed, moved below the
        // second button's DateTime column and given MaxLen 80, and the fifth trash icon removes
        // the fifth added column, which leaves DateTime, Text, List, EmployeeList.
        for (var i = 0; i < 5; i++)
        {
            cut.FindAll(".offcanvas-body button")[i].Click();
        }
        cut.FindAll(".pe-2 input")[0].Change("Omschrijving");
        cut.FindAll(".bi-caret-down-square")[0].Click();
        cut.FindAll(".bi-trash")[4].Click();
        cut.Find("input[type=number]").Change("80");
        cut.Find("form").Submit();

        // The editor edits and hands back the model it was given, not a copy.
        Assert.Same(model, saved);
        Assert.Equal("Inventaris", model.Name);
        Assert.Equal([2], model.TemplateIds);
        Assert.Equal([typeof(DateTimeTypeDto), typeof(TextTypeDto), typeof(ListTypeDto), typeof(EmployeeListTypeDto)], model.Columns.Select(f => f.DataType.GetType()));
        Assert.Equal("Omschrijving", model.Columns[1].Name);
        Assert.Equal(80, ((TextTypeDto)model.Columns[1].DataType).MaxLen);
    }

    [Fact]
    public void ContainerModelGetsContainersAndFields()
    {
        var model = new ContainerModelDto { Children = [new ContainerDto()] };
        var cut = RenderEditor(model);
        var outer = model.Children[0];

        // Each add button of the outer container appends one child in this order, so the nested
        // container ends up at index 5.
        foreach (var title in new[] { "Datum/tijd", "Lijst", "Tekst", "Geheel getal", "Medewerkerselectie", "Container" })
        {
            cut.FindAll("button").First(f => f.TextContent.Trim() == $"{title} toevoegen").Click();
        }
        var nested = Assert.IsType<ContainerDto>(outer.Children[5]);
        // The last "Tekst toevoegen" button belongs to the nested container, which renders after
        // the outer container's buttons.
        cut.FindAll("button").Last(f => f.TextContent.Trim() == "Tekst toevoegen").Click();
        Assert.IsType<TextTypeDto>(Assert.Single(nested.Children));

        // The nested container's own menu moves it up and removes it.
        var nestedMenu = cut.FindAll(".flex-shrink-1 > .m-2.rb-clickable").Where(f => f.InnerHtml.Contains("caret-up")).ElementAt(1);
        // The first menu with a caret-up is the outer container's and the second is the nested
        // one's; moving up takes the nested container from index 5 to 4.
        nestedMenu.Click();
        Assert.Same(nested, outer.Children[4]);
        cut.FindAll(".flex-shrink-1 > .m-2.rb-clickable").Where(f => f.InnerHtml.Contains("bi-trash")).ElementAt(1).Click();
        Assert.DoesNotContain(nested, outer.Children);

        // Moving the first child down swaps DateTime and List; removing the first child then
        // leaves DateTime, Text, Int, EmployeeList, so the Int field is at index 2.
        cut.FindAll(".bi-caret-down-square.rb-clickable")[0].Click();
        Assert.Equal([typeof(ListTypeDto), typeof(DateTimeTypeDto), typeof(TextTypeDto), typeof(IntTypeDto), typeof(EmployeeListTypeDto)], outer.Children.Select(f => f.GetType()));
        cut.FindAll(".bi-trash.rb-clickable")[0].Click();
        Assert.IsType<DateTimeTypeDto>(outer.Children[0]);
        var number = (IntTypeDto)outer.Children[2];
        // The default value is set before the field is removed, and the assert shows that the
        // change reached that object.
        cut.FindAll("input[type=number]")[1].Change("5");
        cut.FindAll(".bi-trash.rb-clickable")[2].Click();
        Assert.Equal(5, number.DefaultValue);
        Assert.DoesNotContain(number, outer.Children);

        // The plus icon adds a second container to the model; removing the first container leaves
        // only the new one.
        cut.Find(".mb-3 > .bi-plus").Click();
        Assert.Equal(2, model.Children.Count);
        cut.FindAll(".flex-shrink-1 > .m-2.rb-clickable").Where(f => f.InnerHtml.Contains("bi-trash")).ElementAt(0).Click();
        Assert.NotSame(outer, Assert.Single(model.Children));
    }

    [Fact]
    public void ChangesHandOnTheEditedTableAndContainer()
    {
        var table = new TableModelDto();
        var tables = new List<TableModelDto>();
        var tableEditor = Render<TableEditor>(p => p.Add(f => f.Table, table).Add(f => f.TableChanged, tables.Add));
        // Two adds, a move down, a move up and a removal: each raises TableChanged once with the
        // same table, five calls in all.
        tableEditor.FindAll(".offcanvas-body button")[0].Click();
        tableEditor.FindAll(".offcanvas-body button")[1].Click();
        tableEditor.FindAll(".bi-caret-down-square")[0].Click();
        tableEditor.FindAll(".bi-caret-up-square")[1].Click();
        tableEditor.FindAll(".bi-trash")[0].Click();
        Assert.Equal(5, tables.Count);
        Assert.All(tables, f => Assert.Same(table, f));

        // A change in a nested container reaches the container that holds it.
        var outer = new ContainerDto { Children = [new ContainerDto()] };
        var containers = new List<ContainerDto>();
        var containerEditor = Render<ContainerEditor>(p => p.Add(f => f.Container, outer).Add(f => f.ContainerChanged, containers.Add));
        containerEditor.FindAll("button").Last(f => f.TextContent.Trim() == "Tekst toevoegen").Click();
        Assert.Single(((ContainerDto)outer.Children[0]).Children);
        Assert.Same(outer, Assert.Single(containers));
    }

    [Fact]
    public void FailedSaveUnlocksTheForm()
    {
        // OnSave throws; Submit passes the exception on, and afterwards neither the submit button
        // nor the name input may be left disabled.
        var cut = RenderEditor(new TableModelDto(), _ => throw new InvalidOperationException("Opslaan mislukt"));

        Assert.Throws<InvalidOperationException>(() => cut.Find("form").Submit());
        Assert.False(cut.Find("button[type=submit]").HasAttribute("disabled"));
        Assert.False(cut.Find("#naam").HasAttribute("disabled"));
    }

    [Fact]
    public void MovesPastTheEndsAndRemovalsOfOthersChangeNothing()
    {
        var first = new TableColumnDto { Name = "A", DataType = new TextTypeDto() };
        var last = new TableColumnDto { Name = "B", DataType = new TextTypeDto() };
        var table = new TableModelDto { Columns = [first, last] };
        var cut = RenderEditor(table);
        cut.FindAll(".bi-caret-up-square")[0].Click();
        cut.FindAll(".bi-caret-down-square")[1].Click();
        Assert.Equal([first, last], table.Columns);

        var containers = new List<ContainerDto> { new() { Children = [new TextTypeDto(), new IntTypeDto()] }, new() };
        var fields = containers[0].Children.ToList();
        // The spread makes a new children list that holds the same containers, so the asserts
        // against containers and fields catch any reordering.
        var cut2 = RenderEditor(new ContainerModelDto { Children = [.. containers] });
        var model = (ContainerModelDto)cut2.Instance.Model!;
        // Up on the first field and down on the last field of the first container; then up on the
        // first container's menu and down on the last container's menu.
        cut2.FindAll(".bi-caret-up-square.rb-clickable")[0].Click();
        cut2.FindAll(".bi-caret-down-square.rb-clickable")[1].Click();
        var menus = cut2.FindAll(".flex-shrink-1 > .m-2.rb-clickable");
        menus.First(f => f.InnerHtml.Contains("caret-up")).Click();
        cut2.FindAll(".flex-shrink-1 > .m-2.rb-clickable").Last(f => f.InnerHtml.Contains("caret-down")).Click();
        // A container that is not in the model: OnRemove must leave the children alone and must
        // not mark the event as succeeded.
        var other = new EditEventArgs { Subject = new ContainerDto() };
        cut2.InvokeAsync(() => cut2.FindComponent<ContainerEditor>().Instance.OnRemove.InvokeAsync(other));
        Assert.Equal(containers, model.Children);
        Assert.Equal(fields, containers[0].Children);
        Assert.False(other.IsSucceeded);
    }
}
