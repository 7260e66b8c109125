/*
 * Sets up Prism with MEF composition, taking module definitions from the application configuration
 * and composing exports from this assembly plus WellaVo.*.dll files. It adapts Telerik
 * RadPaneGroup controls as regions, adds an auto-populate region behavior, and shows the
 * container-resolved Shell as the main window.
 */
using WellaVo.Infrastructure;
using WellaVo.Properties;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;
using System.Windows;
using Telerik.Windows.Controls;

namespace WellaVo
{
    public class WellaVoBootstrapper : MefBootstrapper
    {
        protected override IModuleCatalog CreateModuleCatalog()
        {
            return new ConfigurationModuleCatalog();
        }

        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = base.ConfigureRegionAdapterMappings();

            // The factory comes from the MEF container, so it must already be composed when Prism
            // calls this.
            var behaviorFactory = base.Container.GetExportedValue<IRegionBehaviorFactory>();
            // Without this mapping, a RadPaneGroup marked as a region would have no adapter.
            mappings.RegisterMapping(typeof(RadPaneGroup), new RadPaneGroupRegionAdapter(behaviorFactory));

            return mappings;
        }

        protected override void InitializeShell()
        {
            // The cast throws if the exported Shell is not a Window.
            Application.Current.MainWindow = (Window)this.Shell;
            Application.Current.MainWindow.Show();
        }

        protected override DependencyObject CreateShell()
        {
            return this.Container.GetExportedValue<Shell>();
        }

        protected override void ConfigureAggregateCatalog()
        {
            base.ConfigureAggregateCatalog();

            //Specific assemblies
            this.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(WellaVoBootstrapper).Assembly));

            //All Wellavo assemblies
            var directoryCatalog = new DirectoryCatalog(".", "WellaVo.*.dll");
            // The executable is added separately above because this pattern only matches
            // WellaVo.*.dll files.
            this.AggregateCatalog.Catalogs.Add(directoryCatalog);
        }

        protected override IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            var regionBehaviors = base.ConfigureDefaultRegionBehaviors();

            // AddIfMissing leaves any behavior already registered under this key in place.
            regionBehaviors.AddIfMissing("AutoPopulateExportedViewsBehavior", typeof(AutoPopulateExportedViewsBehavior));
            return regionBehaviors;
        }
    }
}
