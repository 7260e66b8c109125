// Stand-in for WPFLocalizeExtension's string extension: "Assembly:Dictionary:Key".GetLocalizedValue<T>()
// gives the resource value as LocExtension.GetLocalizedValue<T>(key) does.
namespace WPFLocalizeExtension.Extensions
{
    public static class LocalizedValueExtensions
    {
        public static T GetLocalizedValue<T>(this string key)
        {
            return LocExtension.GetLocalizedValue<T>(key);
        }
    }
}
