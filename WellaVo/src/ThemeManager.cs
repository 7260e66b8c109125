using System.Collections.ObjectModel;

namespace WellaVo
{
    /// <summary>
    /// The themes the options form offers: the names that Shell.SetTheme knows. The UIThema setting
    /// stores the chosen name.
    /// </summary>
    public class ThemeManager
    {
        public static ThemeManager Manager { get; } = new ThemeManager();

        public ObservableCollection<string> ThemeNames { get; } = new ObservableCollection<string>
        {
            "Office_Black", "Office_Blue", "Office_Silver", "Expression_Dark", "Summer", "Vista", "Windows7", "Transparent",
            "Windows8", "Windows8Touch", "VisualStudio2013", "Office2013", "Office2016", "Office2016Touch", "Green", "Material", "Fluent"
        };
    }
}
