// Stand-in for the back-end service: stores copies of each company's assessments and of the measure
// matrix in memory, so only what is saved through it is kept.
using Landarel.Dto;

namespace Landarel.ServiceProxy;

public class RisicoService
{
    private readonly Dictionary<(int SoortId, int BedrijfId), RisicobeoordelingDto> _beoordelingen = [];
    private RisicoMaatregelBeoordelingDto? _matrix;

    public RisicobeoordelingDto? GetRisicobeoordeling(int soortId, int bedrijfId) =>
        _beoordelingen.TryGetValue((soortId, bedrijfId), out var beoordeling) ? Copy(beoordeling) : null;

    public RisicobeoordelingDto EditRisicobeoordeling(int bedrijfId, RisicobeoordelingDto beoordeling)
    {
        _beoordelingen[(beoordeling.SoortId, bedrijfId)] = Copy(beoordeling);
        return GetRisicobeoordeling(beoordeling.SoortId, bedrijfId)!;
    }

    public RisicoMaatregelBeoordelingDto? GetRisicoMaatregelBeoordelingsmatrix(int bedrijfId) =>
        _matrix == null ? null : Copy(_matrix);

    public RisicoMaatregelBeoordelingDto EditRisicoMaatregelBeoordelingsmatrix(RisicoMaatregelBeoordelingDto matrix)
    {
        _matrix = Copy(matrix);
        return Copy(_matrix);
    }

    private static RisicobeoordelingDto Copy(RisicobeoordelingDto beoordeling)
    {
        var copy = new RisicobeoordelingDto();
        copy.Reset(beoordeling);
        return copy;
    }

    private static RisicoMaatregelBeoordelingDto Copy(RisicoMaatregelBeoordelingDto matrix)
    {
        var copy = new RisicoMaatregelBeoordelingDto();
        copy.Reset(matrix);
        return copy;
    }
}
