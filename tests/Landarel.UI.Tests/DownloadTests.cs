/*
 * Renders the download page at a given query and checks its result: either the built document
 * embedded as a base64 data URL, or an error box when an id is missing or the build fails. The
 * page reads its ids from the current address, so each render navigates before rendering.
 */
using System.Text;
using Bunit;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Templates;
using Landarel.UI.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Landarel.UI.Tests;

public class DownloadTests : LandarelContext
{
    private IRenderedComponent<Download> RenderPage(string query)
    {
        // Navigation comes first so the page sees the query on its first render.
        Services.GetRequiredService<NavigationManager>().NavigateTo("/_download" + query);
        var cut = Render<Download>();
        // Waiting until the spinner is gone means loading has ended, whether it succeeded or
        // failed.
        cut.WaitForAssertion(() => Assert.DoesNotContain("spinner-border", cut.Markup));
        return cut;
    }

    [Fact]
    public void BuiltDocumentIsShown()
    {
        Templates.Templates.Add(new TemplateDto { Id = 2, Name = "Brief" });
        Organisatie.DataSets.Add(new ContainerSetDto { Id = 40, Children = [new() { StringValue = "Landarel BV" }] });

        var src = RenderPage("?DataSetId=40&TemplateId=2&BedrijfId=0").Find("embed").GetAttribute("src")!;

        Assert.StartsWith("data:text/plain;base64,", src);
        // The built text is expected to be the template name followed by the set's string values,
        // one per line. Line endings are normalised so the check does not depend on the platform.
        Assert.Equal("Brief\nLandarel BV\n", Encoding.UTF8.GetString(Convert.FromBase64String(src.Split(',')[1])).ReplaceLineEndings("\n"));
    }

    [Fact]
    public void MissingIdsOrAFailingBuildShowTheErrorBox()
    {
        Templates.Templates.Add(new TemplateDto { Id = 2, Name = "Brief" });
        // A data set with Id 0 exists, so only the page's own check of the ids refuses this request.
        Organisatie.DataSets.Add(new ContainerSetDto { Id = 0 });
        // This query has no DataSetId.
        Assert.Contains("Fout bij laden van gegevens.", RenderPage("?TemplateId=2").Markup);
        // This query names data set 99, which was never added, so the build cannot succeed.
        Assert.Contains("Fout bij laden van gegevens.", RenderPage("?DataSetId=99&TemplateId=2").Markup);
    }
}
