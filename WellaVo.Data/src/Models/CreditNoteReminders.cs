/*
 * Reminder record for one credit note, holding its contact details, amounts and dates, with string
 * lengths limited by annotations.
 */
namespace WellaVo.Data.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class CreditNoteReminders
    {

        [Key]
        public int ReminderId { get; set; }
        
        [MaxLength(2)]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Nullable, so a reminder can exist without a company.
        /// </summary>
        public int? CompanyId { get; set; }

        [MaxLength(20)]
        public string CreditNoteNo { get; set; }

        public DateTime CreditNoteDate { get; set; }

        [MaxLength(100)]
        public string ContactFax { get; set; }

        [MaxLength(301)]
        public string ContactName { get; set; }

        [MaxLength(100)]
        public string ContactEmail { get; set; }

        public decimal CreditNoteAmountDue { get; set; }



        public decimal TotalAmount { get; set; }

        /// <summary>
        /// Non-nullable, so an unset date keeps DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CreditNotePaymentDate { get; set; }



    }
}
