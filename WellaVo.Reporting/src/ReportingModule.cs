/*
 * A Prism module whose Initialize registers ReportingRibbonTab with the region named
 * "RibbonRegion", so the region creates that tab when it is displayed.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Reporting
{
    [Module(ModuleName = "ReportingModule")]
    public class ReportingModule : IModule
    {
        public ReportingModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        #region Properties

        public IRegionManager RegionManager { get; set; }

        #endregion

        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(ReportingRibbonTab));
        }
    }
}
