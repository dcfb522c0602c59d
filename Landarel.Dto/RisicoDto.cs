using System.ComponentModel;

namespace Landarel.Dto;

/// <summary>
/// The likelihood of a risk, from 1 (lowest) to 5.
/// </summary>
public enum KansWaarde
{
    [Description("Zeer klein")] ZeerKlein = 1,
    [Description("Klein")] Klein = 2,
    [Description("Gemiddeld")] Gemiddeld = 3,
    [Description("Groot")] Groot = 4,
    [Description("Zeer groot")] ZeerGroot = 5,
}

/// <summary>
/// The impact of a risk, from 1 (lowest) to 5.
/// </summary>
public enum ImpactWaarde
{
    [Description("Zeer gering")] ZeerGering = 1,
    [Description("Gering")] Gering = 2,
    [Description("Matig")] Matig = 3,
    [Description("Ernstig")] Ernstig = 4,
    [Description("Zeer ernstig")] ZeerErnstig = 5,
}

/// <summary>
/// A category of risks.
/// </summary>
public class RisicosoortDto
{
    public int Id { get; set; }
}

/// <summary>
/// A company's assessment of one risk category: a text for each likelihood and each impact.
/// </summary>
public class RisicobeoordelingDto
{
    public int SoortId { get; set; }

    public Dictionary<KansWaarde, string> Kansbeoordelingen { get; set; } = [];

    public Dictionary<ImpactWaarde, string> Impactbeoordelingen { get; set; } = [];

    /// <summary>
    /// Copies the state of <paramref name="other"/> into this instance.
    /// </summary>
    public void Reset(RisicobeoordelingDto other)
    {
        SoortId = other.SoortId;
        Kansbeoordelingen = new(other.Kansbeoordelingen);
        Impactbeoordelingen = new(other.Impactbeoordelingen);
    }
}

/// <summary>
/// The measure matrix: how risks are handled in each band of risk scores (likelihood x impact).
/// </summary>
public class RisicoMaatregelBeoordelingDto
{
    public List<RisicoMaatregelAfhandelingDto> Afhandelingen { get; set; } = [];

    /// <summary>
    /// Copies the state of <paramref name="other"/>, its bands included, into this instance.
    /// </summary>
    public void Reset(RisicoMaatregelBeoordelingDto other)
    {
        Afhandelingen = other.Afhandelingen.Select(f => new RisicoMaatregelAfhandelingDto
        {
            VanRisicoScore = f.VanRisicoScore,
            TmRisicoScore = f.TmRisicoScore,
            MaatregelVereist = f.MaatregelVereist,
            Toelichting = f.Toelichting,
        }).ToList();
    }
}

/// <summary>
/// One band of risk scores, from VanRisicoScore up to and including TmRisicoScore.
/// </summary>
public class RisicoMaatregelAfhandelingDto
{
    public int VanRisicoScore { get; set; }

    public int TmRisicoScore { get; set; }

    public bool MaatregelVereist { get; set; }

    public string Toelichting { get; set; } = string.Empty;
}
