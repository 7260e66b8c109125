// Stand-in for Telerik UI for WPF: the map's layers (MapLayer, InformationLayer, VisualizationLayer),
// WPF ItemsControls that keep their items and place each item's element at its MapLayer.Location,
// shown only while the map's zoom level lies in its MapLayer.ZoomRange; shape data (PolylineData) is
// kept in the layer but not drawn, and the visualization layer keeps its cluster generator, which
// tells whether an item falls in a cluster's region.
using System;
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

        /// <summary>The location of the item that the information describes.</summary>
        public Location GetLocationFromInfo(MapObjectInfo info)
        {
            return info.Location;
        }
    }

    public class InformationLayer : MapLayer
    {
        /// <summary>Rebuilds the elements of all items, so each is placed again at its location.</summary>
        public void ResetItems(bool resetItemsSource)
        {
            this.Items.Refresh();
        }
    }

    public class VisualizationLayer : MapLayer
    {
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
            foreach (UIElement child in this.InternalChildren)
            {
                var location = LocationOf(child);
                if (map == null || location.IsEmpty || !ZoomRangeOf(child).Contains(map.ZoomLevel))
                {
                    child.Arrange(new Rect(new Point(-10000, -10000), child.DesiredSize));
                    continue;
                }
                var point = map.TranslatePoint(map.LocationToPoint(location), this);
                child.Arrange(new Rect(new Point(point.X - child.DesiredSize.Width / 2, point.Y - child.DesiredSize.Height / 2), child.DesiredSize));
            }
            return finalSize;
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
            return location;
        }
    }
}
