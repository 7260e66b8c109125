/*
 * Drive axle kinds; None is 0, and All is 3.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum DriveAxleTypeEnum
    {
        None = 0,
        Front = 1,
        Rear = 2,
        All = 3
    }
}
