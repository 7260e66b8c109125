namespace WellaVo.Infrastructure
{
    using System;
    using WellaVo.Data;
    using WellaVo.Data.Models;

    /// <summary>
    /// Cash-desk receipts of invoices paid in cash or by card.
    /// </summary>
    public static class InvoiceExtensions
    {
        /// <summary>
        /// True when the "HasElectronicSignature" application setting is "true": receipts are
        /// then created for cash and card invoices and signed by the web API.
        /// </summary>
        public static bool HasSignReceipt
        {
            get { return string.Equals(ValteMexSettings.HasElectronicSignature, "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Saves a receipt dated now for the invoice and returns its id; with sign, the web API
        /// signs it right away.
        /// </summary>
        public static int CreateReceipt(this Invoice invoice, WellaVoDbContext context, bool sign)
        {
            var receipt = new CashDeskReceipt { InvoiceId = invoice.Id, Date = DateTime.Now };
            context.CashDeskReceipt.Add(receipt);
            context.SaveChanges();
            if (sign)
            {
                WebApiClient.Instance.SignReceipt(receipt.Id);
            }

            return receipt.Id;
        }
    }
}
