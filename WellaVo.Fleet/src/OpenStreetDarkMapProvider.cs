using Telerik.Windows.Controls.Map;

namespace WellaVo.Fleet
{
    /// <summary>
    /// The telematics map's tile source: OpenStreetMap, shown in the map pane's dark style.
    /// </summary>
    public class OpenStreetDarkMapProvider : OpenStreetMapProvider
    {
    }
}
