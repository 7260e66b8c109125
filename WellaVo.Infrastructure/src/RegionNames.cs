/*
 * Names of the ribbon and main regions, each equal to its own identifier.
 */
namespace WellaVo.Infrastructure
{
    public static class RegionNames
    {
        public const string RibbonRegion = "RibbonRegion";
        public const string MainRegion = "MainRegion";
    }
}
