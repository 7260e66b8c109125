// Stand-in for PTV xServer .NET (Ptv.XServer.Controls.Map): WpfMap, the map control. A map
// control is a renderer and is not rebuilt: this is a plain Grid that keeps the xMap server
// settings, the view (centre in longitude/latitude and zoom) and its layers with their shapes,
// without drawing map tiles.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Ptv.XServer.Controls.Map.Layers;

namespace Ptv.XServer.Controls.Map
{
    public class WpfMap : Grid
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Point), typeof(WpfMap));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(WpfMap));

        public WpfMap()
        {
            this.Layers = new ObservableCollection<ILayer>();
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
    }
}
