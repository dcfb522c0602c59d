/*
 * Checks that the checkbox list spreads its options over columns and adds or removes a key in the
 * bound list on each change.
 */
using Bunit;

namespace Landarel.UI.Tests;

public class MultiColumnCheckboxSelectTests : BunitContext
{
    [Fact]
    public void CheckingAddsAndUncheckingRemovesTheKey()
    {
        var value = new List<int> { 2 };
        var raised = 0;
        var options = new Dictionary<int, string> { [1] = "Brief", [2] = "Rapport", [3] = "Offerte" };
        var cut = Render<MultiColumnCheckboxSelect>(p => p.Add(f => f.Options, options).Add(f => f.ColumnCount, 2).Add(f => f.Value, value).Add(f => f.ValueChanged, _ => raised++));

        // Three options in two columns are expected to give two checkboxes, then one.
        Assert.Equal([2, 1], cut.FindAll(".flex-grow-1").Select(f => f.QuerySelectorAll("input").Length));
        cut.FindAll("input")[2].Change(true);
        cut.FindAll("input")[1].Change(false);

        // Checking key 3 and unchecking key 2 leaves [3], and each change raises ValueChanged
        // once.
        Assert.Equal([3], value);
        Assert.Equal(2, raised);
    }
}
