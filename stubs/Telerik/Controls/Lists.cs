// Stand-in for Telerik UI for WPF: RadListBox, RadTabControl and RadCalendar, the WPF ListBox,
// TabControl and Calendar with their item containers.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadListBoxItem();
        }
    }

    public class RadListBoxItem : ListBoxItem
    {
    }

    public class RadTabControl : TabControl
    {
    }

    public class RadTabItem : TabItem
    {
    }

    public class RadCalendar : Calendar
    {
    }
}
