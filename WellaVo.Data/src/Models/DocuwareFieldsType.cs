/*
 * DocuWare field-set kinds numbered 0 to 17. Plural and alternate names reuse earlier numbers
 * instead of adding new ones.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum DocuwareFieldsType
    {
        None = 0,
        Invoice = 1,
        CreditNote = 2,
                Offer = 3,
        Order = 4,
        Receipt = 5,
        Company = 6,
        Employee = 7,
        IncomingInvoice = 8,
        /// <summary>
        /// Invoices, CreditNoteInvoiceDocument, Offers and Companies equal 1, 2, 3 and 6, so
        /// ToString on those values may return either name.
        /// </summary>
        Invoices = Invoice,
        CreditNoteInvoiceDocument = CreditNote,
        Offers = Offer,
        Companies = Company,
        Supplier = 9,
        Purchase = 10,
        Delivery = 11,
        Claims = 12,
        Reports = 13,
        ExternalReports = 14,
        Tasks = 15,
        JournalReferralMedicine = 16,
        IsZahlungsgutschrift_Satzart = 17
    }
}
