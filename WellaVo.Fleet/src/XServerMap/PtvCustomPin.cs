using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet.XServerMap
{
    /// <summary>
    /// A map item's marker on the PTV map: the item's icon in its status colour. The pin is its own
    /// DataContext, so a click on it finds the MapItem through the pin.
    /// </summary>
    public class PtvCustomPin : ContentControl
    {
        private const double PinSize = 30;

        public PtvCustomPin(MapItem mapItem)
        {
            this.MapItem = mapItem;
            this.DataContext = this;
            this.Width = PinSize;
            this.Height = PinSize;
            this.ToolTip = mapItem.Info;

            var icon = new Path { Stretch = Stretch.Uniform };
            icon.SetBinding(Path.DataProperty, new Binding("Icon") { Source = mapItem });
            icon.SetBinding(Shape.FillProperty, new Binding("IconColorBrush") { Source = mapItem });
            icon.SetBinding(UIElement.RenderTransformProperty, new Binding("TransformIcon") { Source = mapItem });
            this.Content = icon;
            mapItem.UpdateImage();
        }

        public MapItem MapItem { get; private set; }
    }
}
