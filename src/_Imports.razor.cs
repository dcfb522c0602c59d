using Microsoft.AspNetCore.Components;

namespace Landarel.UI
{
    public partial class _Imports : ComponentBase;
}
