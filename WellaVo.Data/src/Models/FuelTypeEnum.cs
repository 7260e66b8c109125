/*
 * Fuel kinds; None is 0, the default value.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum FuelTypeEnum
    {
        None = 0,
        Gasoline = 1,
        Diesel = 2
    }
}
