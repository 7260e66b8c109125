// Stand-in for Telerik UI for WPF: the map's layers (MapLayer, InformationLayer, VisualizationLayer),
// WPF ItemsControls that keep their items and place each item's element at its MapLayer.Location;
// shape data (PolylineData) is kept in the layer but not drawn.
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

        public DataTemplate ClusterItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ClusterItemTemplateProperty); }
            set { this.SetValue(ClusterItemTemplateProperty, value); }
        }
    }

    /// <summary>Places each child at the point of the map where its location (or its element's) lies.</summary>
    public class MapLayerPanel : Panel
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
                if (map == null || location.IsEmpty || location.Latitude == 0 && location.Longitude == 0 && !(child is FrameworkElement))
                {
                    child.Arrange(new Rect(new Point(-10000, -10000), child.DesiredSize));
                    continue;
                }
                var point = map.TranslatePoint(map.LocationToPoint(location), this);
                child.Arrange(new Rect(new Point(point.X - child.DesiredSize.Width / 2, point.Y - child.DesiredSize.Height / 2), child.DesiredSize));
            }
            return finalSize;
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
