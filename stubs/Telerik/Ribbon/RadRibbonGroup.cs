// Stand-in for Telerik UI for WPF: RadRibbonGroup, a WPF HeaderedItemsControl that shows its buttons
// in a row above its header.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadRibbonGroup : HeaderedItemsControl
    {
        private static readonly ControlTemplate GroupTemplate = CreateTemplate();

        private static readonly ItemsPanelTemplate GroupPanel = CreatePanel();

        /// <summary>
        /// The template and item panel are fixed, so the buttons always stay in one row at full
        /// size, while Telerik's RadRibbonGroup shrinks or collapses a group through its variants
        /// when the ribbon is too narrow.
        /// </summary>
        public RadRibbonGroup()
        {
            this.Template = GroupTemplate;
            this.ItemsPanel = GroupPanel;
        }

        private static ControlTemplate CreateTemplate()
        {
            var items = new FrameworkElementFactory(typeof(ItemsPresenter));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            var stack = new FrameworkElementFactory(typeof(StackPanel));
            stack.AppendChild(items);
            stack.AppendChild(header);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 0));
            border.SetValue(Border.PaddingProperty, new Thickness(4, 2, 4, 2));
            border.AppendChild(stack);
            return new ControlTemplate(typeof(RadRibbonGroup)) { VisualTree = border };
        }

        private static ItemsPanelTemplate CreatePanel()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            return new ItemsPanelTemplate(panel);
        }
    }
}
