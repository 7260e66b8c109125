/*
 * Payment states; None is 0, the default value.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum PaymentStatus
    {
        None = 0,
        Open = 1,
        Done = 2
    }
}
