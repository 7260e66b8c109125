/*
 * Prism module "IncomingInvoice". Its initialization registers the IncomingInvoicesRibbonTab view
 * with "RibbonRegion", so the tab is shown whenever that region is created.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.IncomingInvoices
{
    [Module(ModuleName = "IncomingInvoice")]
    public class IncomingInvoiceModule : IModule
    {
        public IncomingInvoiceModule(IRegionManager regionManager)
        {
            this.RegionManager = regionManager;
        }

        public IRegionManager RegionManager { get; set; }

        public void Initialize()
        {
            this.RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(IncomingInvoicesRibbonTab));
        }
    }
}
