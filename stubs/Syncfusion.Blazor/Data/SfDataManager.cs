// Stand-in for Syncfusion's SfDataManager: creates the adaptor from AdaptorInstance and hands it to
// the grid it is placed in.
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;

namespace Syncfusion.Blazor.Data;

public class SfDataManager : ComponentBase
{
    [CascadingParameter] public SfGridBase? Grid { get; set; }
    [Parameter] public Type? AdaptorInstance { get; set; }
    [Parameter] public Adaptors Adaptor { get; set; }

    protected override void OnInitialized()
    {
        if (Grid != null && AdaptorInstance != null)
        {
            Grid.DataManager.BaseAdaptor = new BaseAdaptor { Instance = (DataAdaptor?)Activator.CreateInstance(AdaptorInstance) };
            Grid.Refresh();
        }
    }
}
