// Stand-in for Prism 5's Microsoft.Practices.Prism.MefExtensions.MefBootstrapper: starts a Prism
// application on a MEF container.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Run goes through the steps in this order: logger, module catalog, aggregate catalog, container
    /// with the framework's services, service locator, region adapters, default region behaviours,
    /// shell, modules.
    /// </summary>
    public abstract class MefBootstrapper
    {
        protected ILoggerFacade Logger { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected AggregateCatalog AggregateCatalog { get; set; }

        protected CompositionContainer Container { get; set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            this.Logger = this.CreateLogger();
            this.Log("Creating the module catalog.");
            this.ModuleCatalog = this.CreateModuleCatalog();
            this.ConfigureModuleCatalog();
            this.Log("Creating the aggregate catalog.");
            this.AggregateCatalog = this.CreateAggregateCatalog();
            this.ConfigureAggregateCatalog();
            this.Log("Creating the container.");
            this.Container = this.CreateContainer();
            this.ConfigureContainer();
            this.ConfigureServiceLocator();
            this.Log("Configuring region adapters and default region behaviors.");
            this.ConfigureRegionAdapterMappings();
            this.ConfigureDefaultRegionBehaviors();
            this.Log("Creating the shell.");
            this.Shell = this.CreateShell();
            if (this.Shell != null)
            {
                RegionManager.SetRegionManager(this.Shell, this.Container.GetExportedValue<IRegionManager>());
                RegionManager.UpdateRegions();
                this.InitializeShell();
            }
            this.Log("Initializing the modules.");
            this.InitializeModules();
            this.Log("Bootstrapper sequence completed.");
        }

        protected virtual ILoggerFacade CreateLogger()
        {
            return new TraceLogger();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            // Prism 5's bootstrapper returns an empty ModuleCatalog by default. This stub reads
            // the configuration file's modules section, so InitializeModules throws when that
            // section is missing.
            return new ConfigurationModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual AggregateCatalog CreateAggregateCatalog()
        {
            return new AggregateCatalog();
        }

        /// <summary>
        /// Adds the framework's own parts, which it creates through the container.
        /// </summary>
        protected virtual void ConfigureAggregateCatalog()
        {
            this.AggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(AutoPopulateRegionBehavior)));
        }

        protected virtual CompositionContainer CreateContainer()
        {
            return new CompositionContainer(this.AggregateCatalog);
        }

        /// <summary>
        /// Exports the framework's services into the container.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            var batch = new CompositionBatch();
            batch.AddExportedValue<ILoggerFacade>(this.Logger);
            batch.AddExportedValue<IModuleCatalog>(this.ModuleCatalog);
            batch.AddExportedValue(this.AggregateCatalog);
            batch.AddExportedValue<IServiceLocator>(new MefServiceLocatorAdapter(this.Container));
            batch.AddExportedValue<IRegionManager>(new RegionManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IRegionBehaviorFactory>(new RegionBehaviorFactory());
            batch.AddExportedValue(new RegionAdapterMappings());
            batch.AddExportedValue(new RegionViewRegistry());
            this.Container.Compose(batch);
        }

        protected virtual void ConfigureServiceLocator()
        {
            var serviceLocator = this.Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => serviceLocator);
        }

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = this.Container.GetExportedValue<RegionAdapterMappings>();
            var behaviorFactory = this.Container.GetExportedValue<IRegionBehaviorFactory>();
            mappings.RegisterMapping(typeof(Selector), new SelectorRegionAdapter(behaviorFactory));
            mappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter(behaviorFactory));
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter(behaviorFactory));
            return mappings;
        }

        protected virtual IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            var behaviorFactory = this.Container.GetExportedValue<IRegionBehaviorFactory>();
            // Only AutoPopulateRegionBehavior is registered. Prism 5 also registers its other
            // default behaviours, such as the active-aware and region-context ones, so regions
            // here run none of them.
            behaviorFactory.AddIfMissing(AutoPopulateRegionBehavior.BehaviorKey, typeof(AutoPopulateRegionBehavior));
            return behaviorFactory;
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// Creates each module that the catalog loads at start-up, in catalog order, and calls its
        /// Initialize. The module's constructor parameters and imports come from the container.
        /// </summary>
        protected virtual void InitializeModules()
        {
            this.ModuleCatalog.Initialize();
            // Modules start only in catalog order. Prism 5's module manager also orders them by
            // their dependencies and can load OnDemand modules later; neither happens here.
            foreach (var moduleInfo in this.ModuleCatalog.Modules.Where(m => m.InitializationMode == InitializationMode.WhenAvailable))
            {
                this.Log("Initializing module " + moduleInfo.ModuleName + ".");
                var moduleType = LoadModuleType(moduleInfo);
                // The constructor with the most parameters is chosen, and each argument is
                // resolved through the service locator, which throws ActivationException for a
                // type the container does not export. Prism 5 obtains MEF modules as container
                // exports instead.
                var constructor = moduleType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
                var arguments = constructor.GetParameters()
                    .Select(p => ServiceLocator.Current.GetInstance(p.ParameterType))
                    .ToArray();
                var module = (IModule)constructor.Invoke(arguments);
                this.Container.SatisfyImportsOnce(module);
                module.Initialize();
            }
        }

        private static Type LoadModuleType(ModuleInfo moduleInfo)
        {
            if (string.IsNullOrEmpty(moduleInfo.Ref))
            {
                return Type.GetType(moduleInfo.ModuleType, true);
            }
            var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, moduleInfo.Ref));
            return assembly.GetType(moduleInfo.ModuleType.Split(',')[0].Trim(), true);
        }

        private void Log(string message)
        {
            this.Logger.Log(message);
        }
    }
}
