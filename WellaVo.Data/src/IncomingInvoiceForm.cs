/*
 * Invoice form values are powers of two, so they OR together: ToPay | ToBook = 5.
 */
using System.Windows;

namespace WellaVo.Data
{
    public enum IncomingInvoiceForm
    {
        None = 0,
        ToPay = 1,
        ToCheck = 2,
        ToBook = 4,
        VendorProposal = 8,
        BookingProposal = 16,
        BookedInvoice = 32
    }
}
