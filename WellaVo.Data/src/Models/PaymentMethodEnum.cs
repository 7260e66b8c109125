/*
 * Payment methods 0 to 6, with None (0) as default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum PaymentMethodEnum
    {
        None = 0,
        Cash = 1,
        BankTransfer = 2,
        Cheque = 3,
        Offset = 4,
        CreditCard = 5,
        SEPA = 6
    }
}
