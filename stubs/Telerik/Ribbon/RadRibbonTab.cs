// Stand-in for Telerik UI for WPF: RadRibbonTab, a WPF TabItem whose content is its ribbon groups laid
// out in a row.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    [System.Windows.Markup.ContentProperty("Items")]
    public class RadRibbonTab : TabItem
    {
        private readonly ItemsControl groups = new ItemsControl();

        public RadRibbonTab()
        {
            var panel = new System.Windows.FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            this.groups.ItemsPanel = new ItemsPanelTemplate(panel);
            this.Content = this.groups;
        }

        public ItemCollection Items => this.groups.Items;
    }
}
