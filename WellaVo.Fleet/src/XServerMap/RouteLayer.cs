using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Ptv.XServer.Controls.Map;
using Ptv.XServer.Controls.Map.Layers.Shapes;
using Ptv.XServer.Controls.Map.Symbols;
using Ptv.XServer.Controls.Map.Tools;
using Telerik.Windows.Controls.Map;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo.Fleet.XServerMap
{
    /// <summary>
    /// Colour and size of a shape drawn on the PTV map.
    /// </summary>
    public class ShapeStyle
    {
        public Color Color { get; set; }

        public double Size { get; set; }
    }

    /// <summary>
    /// A stop of the route: a pin on the route layer at a longitude/latitude point.
    /// </summary>
    public class Stop
    {
        public Stop(RouteLayer layer, Point point, ShapeStyle style)
        {
            this.Point = point;
            this.Pin = new Pin { Color = style.Color, Width = style.Size, Height = style.Size };
            ShapeCanvas.SetLocation(this.Pin, point);
            ShapeCanvas.SetAnchor(this.Pin, LocationAnchor.RightBottom);
            layer.Shapes.Add(this.Pin);
        }

        /// <summary>x = longitude, y = latitude.</summary>
        public Point Point { get; private set; }

        public Pin Pin { get; private set; }
    }

    /// <summary>
    /// The PTV map's route layer: once both its first and last stop are set, the route between
    /// them is calculated by xRoute (PTVRouteProvider) and drawn as a line on the layer.
    /// </summary>
    public class RouteLayer : ShapeLayer
    {
        public static readonly ShapeStyle STOP_STYLE = new ShapeStyle { Color = Colors.Blue, Size = 30 };

        private readonly PTVRouteProvider routeProvider = new PTVRouteProvider();
        private Stop first;
        private Stop last;

        public RouteLayer(WpfMap map, string xRouteUrl, object owner)
            : base("RouteLayer")
        {
            this.Map = map;
            this.XRouteUrl = xRouteUrl;
            this.Owner = owner;
            this.routeProvider.RoutingCompleted += this.RouteProvider_RoutingCompleted;
        }

        public WpfMap Map { get; private set; }

        public string XRouteUrl { get; private set; }

        /// <summary>The view model that shows this layer.</summary>
        public object Owner { get; private set; }

        public Stop First
        {
            get { return this.first; }
            set
            {
                this.first = value;
                this.CalculateRoute();
            }
        }

        public Stop Last
        {
            get { return this.last; }
            set
            {
                this.last = value;
                this.CalculateRoute();
            }
        }

        /// <summary>Takes the stops, the route and every other shape off the layer.</summary>
        public void Reset()
        {
            this.first = null;
            this.last = null;
            this.Shapes.Clear();
        }

        private void CalculateRoute()
        {
            if (this.first == null || this.last == null)
            {
                return;
            }

            this.routeProvider.Initialize();
            this.routeProvider.CalculateRoute(
                new Location(this.first.Point.Y, this.first.Point.X),
                new Location(this.last.Point.Y, this.last.Point.X),
                false);
        }

        private void RouteProvider_RoutingCompleted(object sender, RoutingCompletedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ((XServerMapPaneViewModel)this.Owner).IsBusy = false;
                if (!string.IsNullOrEmpty(e.RouteData.ErrorMessage))
                {
                    MessageService.ShowAlertMessage(e.RouteData.ErrorMessage);
                    return;
                }

                var line = new Polyline { Stroke = new SolidColorBrush(STOP_STYLE.Color), StrokeThickness = 4, Opacity = 0.7 };
                foreach (var location in e.RouteData.RouteLine.Points)
                {
                    line.Points.Add(new Point(location.Longitude, location.Latitude));
                }

                if (line.Points.Any())
                {
                    ShapeCanvas.SetLocation(line, line.Points[0]);
                }

                this.Shapes.Insert(0, line);
                this.Map.SetMapLocation(this.first.Point, this.Map.ZoomLevel);
            });
        }
    }
}
