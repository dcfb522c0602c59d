/*
 * Page served at /_download that builds a document from query-string values and shows it inline.
 * On initialisation it asks the injected organisation service to create the document once, off the
 * render thread, and keeps the result as a data URL. Rendering then picks one of three states: a
 * spinner while loading, an error alert when no contents were produced, and an embed element
 * otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy;
using Landarel.UI.Toast;

namespace Landarel.UI.Pages;

[Route("/_download")]
public class Download : ComponentBase
{
    [Parameter]
    [SupplyParameterFromQuery]
    public string DocBuilder { get; set; } = string.Empty;

    [Parameter]
    [SupplyParameterFromQuery]
    public int BedrijfId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public int DataSetId { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public int TemplateId { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_isLoading)
        {
            builder.AddMarkupContent(0, "<div class=\"spinner-border\"></div>");
            return;
        }

        // Reached when the creation failed or was skipped because DataSetId or TemplateId was
        // zero.
        if (string.IsNullOrWhiteSpace(_fileContents))
        {
            builder.AddMarkupContent(1, "<div class=\"alert alert-danger mb-3\" role=\"alert\">\r\n        Fout bij laden van gegevens.\r\n    </div>");
            return;
        }

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container vh-100");
        builder.OpenElement(4, "embed");
        builder.AddAttribute(5, "src", _fileContents);
        builder.AddAttribute(6, "style", "width: 100%; height: 80%;");
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await Task.Run(() =>
        {
            try
            {
                // query string values
                if (DataSetId != 0 && TemplateId != 0)
                {
                    // BedrijfId is not checked and is passed on even when zero; a blank DocBuilder
                    // falls back to the default builder.
                    var doc = _organisatieService.CreateDocument(
                        BedrijfId,
                        DataSetId,
                        TemplateId,
                        string.IsNullOrWhiteSpace(DocBuilder) ?
                            DefaultSettings.DocumentBuilder()
                            : DocBuilder);
                    // The content type and base64-encoded bytes form a data URL that the embed
                    // element loads directly.
                    _fileContents = $"data:{doc.ContentType};base64,{Convert.ToBase64String(doc.FileContents)}";
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, so _fileContents stays null and the error alert is
                // shown.
                ex.Log(_logger);
            }
        });
        // Cleared whether the task succeeded or not; the render after initialisation then leaves
        // the spinner state.
        _isLoading = false;
    }

    [Inject]
    private NavigationManager _navigationManager { get; set; } = default!;

    [Inject]
    private OrganisatieService _organisatieService { get; set; } = default!;

    [Inject]
    private ILogger<Download> _logger { get; set; } = default!;

    private bool _isLoading = true;

    private string? _fileContents;
}
