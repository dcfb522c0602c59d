// Stand-in for the back-end service: holds the templates it is given, in memory.
using Landarel.Dto.Documents.Templates;

namespace Landarel.ServiceProxy.Documents;

public class TemplateService
{
    public List<TemplateDto> Templates { get; } = [];

    public ICollection<TemplateDto> GetAll() => Templates.ToList();

    public ICollection<TemplateDto> GetByIds(IEnumerable<int> ids) => Templates.Where(f => ids.Contains(f.Id)).ToList();
}
