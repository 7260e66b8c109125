/*
 * Holds one flat record with settable properties only: ids paired with display names for people,
 * item, unit, invoice and credit note, plus times, price and VAT fields.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WellaVo.Data.Models
{
    public class ServiceRenderedDetail
    {
        /// <summary>
        /// The DataAnnotations [Key] attribute marks Id as the primary key.
        /// </summary>
        [Key]
        public Int32 Id { get; set; }

        public String SocialWorkerName { get; set; }

        public String RecipientName { get; set; }

        public DateTime StartTime { get; set; }

        /// <summary>
        /// Nullable, so a record may have no end time; readers must handle null.
        /// </summary>
        public DateTime? EndTime { get; set; }

        public String ServiceCode { get; set; }

        public Decimal SellPrice { get; set; }

        /// <summary>
        /// Nullable, as is InvoiceId; nothing here keeps them in step with the number strings
        /// below.
        /// </summary>
        public Int32? CreditNoteId { get; set; }

        public Int32? InvoiceId { get; set; }

        public Int32 ClientId { get; set; }

        /// <summary>
        /// Text, while VatRateValue is a Decimal; the class does not link the two.
        /// </summary>
        public String VatRate { get; set; }

        public String CurrencyCode { get; set; }

        public Int32 RecipientId { get; set; }

        public Int32 SocialWorkerId { get; set; }

        public String ItemName { get; set; }

        public String MeasureUnit { get; set; }

        public Int32 ItemId { get; set; }

        public String CreditNoteNo { get; set; }

        public String InvoiceNo { get; set; }

        public Int32 MeasureUnitId { get; set; }

        public Boolean CreditNoteSystem { get; set; }

        public Decimal VatRateValue { get; set; }

        /// <summary>
        /// Nullable, unlike RecipientId.
        /// </summary>
        public Int32? CareRecipientId { get; set; }

        public String CareRecipientName { get; set; }

    }
}
