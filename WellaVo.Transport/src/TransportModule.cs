/*
 * Prism module that, on Initialize, registers TransportRibbonTab with "RibbonRegion", so the tab
 * is created when that region is displayed.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;

namespace WellaVo.Transport
{
    [Module(ModuleName="TransportModule")]
    public class TransportModule: IModule 
    {
        public TransportModule(IRegionManager regionManager)
        {
            this.RegionManager = regionManager;
        }
        
        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            this.RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(TransportRibbonTab));
        }
    }
}
