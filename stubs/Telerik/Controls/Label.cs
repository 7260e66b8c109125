// Stand-in for Telerik UI for WPF: its Label, a WPF Label.
namespace Telerik.Windows.Controls
{
    public class Label : System.Windows.Controls.Label
    {
    }
}
