using WPFLocalizeExtension.Extensions;

namespace WellaVo.Payments
{
    /// <summary>
    /// Reads a resource key such as "WellaVo.Resources:Strings:Name" as its localized value.
    /// </summary>
    internal static class LocalizedStringExtensions
    {
        public static T GetLocalizedValue<T>(this string key)
        {
            return LocExtension.GetLocalizedValue<T>(key);
        }
    }
}
