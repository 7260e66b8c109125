// Stand-in for Telerik UI for WPF: LocalizationManager, from whose ResourceManager the controls read
// their own strings.
using System.Resources;

namespace Telerik.Windows.Controls
{
    public class LocalizationManager
    {
        public static LocalizationManager Manager { get; set; } = new LocalizationManager();

        public ResourceManager ResourceManager { get; set; }

    }
}
