/*
 * Geofencing event kinds; None is 0, the default value.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum GeofencingEventTypeEnum
    {
        None = 0,
        OutOfRoute = 1,
        Delay = 2,
    }
}
