/*
 * Checks that the dynamic search runs only for what is typed, trimmed, and that the static search
 * sorts its options and reports each input.
 */
using Bunit;
using Landarel.UI.Search;

namespace Landarel.UI.Tests;

public class SearchTests : BunitContext
{
    [Fact]
    public void DynamicSearchSearchesForWhatIsTyped()
    {
        var searched = new List<string>();
        var cut = Render<DynamicSearch>(p => p.Add(f => f.OnSearch, args =>
        {
            searched.Add(args.SearchFor);
            args.SearchResult = [$"{args.SearchFor} 2", $"{args.SearchFor} 1"];
        }));

        // "an" should not start a search. " ann " is trimmed and searched once.
        cut.Find("input").Input("an");
        cut.Find("input").Input(" ann ");

        Assert.Equal(["ann"], searched);
        // The results come back in descending order and are expected to be shown sorted.
        Assert.Equal(["ann 1", "ann 2"], cut.FindAll("option").Select(f => f.GetAttribute("value")));
    }

    [Fact]
    public void StaticSearchOffersSortedOptionsAndReportsEveryKeystroke()
    {
        var reported = new List<string>();
        var cut = Render<StaticSearch>(p => p.Add(f => f.Options, ["Slecht", "Goed", "Matig"]).Add(f => f.SearchForChanged, reported.Add));

        cut.Find("input").Input("M");
        cut.Find("input").Input("Ma");

        // The options are given unsorted and are expected in alphabetical order, while each
        // keystroke is reported.
        Assert.Equal(["Goed", "Matig", "Slecht"], cut.FindAll("option").Select(f => f.GetAttribute("value")));
        Assert.Equal(["M", "Ma"], reported);
    }
}
