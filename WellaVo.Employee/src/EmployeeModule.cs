/*
 * Prism module that, when initialized, registers the employee ribbon tab view with the region
 * named RibbonRegion through the region manager passed to its constructor.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Employee
{
  [Module(ModuleName = "EmployeeModule")]
  public class EmployeeModule : IModule
  {
    public EmployeeModule(IRegionManager regionManager)
    {
      RegionManager = regionManager;
    }

    public IRegionManager RegionManager { get; set; }

    public void Initialize()
    {      
      RegionManager.RegisterViewWithRegion("RibbonRegion", typeof(EmployeeRibbonTab));
    }
  }
}
