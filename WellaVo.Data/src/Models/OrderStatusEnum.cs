/*
 * Order states 0 to 4; None is the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum OrderStatusEnum
    {
        None = 0,
        Draft = 1,
        Printed = 2,
        Booked = 3,
        Cancelled = 4
    }
}
