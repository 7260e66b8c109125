/*
 * VAT rate kinds numbered 0 to 6, with None (0) as the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum VatRateEnum
    {
        None = 0,
        BetragSatzNormal = 1,
        BetragSatzErmaessigt1 = 2,
        BetragSatzErmaessigt2 = 3,
        Nullbelegen = 4,
        BetragSatzBesonders = 5,
        Befreit = 6
    }
}
