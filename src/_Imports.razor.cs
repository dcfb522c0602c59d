using Microsoft.AspNetCore.Components;

namespace Landarel.UI
{
    public class _Imports : ComponentBase;
}
