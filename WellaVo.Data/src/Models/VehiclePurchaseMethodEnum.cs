/*
 * Leasing is 1, and the rest follow implicitly as 2 to 4.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VehiclePurchaseMethodEnum
    {
        Leasing = 1,
        Rent,
        Cash,
        OperatingLeasing
    }
}
