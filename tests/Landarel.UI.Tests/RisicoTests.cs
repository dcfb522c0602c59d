/*
 * Tests the risk components against the risk service registered in LandarelContext. One part
 * covers assessment texts per risk type and company. The other covers the measure matrix, whose
 * score bands are shown coloured and edited with sliders, checkboxes and text. Saves run in the
 * background, so checks on the service retry with WaitForAssertion.
 */
using Bunit;
using Landarel.Dto;
using Landarel.UI.Risicos;

namespace Landarel.UI.Tests;

public class RisicoTests : LandarelContext
{
    /// <summary>
    /// One band covers scores from van to tm and is shown as "van - tm".
    /// </summary>
    private static RisicoMaatregelAfhandelingDto Band(int van, int tm, string toelichting = "") =>
        new() { VanRisicoScore = van, TmRisicoScore = tm, Toelichting = toelichting };

    /// <summary>
    /// Renders the matrix in edit mode and waits until its sliders are present before the test acts
    /// on them.
    /// </summary>
    private IRenderedComponent<RisicoMaatregelBeoordelingComponent> RenderEditable()
    {
        var cut = Render<RisicoMaatregelBeoordelingComponent>(p => p.Add(f => f.ReadOnly, false));
        cut.WaitForElements(".e-slider");
        return cut;
    }

    [Fact]
    public void AssessmentTextsAreSavedOnChange()
    {
        var cut = Render<RisicoBeoordelingComponent>(p => p.Add(f => f.Risicosoort, new RisicosoortDto { Id = 3 }));

        cut.WaitForElement("input[placeholder='Klein']");
        Act(cut, () => cut.Find("input[placeholder='Klein']").Change("Komt zelden voor"));
        // With no BedrijfId given, the assessment is stored under company 0.
        cut.WaitForAssertion(() => Assert.Equal("Komt zelden voor", Risico.GetRisicobeoordeling(3, 0)?.Kansbeoordelingen[KansWaarde.Klein]));
        Act(cut, () => cut.Find("input[placeholder='Ernstig']").Change("Letsel"));
        cut.WaitForAssertion(() => Assert.Equal("Letsel", Risico.GetRisicobeoordeling(3, 0)?.Impactbeoordelingen[ImpactWaarde.Ernstig]));

        // A newly rendered component is expected to load the saved text back into the field.
        var again = Render<RisicoBeoordelingComponent>(p => p.Add(f => f.Risicosoort, new RisicosoortDto { Id = 3 }));
        again.WaitForAssertion(() => Assert.Equal("Komt zelden voor", again.Find("input[placeholder='Klein']").GetAttribute("value")));

        // Another company starts blank and saves its own assessment.
        var other = Render<RisicoBeoordelingComponent>(p => p.Add(f => f.BedrijfId, 7).Add(f => f.Risicosoort, new RisicosoortDto { Id = 3 }));
        other.WaitForAssertion(() => Assert.Equal("", other.Find("input[placeholder='Klein']").GetAttribute("value")));
        Act(other, () => other.Find("input[placeholder='Klein']").Change("Vaak"));
        other.WaitForAssertion(() => Assert.Equal("Vaak", Risico.GetRisicobeoordeling(3, 7)?.Kansbeoordelingen[KansWaarde.Klein]));
        // Company 7's save must leave company 0's text unchanged.
        Assert.Equal("Komt zelden voor", Risico.GetRisicobeoordeling(3, 0)!.Kansbeoordelingen[KansWaarde.Klein]);
    }

    [Fact]
    public void MatrixIsShownAndItsBandsAreSaved()
    {
        Risico.EditRisicoMaatregelBeoordelingsmatrix(new() { Afhandelingen = [Band(1, 4, "Accepteren"), Band(5, 25, "Ingrijpen")] });
        var view = Render<RisicoMaatregelBeoordelingComponent>();
        view.WaitForElements("table.risicomaatregelbeoordeling td[style]");
        // Score 4 lies in the first band and score 5 in the second, and each band's cells carry
        // that band's colour.
        Assert.Equal("background-color: #92d050;", view.FindAll("td").First(f => f.TextContent == "4").GetAttribute("style"));
        Assert.Equal("background-color: #ffff00;", view.FindAll("td").First(f => f.TextContent == "5").GetAttribute("style"));
        Assert.Contains("Accepteren", view.Find("table.risicomaatregelbeoordeling").TextContent);

        // Each change is made in a newly loaded component, once the previous save is stored.
        var edit = RenderEditable();
        // The second input of the first slider is its upper bound, so 6 becomes the first band's
        // TmRisicoScore.
        Act(edit, () => edit.FindAll(".e-slider")[0].QuerySelectorAll("input")[1].Change("6"));
        edit.WaitForAssertion(() => Assert.Equal(6, Risico.GetRisicoMaatregelBeoordelingsmatrix(0)!.Afhandelingen[0].TmRisicoScore));
        edit = RenderEditable();
        Act(edit, () => edit.FindAll(".e-checkbox-wrapper input")[0].Change(true));
        edit.WaitForAssertion(() => Assert.True(Risico.GetRisicoMaatregelBeoordelingsmatrix(0)!.Afhandelingen[0].MaatregelVereist));
        edit = RenderEditable();
        Act(edit, () => edit.FindAll("input[placeholder='Toelichting']")[1].Change("Direct ingrijpen"));
        edit.WaitForAssertion(() => Assert.Equal("Direct ingrijpen", Risico.GetRisicoMaatregelBeoordelingsmatrix(0)!.Afhandelingen[1].Toelichting));
        // The last band's upper bound is expected to be disabled.
        Assert.True(edit.FindAll(".e-slider")[1].QuerySelectorAll("input")[1].HasAttribute("disabled"));
    }

    [Fact]
    public void AtMostFourBandsAreColouredInOrderOfTheirLowerBound()
    {
        // Five bands are given out of order.
        Risico.EditRisicoMaatregelBeoordelingsmatrix(new() { Afhandelingen = [Band(10, 15), Band(1, 4), Band(20, 25), Band(5, 9), Band(16, 19)] });

        var cut = Render<RisicoMaatregelBeoordelingComponent>();

        var bands = cut.WaitForElements("table.risicomaatregelbeoordeling td[style]");
        // Sorted by lower bound, only the first four bands get a coloured cell; 20 - 25 gets none.
        Assert.Equal(["1 - 4", "5 - 9", "10 - 15", "16 - 19"], bands.Select(f => f.TextContent));
        // The colour is taken from each style after ": " with the trailing ";" removed.
        Assert.Equal(["#92d050", "#ffff00", "#ffc000", "#ff0000"], bands.Select(f => f.GetAttribute("style")!.Split(": ")[1].TrimEnd(';')));
    }
}
