/*
 * Vehicle usage kinds 0 to 3; None is default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VehicleUsageEnum
    {
        None = 0,
        Rent = 1,
        Work = 2,
        Sale = 3
    }
}
