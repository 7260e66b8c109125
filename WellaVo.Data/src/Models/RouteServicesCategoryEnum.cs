/*
 * Route fee categories 0 to 5; None is the default.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum RouteServicesCategoryEnum
    {
        None = 0,
        DayFare = 1,
        NightFare = 2,
        InitalFee = 3,
        CallFee = 4,
        Waiting = 5,
    }
}
