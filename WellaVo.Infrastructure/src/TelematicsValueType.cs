/*
 * Value kinds for telematics entries, from Satuses at 0 to Enum at 4.
 */
namespace WellaVo.Infrastructure
{
    public enum TelematicsValueType
    {
        Satuses = 0,
        Boolean = 1,
        DisplayOnly = 2,
        Number = 3,
        Enum = 4
    }
}
