/*
 * Vehicle condition; None is 0, the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VehicleConditionEnum
    {
        None = 0,
        New = 1,
        SecondHand = 2        
    }
}
