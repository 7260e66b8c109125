// Stand-in for Telerik UI for WPF: RadSplitContainer, a WPF ItemsControl laying out its pane groups,
// and RadPaneGroup, a WPF TabControl whose tabs are the panes.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadSplitContainer : ItemsControl
    {
        public RadSplitContainer()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new System.Windows.FrameworkElementFactory(typeof(DockPanel)));
        }
    }

    public class RadPaneGroup : TabControl
    {
        public RadPane SelectedPane => this.SelectedItem as RadPane;
    }
}
