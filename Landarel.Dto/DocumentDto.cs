namespace Landarel.Dto;

/// <summary>
/// A document built from a data set and a template.
/// </summary>
public class DocumentDto
{
    public string ContentType { get; set; } = string.Empty;

    public byte[] FileContents { get; set; } = [];
}
