/*
 * Checks that the modules listed in the modules section of WellaVo.exe.config and the module
 * classes in the output folder's WellaVo.*.dll files match both ways. ConfiguredModules reads that
 * section through ConfigurationManager. The first test resolves each entry's file and type; the
 * second loads each assembly and requires every concrete IModule it yields to be listed.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.Prism.Modularity;
using Xunit;

namespace WellaVo.Tests
{
    /// <summary>
    /// The start: WellaVoBootstrapper loads the modules that App.config's modules section lists
    /// (ConfigurationModuleCatalog) from the WellaVo.*.dll files beside WellaVo.exe.
    /// </summary>
    public class StartTests
    {
        private static readonly string OutputFolder = AppDomain.CurrentDomain.BaseDirectory;

        private static ModuleConfigurationElement[] ConfiguredModules()
        {
            // Opens the program's config file beside the tests, not the test host's own.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(OutputFolder, "WellaVo.exe.config") };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            var section = (ModulesConfigurationSection)configuration.GetSection("modules");
            return section.Modules.Cast<ModuleConfigurationElement>().ToArray();
        }

        private static bool IsModule(Type type)
        {
            try
            {
                return typeof(IModule).IsAssignableFrom(type) && !type.IsAbstract;
            }
            catch (TypeLoadException)
            {
                // Types built on WPF do not load under Mono; the module classes do.
                return false;
            }
        }

        [Fact]
        public void EachConfiguredModuleIsAModuleInItsAssemblyBesideTheProgram()
        {
            foreach (var module in ConfiguredModules())
            {
                Assert.True(File.Exists(Path.Combine(OutputFolder, module.AssemblyFile)), module.AssemblyFile);
                // GetType with throwOnError set to true makes an unresolvable type fail the test
                // with its exception.
                Assert.True(typeof(IModule).IsAssignableFrom(Type.GetType(module.ModuleType, true)), module.ModuleType);
            }
        }

        [Fact]
        public void EachModuleBesideTheProgramIsConfigured()
        {
            // ModuleType is assembly-qualified, so the part before the first comma is the full
            // type name compared below.
            var configured = ConfiguredModules().Select(x => x.ModuleType.Split(',')[0].Trim()).ToList();
            foreach (var file in Directory.GetFiles(OutputFolder, "WellaVo.*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Types that failed to load are null in e.Types; the rest are still checked.
                    types = e.Types.Where(x => x != null).ToArray();
                }
                foreach (var type in types.Where(IsModule))
                {
                    Assert.Contains(type.FullName, configured);
                }
            }
        }
    }
}
