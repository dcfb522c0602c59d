/*
 * Tests the recurrence editor. It edits either a task's default recurrence or a schedule's
 * recurrence, and it replaces the recurrence object with one of another type when the type choice
 * changes. The tests check the new object's type, its edited fields, the change events, and the
 * weekday bit mask.
 */
using Bunit;
using Landarel.Dto;
using Landarel.UI.Planning;

namespace Landarel.UI.Tests;

public class HerhalingTests : BunitContext
{
    [Fact]
    public void RecurrenceOfATaskIsEdited()
    {
        // The task starts weekly; choosing Dagelijks should put a new daily object in
        // StandaardHerhaling, whose Interval the number input then sets.
        var taak = new TaakDto { StandaardHerhaling = new WekelijkseHerhalingDto { Interval = 1, DagenVanDeWeek = 2 } };
        TaakDto? changed = null;
        var cut = Render<HerhalingComponent>(p => p.Add(f => f.Taak, taak).Add(f => f.TaakChanged, value => changed = value));

        cut.Find("input[value=Dagelijks]").Change("Dagelijks");
        cut.Find("input[type=number]").Change("3");
        var dagelijks = Assert.IsType<DagelijkseHerhalingDto>(taak.StandaardHerhaling);
        Assert.Same(taak, changed);
        Assert.Equal(3, dagelijks.Interval);

        cut.Find("input[value=Jaarlijks]").Change("Jaarlijks");
        // With the yearly type on its "dag" option, the first select is the month, so "7" sets
        // Maand to 7.
        cut.Find("input[value=dag]").Change("dag");
        cut.FindAll("select")[0].Change("7");
        var jaarlijks = Assert.IsType<JaarlijkseHerhalingDto>(taak.StandaardHerhaling);
        Assert.Equal(7, jaarlijks.Maand);
    }

    [Fact]
    public void TypeChoiceHandsTheMatchingRecurrenceToTheSchedule()
    {
        var planning = new TaakplanningDto { Herhaling = new MaandelijkseHerhalingDto { Interval = 1, DagVanDeMaand = 5 } };
        var raised = 0;
        var cut = Render<HerhalingComponent>(p => p.Add(f => f.Taakplanning, planning).Add(f => f.TaakplanningChanged, _ => raised++));
        // The original monthly object is kept so the test can check that the same instance comes
        // back later.
        var maandelijks = planning.Herhaling;

        cut.Find("input[value=relatief]").Change("relatief");
        Assert.IsType<RelatiefMaandelijkseHerhalingDto>(planning.Herhaling);
        cut.Find("input[value=dag]").Change("dag");
        // Returning to "dag" should restore this very object, not a new one, so its DagVanDeMaand
        // of 5 survives the switch.
        Assert.Same(maandelijks, planning.Herhaling);
        cut.Find("input[value=Wekelijks]").Change("Wekelijks");
        Assert.IsType<WekelijkseHerhalingDto>(planning.Herhaling);
        cut.Find("input[value=Wekelijks]").Change("Wekelijks");
        // Three changes raise the event: relatief, dag and the first Wekelijks. Picking Wekelijks
        // again raises nothing more.
        Assert.Equal(3, raised);
    }

    [Fact]
    public void WeekdayCheckBoxSetsAndClearsItsBit()
    {
        // Each weekday is the bit 1 << (int)DayOfWeek, so Sunday alone is 1.
        var wekelijks = new WekelijkseHerhalingDto { Interval = 1, DagenVanDeWeek = 1 << (int)DayOfWeek.Sunday };
        var cut = Render<HerhalingComponent>(p => p.Add(f => f.Taak, new TaakDto { StandaardHerhaling = wekelijks }));

        cut.Find($"input[type=checkbox][value='{(int)DayOfWeek.Wednesday}']").Change(true);
        // Checking Wednesday adds bit 3: 1 | 8 = 9. Clearing Sunday then leaves 8.
        Assert.Equal((1 << 0) | (1 << 3), wekelijks.DagenVanDeWeek);
        cut.Find($"input[type=checkbox][value='{(int)DayOfWeek.Sunday}']").Change(false);
        Assert.Equal(1 << 3, wekelijks.DagenVanDeWeek);
    }

    [Fact]
    public void NeitherOrBothBoundIsAnError()
    {
        // Binding neither Taak nor Taakplanning, or binding both, should throw.
        Assert.Throws<Exception>(() => Render<HerhalingComponent>());
        Assert.Throws<Exception>(() => Render<HerhalingComponent>(p => p.Add(f => f.Taak, new TaakDto()).Add(f => f.Taakplanning, new TaakplanningDto())));
    }
}
