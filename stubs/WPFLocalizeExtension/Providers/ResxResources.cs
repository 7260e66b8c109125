// Stand-in for WPFLocalizeExtension (not served): reads a value from the resources
// "<Assembly>.<Dictionary>" of the named assembly through a ResourceManager. It touches no WPF
// type, so code that looks up strings also runs where WPF does not.
namespace WPFLocalizeExtension.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;

    internal static class ResxResources
    {
        private static readonly Dictionary<string, ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>();

        /// <summary>
        /// Returns the resource value for the culture, or null when the assembly, the resources
        /// or the key cannot be found.
        /// </summary>
        internal static object GetLocalizedObject(LocalizationKey key, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(key.Assembly) || string.IsNullOrEmpty(key.Dictionary) || string.IsNullOrEmpty(key.Key))
            {
                return null;
            }

            try
            {
                return GetResourceManager(key.Assembly, key.Dictionary)?.GetObject(key.Key, culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        private static ResourceManager GetResourceManager(string assemblyName, string dictionary)
        {
            var baseName = assemblyName + "." + dictionary;
            lock (resourceManagers)
            {
                ResourceManager resourceManager;
                if (!resourceManagers.TryGetValue(baseName, out resourceManager))
                {
                    var assembly = FindAssembly(assemblyName);
                    resourceManager = assembly == null ? null : new ResourceManager(baseName, assembly);
                    resourceManagers[baseName] = resourceManager;
                }

                return resourceManager;
            }
        }

        private static Assembly FindAssembly(string assemblyName)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            if (loaded != null)
            {
                return loaded;
            }

            try
            {
                return Assembly.Load(new AssemblyName(assemblyName));
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
