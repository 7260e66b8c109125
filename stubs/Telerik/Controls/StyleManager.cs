// Stand-in for Telerik UI for WPF: StyleManager and the theme classes the project names. A theme here
// is a named marker that the application stores and hands on; the stand-in controls keep the plain
// WPF look, so no theme restyles them.
using System.Windows;

namespace Telerik.Windows.Controls
{
    public static class StyleManager
    {
        public static readonly DependencyProperty ThemeProperty =
            DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(StyleManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static Theme ApplicationTheme { get; set; }

        public static Theme GetTheme(DependencyObject element)
        {
            return (Theme)element.GetValue(ThemeProperty) ?? ApplicationTheme;
        }

        public static void SetTheme(DependencyObject element, Theme value)
        {
            element.SetValue(ThemeProperty, value);
        }
    }

    public class Theme
    {
        public override string ToString()
        {
            var name = this.GetType().Name;
            return name.EndsWith("Theme") ? name.Substring(0, name.Length - "Theme".Length) : name;
        }
    }

    public class Office_BlackTheme : Theme { }

    public class Office_BlueTheme : Theme { }

    public class Office_SilverTheme : Theme { }

    public class Expression_DarkTheme : Theme { }

    public class SummerTheme : Theme { }

    public class VistaTheme : Theme { }

    public class Windows7Theme : Theme { }

    public class TransparentTheme : Theme { }

    public class Windows8Theme : Theme { }

    public class Windows8TouchTheme : Theme { }

    public class VisualStudio2013Theme : Theme { }

    public class Office2013Theme : Theme { }

    public class Office2016Theme : Theme { }

    public class Office2016TouchTheme : Theme { }

    public class GreenTheme : Theme { }

    public class MaterialTheme : Theme { }

    public class FluentTheme : Theme { }
}
