// Stand-in for Telerik UI for WPF: RadWindowInteropHelper, which sets whether a window may be
// transparent (WPF's Window.AllowsTransparency, settable until the window is shown). Other
// elements, such as docked panes, are no window of their own and stay as they are.
using System.Windows;

namespace Telerik.Windows.Controls.Navigation
{
    public static class RadWindowInteropHelper
    {
        public static void SetAllowTransparency(DependencyObject element, bool value)
        {
            if (element is Window window)
            {
                window.AllowsTransparency = value;
            }
        }
    }
}
