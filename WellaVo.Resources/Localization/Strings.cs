/*
 * Lazily creates one ResourceManager for the WellaVo.Resources.Strings resources in this assembly.
 * Each string is exposed as a property that looks up its key on every read, so the result follows
 * the current UI culture.
 */
namespace WellaVo.Resources.Localization
{
    using System.Resources;

    /// <summary>
    /// Typed access to Strings.resx, the strings that views and view models look up as
    /// "WellaVo.Resources:Strings:Key".
    /// </summary>
    public static class Strings
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // Created on first read; GetString gives null when a key is not in the resources.
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("WellaVo.Resources.Strings", typeof(Strings).Assembly);
                }

                return resourceManager;
            }
        }

        public static string DuplicateLineNumber
        {
            get { return ResourceManager.GetString("DuplicateLineNumber"); }
        }

        public static string NoNumberSeriesDefined
        {
            get { return ResourceManager.GetString("NoNumberSeriesDefined"); }
        }
    }
}
