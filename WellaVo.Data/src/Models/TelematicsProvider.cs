/*
 * [Flags] provider bits; several names alias single bits, and Omnitracs combines the first four.
 */
using System;
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    [Flags]
    public enum TelematicsProvider
    {
        None = 0,
        TransAM = 1,
        Styletronic = 2,
        CashDesk = 4,
        Idem = 8,
        NA = None,
        TransAm = TransAM,
        Cashdesk = CashDesk,
        IDEM = Idem,
        TomTom = 16,
        Holux = 32,
        /// <summary>
        /// 1|2|4|8 = 15. Bit 64 is unused, and PP is 128.
        /// </summary>
        Omnitracs = TransAM | Styletronic | CashDesk | Idem,
        PP = 128
    }
}
