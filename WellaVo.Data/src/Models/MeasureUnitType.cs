/*
 * Unit kinds 0 to 5; None is the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum MeasureUnitType
    {
        None = 0,
        Time = 1,
        Distance = 2,
        Product = 3,
        Weight = 4,
        Volume = 5
    }
}
