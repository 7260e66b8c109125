// Stand-in for Telerik UI for WPF: RadComboBox, a WPF ComboBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }
}
