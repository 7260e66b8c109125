// Stand-in for Prism 5's Microsoft.Practices.Prism.Modularity: IModule, ModuleAttribute, ModuleInfo,
// IModuleCatalog and ConfigurationModuleCatalog with the "modules" configuration section it reads.
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        public string ModuleName { get; set; }
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    /// <summary>
    /// One module of the catalog: its name, its type's assembly-qualified name and the assembly file
    /// that holds it.
    /// </summary>
    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        public string ModuleType { get; set; }

        public string Ref { get; set; }

        public InitializationMode InitializationMode { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        void Initialize();
    }

    /// <summary>
    /// Reads its modules, in their order, from the application configuration file's "modules" section.
    /// </summary>
    public class ConfigurationModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> modules = new List<ModuleInfo>();

        public ConfigurationModuleCatalog()
        {
            this.SectionName = "modules";
        }

        public string SectionName { get; set; }

        public IEnumerable<ModuleInfo> Modules => this.modules;

        public void Initialize()
        {
            this.modules.Clear();
            var section = ConfigurationManager.GetSection(this.SectionName) as ModulesConfigurationSection;
            if (section == null)
            {
                // A missing section throws here; Prism 5's ConfigurationModuleCatalog loads no
                // modules in that case.
                throw new ConfigurationErrorsException("The configuration file has no '" + this.SectionName + "' section of type " + typeof(ModulesConfigurationSection).AssemblyQualifiedName + ".");
            }
            foreach (ModuleConfigurationElement element in section.Modules)
            {
                // Ref keeps the assemblyFile text as written, and the bootstrapper combines it
                // with the application's base directory; Prism 5 turns it into an absolute file
                // URI.
                this.modules.Add(new ModuleInfo
                {
                    ModuleName = element.ModuleName,
                    ModuleType = element.ModuleType,
                    Ref = element.AssemblyFile,
                    InitializationMode = element.StartupLoaded ? InitializationMode.WhenAvailable : InitializationMode.OnDemand
                });
            }
        }
    }

    /// <summary>
    /// The section &lt;modules&gt; with one &lt;module assemblyFile="..." moduleType="..." moduleName="..."
    /// startupLoaded="true" /&gt; element per module.
    /// </summary>
    public class ModulesConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true, IsKey = false)]
        public ModuleConfigurationElementCollection Modules => (ModuleConfigurationElementCollection)this[""];
    }

    [ConfigurationCollection(typeof(ModuleConfigurationElement), CollectionType = ConfigurationElementCollectionType.BasicMap, AddItemName = "module")]
    public class ModuleConfigurationElementCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType => ConfigurationElementCollectionType.BasicMap;

        protected override string ElementName => "module";

        protected override ConfigurationElement CreateNewElement()
        {
            return new ModuleConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ModuleConfigurationElement)element).ModuleName;
        }
    }

    /// <summary>
    /// No dependencies child element is declared, so a module element that has one fails to load as
    /// configuration. Prism 5 reads it into the module's dependencies.
    /// </summary>
    public class ModuleConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("assemblyFile", IsRequired = true)]
        public string AssemblyFile => (string)this["assemblyFile"];

        [ConfigurationProperty("moduleType", IsRequired = true)]
        public string ModuleType => (string)this["moduleType"];

        [ConfigurationProperty("moduleName", IsRequired = true, IsKey = true)]
        public string ModuleName => (string)this["moduleName"];

        [ConfigurationProperty("startupLoaded", IsRequired = false, DefaultValue = true)]
        public bool StartupLoaded => (bool)this["startupLoaded"];
    }
}
