/*
 * Loads a company's risk-measure assessment matrix from RisicoService, turns its handling entries
 * into colored score-range rows for sliders, and saves the whole matrix back whenever a slider
 * changes. OnInitializedAsync computes the score bounds from the KansWaarde and ImpactWaarde
 * enums, then loads. OnParametersSetAsync reloads only when BedrijfId changes. Each row's Value
 * reads and writes the wrapped handling DTO, so slider edits land in the matrix that is sent on
 * save. Service calls run inside Task.Run, and exceptions are logged rather than rethrown.
 */
using System;

using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Blazor.Inputs;
using Landarel.Dto;
using Microsoft.Extensions.Logging;
using Landarel.Framework.Extensions;
using Landarel.ServiceProxy;

namespace Landarel.UI.Risicos
{
    public partial class RisicoMaatregelBeoordelingComponent
    {
        [Inject]
        private RisicoService _risicoService { get; set; }

        [Inject]
        private ILogger<RisicoMaatregelBeoordelingComponent> _logger { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; } = true;

        private List<RangeData> _data = new();
        /// <summary>
        /// One slider slot per color, so four slots.
        /// </summary>
        private SfSlider<int[]>[] _sliders = new SfSlider<int[]>[_kleuren.Length];

        private RisicoMaatregelBeoordelingDto _afhandelingMatrix = null!;
        /// <summary>
        /// Last company id loaded. It starts at 0, so a nonzero BedrijfId causes a load in
        /// OnParametersSetAsync.
        /// </summary>
        private int _bedrijfId = 0;

        /// <summary>
        /// Colors are handed out by rank of VanRisicoScore, lowest range first, which also caps the
        /// rows at four.
        /// </summary>
        private static readonly string[] _kleuren = ["#92d050", "#ffff00", "#ffc000", "#ff0000"];
        /// <summary>
        /// These bounds are static, so they are shared by all instances and recomputed on each
        /// initialization.
        /// </summary>
        private static int _minValue = 0;
        private static int _maxValue = 0;

        private class RangeData
        {
            public RisicoMaatregelAfhandelingDto Afhandeling { get; set; }
            public string Kleur { get; private set; }

            public int[] Value
            {
                get => [Afhandeling.VanRisicoScore, Afhandeling.TmRisicoScore];
                // Expects at least two elements, lower bound first, and writes them into the
                // wrapped DTO.
                set
                {
                    Afhandeling.VanRisicoScore = value[0];
                    Afhandeling.TmRisicoScore = value[1];
                }
            }

            public RangeData(RisicoMaatregelAfhandelingDto vorigeAfhandeling, RisicoMaatregelAfhandelingDto afhandeling, string kleur)
            {
                Afhandeling = afhandeling;
                Kleur = kleur;
            }
        }

        [Parameter]
        public int BedrijfId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Bounds are products of the extreme enum values. For example, if the largest values
            // are 5 and 4, the maximum is 20. The minimum is kept at least 1 and the maximum at
            // least the minimum.
            _minValue = Int32.Max(1, (int)Enum.GetValues<KansWaarde>().Min(f => f) * (int)Enum.GetValues<ImpactWaarde>().Min(f => f));
            _maxValue = Int32.Max(_minValue, (int)Enum.GetValues<KansWaarde>().Max(f => f) * (int)Enum.GetValues<ImpactWaarde>().Max(f => f));
            await Init();
        }

        protected override async Task OnParametersSetAsync()
        {
            if (BedrijfId != _bedrijfId)
            {
                _bedrijfId = BedrijfId;
                await Init();
            }
        }

        private async Task Init()
        {
            // Cleared first, so a failed or empty load shows no rows from the previous company.
            _afhandelingMatrix = null!;
            _data = [];

            await Task.Run(() =>
            {
                try
                {
                    _afhandelingMatrix = _risicoService.GetRisicoMaatregelBeoordelingsmatrix(_bedrijfId);

                    if (_afhandelingMatrix is not null)
                    {
                        _data = BuildDataModel(_afhandelingMatrix);
                    }
                }
                catch (Exception e)
                {
                    e.Log(_logger);
                }
            });
        }

        private List<RangeData> BuildDataModel(RisicoMaatregelBeoordelingDto afhandelingMatrix)
        {
            RisicoMaatregelAfhandelingDto[] dataModel = afhandelingMatrix.Afhandelingen.OrderBy(f => f.VanRisicoScore).ToArray();

            List<RangeData> data = [];

            // With six handlings only four rows are built; with two, two rows.
            for (int i = 0; i < Int32.Min(_kleuren.Length, dataModel.Length); i++)
            {
                // The previous entry in sorted order, or null for the first row.
                RisicoMaatregelAfhandelingDto? vorige = (i - 1 >= 0 && i - 1 < dataModel.Length ? dataModel[i - 1] : null)!;
                var afhandeling = dataModel[i];
                data.Add(new RangeData(vorige, afhandeling, _kleuren[i]));
            }

            return data;
        }

        private async Task UpdateRisicoMaatregelBeoordeling()
        {
            if (_afhandelingMatrix is not null)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        var result = _risicoService.EditRisicoMaatregelBeoordelingsmatrix(_afhandelingMatrix);

                        // Reset is called with the service result on the same object the rows
                        // wrap.
                        _afhandelingMatrix.Reset(result);
                    }
                    catch (Exception e)
                    {
                        e.Log(_logger);
                    }
                });

                // Rebuilt even when the save threw, which re-sorts the rows by their current lower
                // bounds.
                _data = BuildDataModel(_afhandelingMatrix);
            }
        }

        /// <summary>
        /// The event arguments are not read; every change saves the entire matrix.
        /// </summary>
        private async Task OnSliderChanged(SliderChangeEventArgs<int[]> args)
        {
            await UpdateRisicoMaatregelBeoordeling();
        }
    }
}
