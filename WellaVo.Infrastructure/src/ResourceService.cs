/*
 * Builds a localization key under the Strings resource path and returns the text that
 * WPFLocalizeExtension resolves for it.
 */
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public static class ResourceService
    {
        private const string StringResourcePath = "WellaVo.Resources:Strings:{0}";

        public static string GetTextResource(string resourceName)
        {
            // For example, "Name" becomes the key "WellaVo.Resources:Strings:Name".
            return LocExtension.GetLocalizedValue<string>(string.Format(StringResourcePath, resourceName));
        }
    }
}
