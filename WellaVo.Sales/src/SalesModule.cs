/*
 * Prism module that, when initialized, registers the SalesRibbonTab view with the region named
 * "RibbonRegion", using the region manager passed to its constructor.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Sales
{
    [Module(ModuleName = "SalesModule")]
    public class SalesModule : IModule
    {
        public SalesModule(IRegionManager regionManager)
        {
            this.RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            this.RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(SalesRibbonTab));
        }
    }
}
