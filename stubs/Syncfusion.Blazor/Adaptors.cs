// Stand-in for Syncfusion's Adaptors enum: the adaptor kinds that src/ names.
namespace Syncfusion.Blazor;

public enum Adaptors
{
    CustomAdaptor,
}
