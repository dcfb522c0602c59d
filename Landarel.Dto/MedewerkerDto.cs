namespace Landarel.Dto;

/// <summary>
/// An employee of a company.
/// </summary>
public class MedewerkerDto
{
    public int Id { get; set; }

    public string Naam { get; set; } = string.Empty;

    /// <summary>
    /// The employee's user identity; the value that employee fields of a container data set store.
    /// The employee column of a table data set stores the employee's Id in IntValue.
    /// </summary>
    public string Subject { get; set; } = string.Empty;
}
