/*
 * Telematics service choices; the upper-case names are aliases sharing TransAM's and Styletronic's
 * values.
 */
namespace WellaVo.Infrastructure
{
    public enum TelematicsEnumServiceEnum
    {
        None = 0,
        TransAM = 1,
        DTCO = 2,
        FMS = 3,
        Styletronic = 4,
        All = 5,
        TRANSAM = TransAM,
        STYLETRONIC = Styletronic
    }
}
