// Stand-in for the back-end service: src/ injects it and calls nothing on it.
namespace Landarel.ServiceProxy.Documents;

public class DataModelService
{
}
