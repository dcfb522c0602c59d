namespace Landarel.Dto;

/// <summary>
/// A task, with the recurrence it gets by default.
/// </summary>
public class TaakDto
{
    public HerhalingDto? StandaardHerhaling { get; set; }
}

/// <summary>
/// A schedule of a task, with its own recurrence.
/// </summary>
public class TaakplanningDto
{
    public HerhalingDto? Herhaling { get; set; }
}
