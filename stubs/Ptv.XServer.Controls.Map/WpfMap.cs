// Stand-in for PTV xServer .NET (Ptv.XServer.Controls.Map): WpfMap, the map control. A map
// control is a renderer and is not rebuilt: this is a plain Grid that keeps the xMap server
// settings, the view (centre in longitude/latitude and zoom) and its layers with their shapes,
// without drawing map tiles. Each shape layer's shapes are shown, and take mouse clicks, on a canvas
// of their own: a shape sits at its location (Mercator projection, 256 << zoom pixels round the world)
// by its anchor; the points of a polyline or map polygon are longitude/latitude pairs.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Ptv.XServer.Controls.Map.Layers;
using Ptv.XServer.Controls.Map.Layers.Shapes;
using Ptv.XServer.Controls.Map.Tools;

namespace Ptv.XServer.Controls.Map
{
    public class WpfMap : Grid
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Point), typeof(WpfMap), new PropertyMetadata(OnViewChanged));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(WpfMap), new PropertyMetadata(OnViewChanged));

        /// <summary>The longitude/latitude points of a polyline shown on the map.</summary>
        private static readonly DependencyProperty GeoPointsProperty = DependencyProperty.RegisterAttached("GeoPoints", typeof(PointCollection), typeof(WpfMap));

        public WpfMap()
        {
            this.Layers = new ObservableCollection<ILayer>();
            this.Background = Brushes.Transparent;
            this.ClipToBounds = true;
            this.Layers.CollectionChanged += (s, e) => this.ShowLayers();
            this.SizeChanged += (s, e) => this.PlaceShapes();
        }

        public string XMapUrl { get; set; }

        /// <summary>"user:password" for the xMap server.</summary>
        public string XMapCredentials { get; set; }

        public string XMapCopyright { get; set; }

        public ObservableCollection<ILayer> Layers { get; private set; }

        /// <summary>Centre of the view, x = longitude, y = latitude.</summary>
        public Point Center
        {
            get { return (Point)this.GetValue(CenterProperty); }
            set { this.SetValue(CenterProperty, value); }
        }

        public double ZoomLevel
        {
            get { return (double)this.GetValue(ZoomLevelProperty); }
            set { this.SetValue(ZoomLevelProperty, value); }
        }

        /// <summary>The zoom level as a number, read and set like ZoomLevel.</summary>
        public double Zoom
        {
            get { return this.ZoomLevel; }
            set { this.ZoomLevel = value; }
        }

        public Point CurrentCenter => this.Center;

        public double CurrentZoomLevel => this.ZoomLevel;

        public void SetMapLocation(Point center, double zoomLevel)
        {
            this.Center = center;
            this.ZoomLevel = zoomLevel;
        }

        /// <summary>The point in this control at a longitude/latitude.</summary>
        internal Point ToScreen(Point location)
        {
            var pixelsPerDegree = 256 * Math.Pow(2, this.ZoomLevel) / 360;
            return new Point(
                this.ActualWidth / 2 + (location.X - this.Center.X) * pixelsPerDegree,
                this.ActualHeight / 2 - (MercatorY(location.Y) - MercatorY(this.Center.Y)) * pixelsPerDegree);
        }

        private static double MercatorY(double latitude)
        {
            return Math.Log(Math.Tan(Math.PI / 4 + latitude * Math.PI / 360)) * 180 / Math.PI;
        }

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((WpfMap)d).PlaceShapes();
        }

        /// <summary>One canvas per shape layer, in the order of the layers.</summary>
        private void ShowLayers()
        {
            foreach (var canvas in this.Children.OfType<Canvas>().ToList())
            {
                ((ShapeCollection)canvas.Tag).CollectionChanged -= this.OnShapesChanged;
                canvas.Children.Clear();
                this.Children.Remove(canvas);
            }
            foreach (var layer in this.Layers.OfType<ShapeLayer>())
            {
                layer.Shapes.CollectionChanged += this.OnShapesChanged;
                this.Children.Add(new Canvas { Tag = layer.Shapes });
            }
            this.OnShapesChanged(null, null);
        }

        private void OnShapesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var canvas in this.Children.OfType<Canvas>())
            {
                var shapes = (ShapeCollection)canvas.Tag;
                if (sender == null || sender == shapes)
                {
                    canvas.Children.Clear();
                    foreach (var shape in shapes)
                    {
                        canvas.Children.Add(shape);
                    }
                }
            }
            this.PlaceShapes();
        }

        private void PlaceShapes()
        {
            foreach (var shape in this.Children.OfType<Canvas>().SelectMany(x => x.Children.OfType<FrameworkElement>()))
            {
                if (shape is Polyline line)
                {
                    var points = (PointCollection)line.GetValue(GeoPointsProperty) ?? line.Points;
                    line.SetValue(GeoPointsProperty, points);
                    line.Points = new PointCollection(points.Select(this.ToScreen));
                }
                else if (shape is MapPolygon polygon)
                {
                    polygon.Map = this;
                    polygon.InvalidateMeasure();
                    polygon.InvalidateVisual();
                }
                else
                {
                    var at = this.ToScreen(ShapeCanvas.GetLocation(shape));
                    shape.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    var width = double.IsNaN(shape.Width) ? shape.DesiredSize.Width : shape.Width;
                    var height = double.IsNaN(shape.Height) ? shape.DesiredSize.Height : shape.Height;
                    var anchor = ShapeCanvas.GetAnchor(shape);
                    Canvas.SetLeft(shape, at.X - (anchor == LocationAnchor.Center ? width / 2 : anchor == LocationAnchor.RightTop || anchor == LocationAnchor.RightBottom ? width : 0));
                    Canvas.SetTop(shape, at.Y - (anchor == LocationAnchor.Center ? height / 2 : anchor == LocationAnchor.LeftBottom || anchor == LocationAnchor.RightBottom ? height : 0));
                }
            }
        }
    }
}
