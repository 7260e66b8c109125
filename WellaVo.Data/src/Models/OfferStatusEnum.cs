/*
 * Offer states 0 to 5; None is the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum OfferStatusEnum
    {
        None = 0,
        Draft = 1,
        Printed = 2,
        Booked = 3,
        Cancelled = 4,
        Open = 5
    }
}
