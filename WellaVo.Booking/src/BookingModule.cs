/*
 * Prism module that, when initialized, registers the booking ribbon tab view with the region named
 * "RibbonRegion", through the region manager passed to its constructor.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Booking
{
    [Module(ModuleName = "BookingModule")]
    public class BookingModule : IModule
    {
        public BookingModule(IRegionManager regionManager)
        {
            this.RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            this.RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(BookingRibbonTab));
        }
    }
}
