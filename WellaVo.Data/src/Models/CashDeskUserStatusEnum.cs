/*
 * Cash-desk user states 0 to 4; Break is an alias of OnBreak (3).
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum CashDeskUserStatusEnum
    {
        None = 0,
        Available = 1,
        Busy = 2,
        OnBreak = 3,
        Break = OnBreak,
        Offline = 4
    }
}
