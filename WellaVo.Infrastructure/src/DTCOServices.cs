/*
 * Enumeration for DTCO services; it defines only None, value 0.
 */
namespace WellaVo.Infrastructure
{
    public enum DTCOServices
    {
        None = 0
    }
}
