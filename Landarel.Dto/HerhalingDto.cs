namespace Landarel.Dto;

/// <summary>
/// The base of every kind of recurrence. Interval counts the days, weeks, months or years between
/// two occurrences.
/// </summary>
public abstract class HerhalingDto
{
    public int Interval { get; set; }
}

public class DagelijkseHerhalingDto : HerhalingDto
{
    public bool IedereWerkdag { get; set; }
}

public class WekelijkseHerhalingDto : HerhalingDto
{
    /// <summary>
    /// A bit mask: bit n stands for <see cref="DayOfWeek"/> n, with Sunday as bit 0.
    /// </summary>
    public int DagenVanDeWeek { get; set; }
}

public class MaandelijkseHerhalingDto : HerhalingDto
{
    public int DagVanDeMaand { get; set; }
}

public class RelatiefMaandelijkseHerhalingDto : HerhalingDto
{
    public DayOfWeek DagVanDeWeek { get; set; }

    /// <summary>
    /// 1 to 4 for the first to the fourth such weekday of the month, 5 for the last.
    /// </summary>
    public int Week { get; set; }
}

public class JaarlijkseHerhalingDto : HerhalingDto
{
    public int DagVanDeMaand { get; set; }

    public int Maand { get; set; }
}

public class RelatiefJaarlijkseHerhalingDto : HerhalingDto
{
    public DayOfWeek DagVanDeWeek { get; set; }

    public int Maand { get; set; }

    public int Week { get; set; }
}
