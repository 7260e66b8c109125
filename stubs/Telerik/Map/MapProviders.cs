// Stand-in for Telerik UI for WPF: the map's tile providers; the stand-in map draws no tiles, so a
// provider only names its source.
namespace Telerik.Windows.Controls.Map
{
    public abstract class MapProviderBase
    {
    }

    public class OpenStreetMapProvider : MapProviderBase
    {
    }
}
