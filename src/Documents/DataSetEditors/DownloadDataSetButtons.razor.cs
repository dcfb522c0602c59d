/*
 * Lets the user download the bound data set rendered with a chosen template, by calling the
 * browser's window.open through JS interop. The relative "_download" URL carries the data set id,
 * template id and BedrijfId as query parameters, and the result opens in a new tab.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Landarel.Dto.Documents.Data;
using Landarel.Dto.Documents.Templates;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy;

namespace Landarel.UI.Documents.DataSetEditors;

public partial class DownloadDataSetButtons
{
    [Parameter]
    public int BedrijfId { get; set; }
    
    [Inject]
    IJSRuntime _jsRuntime { get; set; } = default!;
    
    [Inject]
    OrganisatieService _organisatieService { get; set; } = default!;
    
    [Inject]
    ILogger<DownloadDataSetButtons> _logger { get; set; } = default!;

    [Parameter]
    public DataSetDto? DataSet { get; set; }

    [Parameter]
    public ICollection<TemplateDto>? Templates { get; set; }

    public async void Download(TemplateDto template)
    {
        // With no data set there is no id for the URL, so the click is ignored.
        if (DataSet == null)
            return;

        try
        {
            await _jsRuntime.InvokeVoidAsync(
                  "open", $"_download?DataSetId={DataSet.Id}&TemplateId={template.Id}&BedrijfId={BedrijfId}", "_blank");
        }
        catch (Exception ex)
        {
            // Download is async void, so an uncaught exception here would never reach the caller;
            // it is logged instead.
            ex.Log(_logger);
        }
    }

    bool _isDownloading;
}
