/*
 * Prism module that, once initialized by the module loader, registers the ServicesDoneRibbonTab
 * view with the region named "RibbonRegion" through the region manager it receives in its
 * constructor.
 */
using System.ComponentModel.Composition;
using WellaVo.Data;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;

namespace WellaVo.ServicesDone
{
    [Module(ModuleName = "ServicesDoneModule")]
    public class ServicesDoneModule : IModule
    {
        public ServicesDoneModule(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(ServicesDoneRibbonTab));
        }
    }
}
