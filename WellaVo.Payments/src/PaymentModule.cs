/*
 * When Prism initializes the module, it registers the payments ribbon tab with "RibbonRegion",
 * using the region manager supplied through the constructor.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Payments
{
    [Module(ModuleName = "PaymentModule")]
    public class PaymentModule : IModule
    {
        public PaymentModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }
        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(PaymentsRibbonTab));
        }
    }
}
