/*
 * Payment kinds; None is 0, the default value.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum PaymentTypeEnum
    {
        None = 0,
        Inkasso = 1,
        Transfer = 2
    }
}
