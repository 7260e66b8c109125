// Stand-in for PTV xServer .NET (Ptv.XServer.Controls.Map): map layers. A layer keeps its name,
// caption and shapes; ShapeCanvas keeps each shape's geographic location and anchor as attached
// properties. WpfMap shows the shapes.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Ptv.XServer.Controls.Map.Tools;

namespace Ptv.XServer.Controls.Map.Layers
{
    public interface ILayer
    {
        string Name { get; }

        string Caption { get; set; }
    }
}

namespace Ptv.XServer.Controls.Map.Layers.Shapes
{
    public class ShapeCollection : ObservableCollection<FrameworkElement>
    {
        public void RemoveAll()
        {
            this.Clear();
        }
    }

    public class ShapeLayer : Ptv.XServer.Controls.Map.Layers.ILayer
    {
        public ShapeLayer(string name)
        {
            this.Name = name;
            this.Shapes = new ShapeCollection();
        }

        public string Name { get; private set; }

        public string Caption { get; set; }

        public ShapeCollection Shapes { get; private set; }
    }

    public static class ShapeCanvas
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.RegisterAttached("Location", typeof(Point), typeof(ShapeCanvas));
        public static readonly DependencyProperty AnchorProperty = DependencyProperty.RegisterAttached("Anchor", typeof(LocationAnchor), typeof(ShapeCanvas));

        public static void SetLocation(DependencyObject element, Point location)
        {
            element.SetValue(LocationProperty, location);
        }

        public static Point GetLocation(DependencyObject element)
        {
            return (Point)element.GetValue(LocationProperty);
        }

        public static void SetAnchor(DependencyObject element, LocationAnchor anchor)
        {
            element.SetValue(AnchorProperty, anchor);
        }

        public static LocationAnchor GetAnchor(DependencyObject element)
        {
            return (LocationAnchor)element.GetValue(AnchorProperty);
        }
    }

    /// <summary>A polygon whose points are longitude/latitude pairs, drawn where they fall on its map.</summary>
    public class MapPolygon : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();

        internal WpfMap Map { get; set; }

        protected override Geometry DefiningGeometry
        {
            get
            {
                var points = this.Points.Select(p => this.Map == null ? p : this.Map.ToScreen(p)).ToList();
                if (points.Count == 0)
                {
                    return Geometry.Empty;
                }

                var figure = new PathFigure(points[0], points.Skip(1).Select(p => (PathSegment)new LineSegment(p, true)), true);
                return new PathGeometry(new[] { figure });
            }
        }
    }
}

namespace Ptv.XServer.Controls.Map.Tools
{
    /// <summary>Which point of a shape sits on its location.</summary>
    public enum LocationAnchor
    {
        Center,
        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom
    }
}
