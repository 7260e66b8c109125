// Stand-in for Telerik UI for WPF: RadRibbonWindow, a WPF Window that hosts a ribbon.
using System.Windows;

namespace Telerik.Windows.Controls
{
    public class RadRibbonWindow : Window
    {
        /// <summary>Whether the window draws its frame in the Windows theme; the plain WPF frame is kept either way.</summary>
        public static bool IsWindowsThemeEnabled { get; set; } = true;
    }
}
