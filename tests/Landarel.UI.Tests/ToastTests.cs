/*
 * Checks that an error shown in the toast raises the JavaScript toast call and fills the header,
 * message and icon.
 */
using Bunit;
using Landarel.UI.Toast;

namespace Landarel.UI.Tests;

public class ToastTests : LandarelContext
{
    [Fact]
    public void ErrorIsShownInTheToast()
    {
        var cut = Render<ToastComponent>();

        // ShowError runs on the renderer's thread because it changes component state.
        cut.InvokeAsync(() => cut.Instance.ShowError(new InvalidOperationException("Opslaan mislukt")));

        cut.WaitForAssertion(() => Assert.Single(JSInterop.Invocations, f => f.Identifier == "showToast"));
        Assert.Equal("Fout", cut.Find("strong").TextContent);
        Assert.Equal("Opslaan mislukt", cut.Find(".toast-body").TextContent);
        Assert.Equal("bi-x-circle", cut.Find(".toast-header i").ClassName);
    }
}
