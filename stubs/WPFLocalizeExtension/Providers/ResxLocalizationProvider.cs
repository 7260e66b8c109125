// Stand-in for WPFLocalizeExtension's ResxLocalizationProvider (not served): carries the
// DefaultAssembly and DefaultDictionary that short keys in XAML fall back on.
namespace WPFLocalizeExtension.Providers
{
    using System.Windows;

    /// <summary>
    /// Static here and holding only the two attached properties. The library's
    /// ResxLocalizationProvider is a provider class with an Instance, which also looks up the
    /// resources.
    /// </summary>
    public static class ResxLocalizationProvider
    {
        public static readonly DependencyProperty DefaultAssemblyProperty = DependencyProperty.RegisterAttached(
            "DefaultAssembly",
            typeof(string),
            typeof(ResxLocalizationProvider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty DefaultDictionaryProperty = DependencyProperty.RegisterAttached(
            "DefaultDictionary",
            typeof(string),
            typeof(ResxLocalizationProvider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetDefaultAssembly(DependencyObject obj)
        {
            return (string)obj.GetValue(DefaultAssemblyProperty);
        }

        public static void SetDefaultAssembly(DependencyObject obj, string value)
        {
            obj.SetValue(DefaultAssemblyProperty, value);
        }

        public static string GetDefaultDictionary(DependencyObject obj)
        {
            return (string)obj.GetValue(DefaultDictionaryProperty);
        }

        public static void SetDefaultDictionary(DependencyObject obj, string value)
        {
            obj.SetValue(DefaultDictionaryProperty, value);
        }
    }
}
