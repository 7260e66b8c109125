// Stand-in for Telerik UI for WPF: RadWindowInteropHelper, which sets whether a window may be
// transparent (WPF's Window.AllowsTransparency, settable until the window is shown).
using System.Windows;

namespace Telerik.Windows.Controls.Navigation
{
    public static class RadWindowInteropHelper
    {
        public static void SetAllowTransparency(Window window, bool value)
        {
            window.AllowsTransparency = value;
        }
    }
}
