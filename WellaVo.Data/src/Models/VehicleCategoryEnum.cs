/*
 * Vehicle categories 0 to 7; Ersatzteil aliases SpareParts (4).
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VehicleCategoryEnum
    {
        None = 0,
        Truck = 1,
        Trailer = 2,
        Car = 3,
        SpareParts = 4,
        TransAM = 5,
        Ersatzteil = SpareParts,
        Truck_12 = 6,
        Truck_With_Semitrailer = 7
    }
}
