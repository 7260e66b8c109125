/*
 * Geofencing notification channels; None is 0, the default.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum GeofencingNotificationTypeEnum
    {
        None = 0,
        Email = 1,
        Sms = 2,
    }
}
