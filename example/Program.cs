using System.Globalization;
using Landarel.ServiceProxy;
using Landarel.ServiceProxy.Documents;
using Landarel.UI.Example;
using Landarel.UI.Example.Components;

// The calling app runs in Dutch, so weekday and month names are Dutch too.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("nl-NL");
var builder = WebApplication.CreateBuilder(args);
// Serves the framework's script from the build output, also outside Development.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

// The back-end stand-ins, filled with the sample.
var templates = new TemplateService();
templates.Templates.AddRange(Sample.Templates);
var organisatie = new OrganisatieService(templates);
organisatie.Medewerkers.AddRange(Sample.Medewerkers);
organisatie.DataSets.AddRange([Sample.TableSet, Sample.ContainerSet]);
var risico = new RisicoService();
risico.EditRisicoMaatregelBeoordelingsmatrix(Sample.Maatregelmatrix);
builder.Services.AddSingleton(templates).AddSingleton(new DataModelService()).AddSingleton(organisatie).AddSingleton(risico);

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Landarel.UI.Pages.Download).Assembly);
app.Run();
