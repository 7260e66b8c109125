// Stand-in for Telerik UI for WPF: RadRadialMenu and RadRadialMenuItem, a WPF Menu of command items
// (laid out in a row rather than in a ring).
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadRadialMenu : Menu
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadRadialMenuItem();
        }
    }

    public class RadRadialMenuItem : MenuItem
    {
    }
}
