using Bunit;
using Landarel.ServiceProxy;
using Landarel.ServiceProxy.Documents;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace Landarel.UI.Tests;

/// <summary>
/// Registers the back-end stand-ins as services and answers the JavaScript calls that the
/// components make, as the example host does.
/// </summary>
public abstract class LandarelContext : BunitContext
{
    protected TemplateService Templates { get; } = new();
    protected OrganisatieService Organisatie { get; }
    protected RisicoService Risico { get; } = new();

    protected LandarelContext()
    {
        // Loading and saving run in the background; a busy machine may take longer than the default.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        Organisatie = new OrganisatieService(Templates);
        Services.AddSingleton(Templates);
        Services.AddSingleton(new DataModelService());
        Services.AddSingleton(Organisatie);
        Services.AddSingleton(Risico);
        JSInterop.SetupVoid("showToast", _ => true);
        JSInterop.SetupVoid("open", _ => true);
    }

    /// <summary>
    /// Finds and acts in one step on the renderer's thread, so that a render caused by a
    /// component's background loading or saving cannot come between the two.
    /// </summary>
    protected static void Act<TComponent>(IRenderedComponent<TComponent> cut, Action action)
        where TComponent : IComponent
    {
        cut.InvokeAsync(action).GetAwaiter().GetResult();
    }
}
