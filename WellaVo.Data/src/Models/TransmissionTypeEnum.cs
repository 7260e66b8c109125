/*
 * Transmission kinds; None is 0, the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum TransmissionTypeEnum
    {
        None = 0,
        Manual = 1,
        Automatic = 2
    }
}
