/*
 * Registers the master data ribbon tab with the region named RibbonRegion when Prism initializes
 * this module. The region manager is supplied through the constructor.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;


namespace WellaVo.MasterData
{
    [Module(ModuleName = "MasterDataModule")]
    public class MasterDataModule : IModule
    {

        public MasterDataModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(MasterDataRibbonTab));
        }
    }
}
