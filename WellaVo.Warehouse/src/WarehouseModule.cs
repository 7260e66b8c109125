/*
 * A Prism module whose Initialize registers WarehouseRibbonTab with the region named RibbonRegion,
 * so the tab appears wherever that region is hosted.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Warehouse
{
    [Module(ModuleName = nameof(WarehouseModule))]
    public class WarehouseModule : IModule
    {
        public WarehouseModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(WarehouseRibbonTab));
            
        }
    }
}
