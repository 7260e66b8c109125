// Stand-in for Telerik UI for WPF: the map's layers (MapLayer, InformationLayer, VisualizationLayer),
// WPF ItemsControls that keep their items and place each item's element at its MapLayer.Location,
// shown only while the map's zoom level lies in its MapLayer.ZoomRange; shape data (PolylineData) is
// kept in the layer but not drawn. A visualization layer with a cluster generator gathers the items
// that fall in one cluster's region and shows the cluster (through ClusterItemTemplate) in their place.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.Map
{
    public class MapLayer : ItemsControl
    {
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.RegisterAttached("Location", typeof(Location), typeof(MapLayer), new FrameworkPropertyMetadata(Location.Empty, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static readonly DependencyProperty ZoomRangeProperty =
            DependencyProperty.RegisterAttached("ZoomRange", typeof(ZoomRange), typeof(MapLayer), new FrameworkPropertyMetadata(ZoomRange.Empty, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public MapLayer()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(MapLayerPanel)));
        }

        public static Location GetLocation(DependencyObject element)
        {
            return (Location)element.GetValue(LocationProperty);
        }

        public static void SetLocation(DependencyObject element, Location value)
        {
            element.SetValue(LocationProperty, value);
        }

        public static ZoomRange GetZoomRange(DependencyObject element)
        {
            return (ZoomRange)element.GetValue(ZoomRangeProperty);
        }

        public static void SetZoomRange(DependencyObject element, ZoomRange value)
        {
            element.SetValue(ZoomRangeProperty, value);
        }

        /// <summary>Rebuilds the elements of all items, so each is placed again at its location.</summary>
        public void ResetItems(bool resetItemsSource)
        {
            this.Items.Refresh();
        }

        /// <summary>The location of the item that the information describes.</summary>
        public Location GetLocationFromInfo(MapObjectInfo info)
        {
            return info.Location;
        }
    }

    public class InformationLayer : MapLayer
    {
    }

    public class VisualizationLayer : MapLayer
    {
        private readonly ObservableCollection<ClusterData> clusters = new ObservableCollection<ClusterData>();

        public VisualizationLayer()
        {
            var items = new FrameworkElementFactory(typeof(ItemsPresenter));
            var clusterHost = new FrameworkElementFactory(typeof(ItemsControl));
            clusterHost.SetValue(ItemsControl.ItemsSourceProperty, this.clusters);
            clusterHost.SetValue(ItemsControl.ItemsPanelProperty, this.ItemsPanel);
            clusterHost.SetBinding(ItemsControl.ItemTemplateProperty, new System.Windows.Data.Binding("ClusterItemTemplate") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(items);
            grid.AppendChild(clusterHost);
            this.Template = new ControlTemplate(typeof(VisualizationLayer)) { VisualTree = grid };
        }
        public static readonly DependencyProperty ClusterItemTemplateProperty =
            DependencyProperty.Register("ClusterItemTemplate", typeof(DataTemplate), typeof(VisualizationLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty ClusterGeneratorProperty =
            DependencyProperty.Register("ClusterGenerator", typeof(DefaultClusterGenerator), typeof(VisualizationLayer), new PropertyMetadata(null, OnClusterGeneratorChanged));

        public DataTemplate ClusterItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ClusterItemTemplateProperty); }
            set { this.SetValue(ClusterItemTemplateProperty, value); }
        }

        public DefaultClusterGenerator ClusterGenerator
        {
            get { return (DefaultClusterGenerator)this.GetValue(ClusterGeneratorProperty); }
            set { this.SetValue(ClusterGeneratorProperty, value); }
        }

        /// <summary>Shows the clusters of more than one item; the panel that places the items hands them on.</summary>
        internal void ShowClusters(List<ClusterData> shown)
        {
            var same = shown.Count == this.clusters.Count && shown.Zip(this.clusters, (a, b) => a.Location == b.Location && a.Children.Count == b.Children.Count).All(x => x);
            if (!same)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.clusters.Clear();
                    foreach (var cluster in shown)
                    {
                        this.clusters.Add(cluster);
                    }
                }));
            }
        }

        private static void OnClusterGeneratorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is DefaultClusterGenerator generator)
            {
                generator.Layer = (VisualizationLayer)d;
            }
        }
    }

    /// <summary>Places each child at the point of the map where its location (or its element's) lies.</summary>
    internal class MapLayerPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in this.InternalChildren)
            {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            return new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var map = this.ParentOfType<RadMap>();
            var layer = this.IsItemsHost ? ItemsControl.GetItemsOwner(this) as VisualizationLayer : null;
            var generator = layer?.ClusterGenerator;
            var clusters = new List<ClusterData>();
            foreach (UIElement child in this.InternalChildren)
            {
                var location = LocationOf(child);
                if (map == null || location.IsEmpty || !ZoomRangeOf(child).Contains(map.ZoomLevel) || JoinsCluster(generator, clusters, child, location, map.ZoomLevel))
                {
                    child.Arrange(new Rect(new Point(-10000, -10000), child.DesiredSize));
                    continue;
                }
                var point = map.TranslatePoint(map.LocationToPoint(location), this);
                child.Arrange(new Rect(new Point(point.X - child.DesiredSize.Width / 2, point.Y - child.DesiredSize.Height / 2), child.DesiredSize));
            }
            if (generator != null)
            {
                this.HideClustered(clusters);
                layer.ShowClusters(clusters.Where(c => c.Children.Count > 1).ToList());
            }
            return finalSize;
        }

        /// <summary>Hides the first item of each cluster that gathered more items; the cluster stands for it.</summary>
        private void HideClustered(List<ClusterData> clusters)
        {
            foreach (UIElement child in this.InternalChildren)
            {
                var item = (child as FrameworkElement)?.DataContext ?? child;
                if (clusters.Any(c => c.Children.Count > 1 && ReferenceEquals(c.Children[0], item)))
                {
                    child.Arrange(new Rect(new Point(-10000, -10000), child.DesiredSize));
                }
            }
        }

        /// <summary>Whether the item falls in the region of a cluster already formed and so joins it;
        /// otherwise it starts a cluster of its own.</summary>
        private static bool JoinsCluster(DefaultClusterGenerator generator, List<ClusterData> clusters, UIElement child, Location location, int zoomLevel)
        {
            if (generator == null)
            {
                return false;
            }
            var item = (child as FrameworkElement)?.DataContext ?? child;
            var info = new MapObjectInfo(item, location);
            var cluster = clusters.FirstOrDefault(c => generator.IsItemInClusterRegion(c, info, zoomLevel));
            if (cluster == null)
            {
                cluster = new ClusterData { Location = location };
                clusters.Add(cluster);
            }
            cluster.Children.Add(item);
            return cluster.Children.Count > 1;
        }

        private static ZoomRange ZoomRangeOf(DependencyObject element)
        {
            var range = MapLayer.GetZoomRange(element);
            if (range.IsEmpty && (element is Visual) && VisualTreeHelper.GetChildrenCount(element) > 0)
            {
                range = MapLayer.GetZoomRange(VisualTreeHelper.GetChild(element, 0));
            }
            return range;
        }

        private static Location LocationOf(DependencyObject element)
        {
            var location = MapLayer.GetLocation(element);
            if (location.IsEmpty && (element is Visual) && VisualTreeHelper.GetChildrenCount(element) > 0)
            {
                location = MapLayer.GetLocation(VisualTreeHelper.GetChild(element, 0));
            }
            if (location.IsEmpty && element is ContentPresenter presenter && presenter.Content is DependencyObject content)
            {
                location = MapLayer.GetLocation(content);
            }
            if (location.IsEmpty && (element as FrameworkElement)?.DataContext is ClusterData cluster)
            {
                location = cluster.Location;
            }
            return location;
        }
    }
}
