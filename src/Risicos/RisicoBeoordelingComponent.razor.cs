/*
 * Shows one risk type's likelihood and impact assessments for one company as rows of text boxes,
 * one row per enum value, and saves every edit straight back through the risk service. When the
 * company or risk type changes, OnParametersSetAsync loads the stored assessment in the
 * background. If none is stored, it builds a blank one. Each text box change writes into the held
 * assessment and sends the whole object to the service. A successful reply is then passed to Reset
 * on that same instance. Nothing renders until both the risk type parameter and a loaded
 * assessment are present.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Landarel.Dto;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy;
using Syncfusion.Blazor.Inputs;

namespace Landarel.UI.Risicos
{
    public class RisicoBeoordelingComponent : ComponentBase
    {
        /// <summary>
        /// Assessment being edited. It is null while loading, when no risk type is set, or after a
        /// failed fetch, and the render method then emits nothing.
        /// </summary>
        private RisicobeoordelingDto? _risicobeoordeling;
        /// <summary>
        /// Risk type id of the last load request, with 0 standing for no risk type. Together with
        /// the company id below it, it lets repeated parameter sets for the same pair skip a
        /// refetch.
        /// </summary>
        private int _risicosoortId;
        private int _bedrijfId;
        [Parameter]
        public int BedrijfId { get; set; }
        [Parameter]
        public RisicosoortDto? Risicosoort { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Risicosoort != null && _risicobeoordeling != null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "mb-3");
                builder.AddMarkupContent(2, "<h3>Beoordeling van kansen</h3>");
                // Rows follow the order Enum.GetValues returns. A value with no key in the
                // dictionary shows an empty text box instead of failing.
                foreach (var waarde in Enum.GetValues<KansWaarde>())
                {
                    var tekst = _risicobeoordeling.Kansbeoordelingen.TryGetValue(waarde, out var bestaand) ? bestaand : string.Empty;
                    // The sequence numbers are constants reused on every iteration. Each iteration
                    // emits the same element structure, so Blazor's diffing matches rows position
                    // by position.
                    builder.OpenElement(3, "div");
                    builder.AddAttribute(4, "class", "container-fluid mb-3");
                    builder.OpenElement(5, "div");
                    builder.AddAttribute(6, "class", "row");
                    builder.OpenElement(7, "div");
                    builder.AddAttribute(8, "class", "col-1");
                    builder.OpenElement(9, "span");
                    builder.OpenElement(10, "b");
                    builder.AddContent(11, waarde.GetDescription());
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(12, "\r\n                    ");
                    builder.OpenElement(13, "div");
                    builder.AddAttribute(14, "class", "col");
                    builder.OpenComponent<SfTextBox>(15);
                    builder.AddComponentParameter(16, "Value", tekst);
                    builder.AddComponentParameter(17, "Placeholder", waarde.GetDescription());
                    builder.AddComponentParameter(18, "FloatLabelType", FloatLabelType.Never);
                    // The lambda captures the foreach variable, which is fresh per iteration, so
                    // each text box updates only its own enum key.
                    builder.AddComponentParameter(19, "OnChange", EventCallback.Factory.Create<ChangeEventArgs>(this, args => OnChangeKansBeoordeling(waarde, args)));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                // Closes the outer likelihood section div that was opened before the loop.
                builder.CloseElement();
                builder.AddMarkupContent(20, "\r\n    ");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "mb-3");
                builder.AddMarkupContent(23, "<h3>Beoordeling van impact</h3>");
                // Mirrors the likelihood loop above but reads the impact dictionary and has its
                // own sequence range.
                foreach (var waarde in Enum.GetValues<ImpactWaarde>())
                {
                    var tekst = _risicobeoordeling.Impactbeoordelingen.TryGetValue(waarde, out var bestaand) ? bestaand : string.Empty;
                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, "class", "container-fluid mb-3");
                    builder.OpenElement(26, "div");
                    builder.AddAttribute(27, "class", "row");
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", "col-1");
                    builder.OpenElement(30, "span");
                    builder.OpenElement(31, "b");
                    builder.AddContent(32, waarde.GetDescription());
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(33, "\r\n                    ");
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "col");
                    builder.OpenComponent<SfTextBox>(36);
                    builder.AddComponentParameter(37, "Value", tekst);
                    builder.AddComponentParameter(38, "Placeholder", waarde.GetDescription());
                    builder.AddComponentParameter(39, "FloatLabelType", FloatLabelType.Never);
                    builder.AddComponentParameter(40, "OnChange", EventCallback.Factory.Create<ChangeEventArgs>(this, args => OnChangeImpactBeoordeling(waarde, args)));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }

        protected override async Task OnParametersSetAsync()
        {
            // A null risk type counts as id 0. For example, going from type 5 to null with the
            // same company clears the assessment and skips the fetch. Setting null again later
            // does nothing, because 0 already matches.
            if ((Risicosoort?.Id ?? 0) != _risicosoortId || BedrijfId != _bedrijfId)
            {
                _bedrijfId = BedrijfId;
                _risicosoortId = Risicosoort?.Id ?? 0;
                // Cleared before the await so the previous pair's assessment is not shown or
                // edited while the new one loads.
                _risicobeoordeling = null;
                if (_risicosoortId != 0)
                {
                    // The service call is synchronous, so it runs off the render thread. On an
                    // exception the field stays null and the section renders nothing; the error is
                    // only logged. A fetch for a pair that has since been replaced is dropped.
                    var risicosoortId = _risicosoortId;
                    // Frozen copies of the pair for this request. The fields can change if new
                    // parameters arrive while the service call runs.
                    var bedrijfId = _bedrijfId;
                    await Task.Run(() =>
                    {
                        try
                        {
                            var beoordeling = _risicoService.GetRisicobeoordeling(risicosoortId, bedrijfId);
                            if (beoordeling == null)
                            {
                                // Blank assessment with only SoortId set and an empty string for
                                // every enum value. Every key therefore exists before the first
                                // edit is sent.
                                beoordeling = new RisicobeoordelingDto { SoortId = risicosoortId };
                                foreach (var waarde in Enum.GetValues<KansWaarde>())
                                {
                                    beoordeling.Kansbeoordelingen[waarde] = string.Empty;
                                }
                                foreach (var waarde in Enum.GetValues<ImpactWaarde>())
                                {
                                    beoordeling.Impactbeoordelingen[waarde] = string.Empty;
                                }
                            }
                            if (risicosoortId == _risicosoortId && bedrijfId == _bedrijfId)
                            {
                                _risicobeoordeling = beoordeling;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.Log(_logger);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Sends the full assessment with the current company id to the service. It returns the
        /// service's result, or null when the call throws. The exception is logged rather than
        /// rethrown.
        /// </summary>
        private async Task<RisicobeoordelingDto?> UpdateBeoordeling(RisicobeoordelingDto risicobeoordeling)
        {
            RisicobeoordelingDto? result = null;
            await Task.Run(() =>
            {
                try
                {
                    result = _risicoService.EditRisicobeoordeling(_bedrijfId, risicobeoordeling);
                }
                catch (Exception e)
                {
                    e.Log(_logger);
                }
            });
            return result;
        }

        private async Task OnChangeKansBeoordeling(KansWaarde waarde, ChangeEventArgs args)
        {
            if (_risicobeoordeling != null)
            {
                // A null input value is stored as an empty string. The local dictionary is changed
                // before the save, so a failed save leaves the edit visible in memory but not
                // stored.
                _risicobeoordeling.Kansbeoordelingen[waarde] = args.Value?.ToString() ?? string.Empty;
                var result = await UpdateBeoordeling(_risicobeoordeling);
                if (result != null)
                {
                    // On success the reply is applied through Reset on the held instance rather
                    // than by replacing the field. Any reference to that object therefore stays
                    // current. On null nothing is reset.
                    _risicobeoordeling.Reset(result);
                }
            }
        }

        private async Task OnChangeImpactBeoordeling(ImpactWaarde waarde, ChangeEventArgs args)
        {
            if (_risicobeoordeling != null)
            {
                // Same flow as the likelihood handler, applied to the impact dictionary.
                _risicobeoordeling.Impactbeoordelingen[waarde] = args.Value?.ToString() ?? string.Empty;
                var result = await UpdateBeoordeling(_risicobeoordeling);
                if (result != null)
                {
                    _risicobeoordeling.Reset(result);
                }
            }
        }

        /// <summary>
        /// Service used both to load the assessment and to save each edit.
        /// </summary>
        [Inject]
        private RisicoService _risicoService { get; set; } = default!;
        [Inject]
        private ILogger<RisicoBeoordelingComponent> _logger { get; set; } = default!;
    }
}
