/*
 * Event states 0 to 4; Active, Finished and Cancel alias 2, 3 and 4.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum EventStatusEnum
    {
        None = 0,
        Invalid = 1,
        Ongoing = 2,
        Expired = 3,
        Cancelled = 4,
        Active = Ongoing,
        Finished = Expired,
        Cancel = Cancelled
    }
}
