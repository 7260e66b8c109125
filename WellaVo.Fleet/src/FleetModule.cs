/*
 * Registers the FleetRibbonTab view with the ribbon region when Prism initializes this module,
 * using the region manager passed to the constructor and kept in RegionManager.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Fleet
{
    [Module(ModuleName = "FleetModule")]
    public class FleetModule : IModule
    {
        public FleetModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }
        public IRegionManager RegionManager
        {
            get;
            set;
        }
        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(FleetRibbonTab));
        }
    }
}
