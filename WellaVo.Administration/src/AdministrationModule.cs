/*
 * Prism module that, when initialized, adds the administration ribbon tab to the ribbon region
 * using the region manager passed to its constructor.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Administration
{
    [Module(ModuleName = "AdministrationModule")]
    public class AdministrationModule : IModule
    {
        public AdministrationModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            // Prism view discovery creates the tab once that region exists, so the region need not
            // exist yet.
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(AdministrationRibbonTab));
        }
    }
}
