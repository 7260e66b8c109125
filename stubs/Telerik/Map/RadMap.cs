// Stand-in for Telerik UI for WPF: RadMap, a plain map (a map draws tiles from a provider, which this
// stand-in does not): it keeps its provider, Center and ZoomLevel, stacks its layers, places the layers'
// items by their location in a Web Mercator projection around the centre, zooms with the mouse wheel
// and turns a click into a MapMouseClick at the clicked location.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadMap : ItemsControl
    {
        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register("Center", typeof(Map.Location), typeof(RadMap), new FrameworkPropertyMetadata(new Map.Location(0, 0), FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnViewChanged));

        public static readonly DependencyProperty ZoomLevelProperty =
            DependencyProperty.Register("ZoomLevel", typeof(int), typeof(RadMap), new FrameworkPropertyMetadata(3, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnViewChanged));

        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register("Provider", typeof(Map.MapProviderBase), typeof(RadMap), new PropertyMetadata(null));

        private const double TileSize = 256;

        public RadMap()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
            this.ClipToBounds = true;
            this.Background = Brushes.WhiteSmoke;
            this.Focusable = true;
        }

        public event Map.MouseRoutedEventHandler MapMouseClick;

        public Map.Location Center
        {
            get { return (Map.Location)this.GetValue(CenterProperty); }
            set { this.SetValue(CenterProperty, value); }
        }

        public int ZoomLevel
        {
            get { return (int)this.GetValue(ZoomLevelProperty); }
            set { this.SetValue(ZoomLevelProperty, value); }
        }

        public Map.MapProviderBase Provider
        {
            get { return (Map.MapProviderBase)this.GetValue(ProviderProperty); }
            set { this.SetValue(ProviderProperty, value); }
        }

        /// <summary>Centres the map on the area and zooms to the largest level that shows all of it.</summary>
        public void SetView(Map.LocationRect rect)
        {
            if (rect.IsEmpty)
            {
                return;
            }
            this.Center = rect.Center;
            var width = this.ActualWidth > 0 ? this.ActualWidth : TileSize;
            var height = this.ActualHeight > 0 ? this.ActualHeight : TileSize;
            var zoom = 20;
            while (zoom > 1)
            {
                var nw = Project(new Map.Location(rect.North, rect.West), zoom);
                var se = Project(new Map.Location(rect.South, rect.East), zoom);
                if (Math.Abs(se.X - nw.X) <= width && Math.Abs(se.Y - nw.Y) <= height)
                {
                    break;
                }
                zoom--;
            }
            this.ZoomLevel = zoom;
        }

        /// <summary>The point on this control where the location is shown.</summary>
        internal Point LocationToPoint(Map.Location location)
        {
            var center = Project(this.Center, this.ZoomLevel);
            var point = Project(location, this.ZoomLevel);
            return new Point(point.X - center.X + this.ActualWidth / 2, point.Y - center.Y + this.ActualHeight / 2);
        }

        internal Map.Location PointToLocation(Point point)
        {
            var center = Project(this.Center, this.ZoomLevel);
            var size = TileSize * Math.Pow(2, this.ZoomLevel);
            var x = (center.X + point.X - this.ActualWidth / 2) / size;
            var y = (center.Y + point.Y - this.ActualHeight / 2) / size;
            var longitude = x * 360 - 180;
            var latitude = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y))) * 180 / Math.PI;
            return new Map.Location(latitude, longitude);
        }

        /// <summary>
        /// Each release of the left button raises MapMouseClick at the released point, and the map
        /// never pans when the mouse is dragged over it, unlike Telerik's RadMap, which pans the
        /// view when it is dragged.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var location = this.PointToLocation(e.GetPosition(this));
            this.MapMouseClick?.Invoke(this, new Map.MapMouseRoutedEventArgs(location));
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            this.ZoomLevel = Math.Max(1, Math.Min(20, this.ZoomLevel + Math.Sign(e.Delta)));
            e.Handled = true;
        }

        private static Point Project(Map.Location location, int zoom)
        {
            var size = TileSize * Math.Pow(2, zoom);
            var latitude = Math.Max(-85.05112878, Math.Min(85.05112878, location.Latitude)) * Math.PI / 180;
            var x = (location.Longitude + 180) / 360 * size;
            var y = (1 - Math.Log(Math.Tan(latitude) + 1 / Math.Cos(latitude)) / Math.PI) / 2 * size;
            return new Point(x, y);
        }

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (var layer in ((RadMap)d).Items)
            {
                (layer as UIElement)?.InvalidateArrange();
                if (layer is ItemsControl items)
                {
                    foreach (var panel in items.ChildrenOfType<Map.MapLayerPanel>())
                    {
                        panel.InvalidateArrange();
                    }
                }
            }
        }
    }
}
