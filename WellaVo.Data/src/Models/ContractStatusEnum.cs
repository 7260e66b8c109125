/*
 * Contract states from None (0) through Cancelled (4).
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum ContractStatusEnum
    {
        None = 0,
        Recorded = 1,
        Dispatched = 2,
        Invoiced = 3,
        Cancelled = 4
    }
}
