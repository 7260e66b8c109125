/*
 * Enumeration for FMS services; it defines only None, value 0.
 */
namespace WellaVo.Infrastructure
{
    public enum FMSServices
    {
        None = 0
    }
}
