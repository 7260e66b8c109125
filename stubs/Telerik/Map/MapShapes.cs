// Stand-in for Telerik UI for WPF: the map's shape data (MapShapeData, PolylineData) and its fill,
// kept as data in a layer.
using System.Windows.Media;

namespace Telerik.Windows.Controls.Map
{
    public class MapShapeFill
    {
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }
    }

    public abstract class MapShapeData
    {
        public MapShapeFill ShapeFill { get; set; }
    }

    public class PolylineData : MapShapeData
    {
        public LocationCollection Points { get; set; } = new LocationCollection();
    }
}
