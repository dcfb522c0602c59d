using Bunit;
using Landarel.UI.Search;

namespace Landarel.UI.Tests;

public class SearchTests : BunitContext
{
    [Fact]
    public void StaticSearchOffersSortedOptionsAndReportsEveryKeystroke()
    {
        var reported = new List<string>();
        var cut = Render<StaticSearch>(p => p.Add(f => f.Options, ["Slecht", "Goed", "Matig"]).Add(f => f.SearchForChanged, reported.Add));

        cut.Find("input").Input("M");
        cut.Find("input").Input("Ma");

        Assert.Equal(["Goed", "Matig", "Slecht"], cut.FindAll("option").Select(f => f.GetAttribute("value")));
        Assert.Equal(["M", "Ma"], reported);
    }
}
