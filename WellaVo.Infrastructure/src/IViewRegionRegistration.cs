/*
 * Contract exposing a single read-only region name string for view registration.
 */
namespace WellaVo.Infrastructure
{
    public interface IViewRegionRegistration
    {
        string RegionName { get; }
    }
}
