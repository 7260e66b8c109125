/*
 * Ownership kinds; None is 0, the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VehicleOwnerTypeEnum
    {
        None = 0,
        Own = 1,
        Foreign = 2
    }
}
