/*
 * Holds an invoice's parties, payment terms, currency, lines and money totals, and notifies
 * listeners through PropertyChanged. Calculate walks a given collection of InvoiceLine items and
 * writes NetAmount, Taxable, VatAmount, TotalAmount, TotalAmountWithoutDiscount, DiscountAmount
 * and AmountDue through the property setters, so bound views see each update. Calculate reads
 * ReverseCharge, DifferentialTaxation and AmountPaid, so these must be set before it is called.
 * Buyer and seller are kept as ids, as navigation objects and as separate name and VAT number
 * strings. Equality and hashing depend only on Id.
 */
using DataAnnotationsExtensions;
using Newtonsoft.Json;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Invoice entity that raises PropertyChanged for every property whose value actually
    /// changes. Its totals are only derived when Calculate is called; setting lines or AmountPaid
    /// does not recompute them.
    /// </summary>
    public class Invoice : EntityBase, IDocuWareDocument, INotifyPropertyChanged
    {        
        #region Fields

        private int id;
        private string no;
        private DateTime date;
        private DateTime? dateOfPayment;
        private DateTime? paymentDueDate;
        private int? buyerId;
        private Company buyer;
        private int? sellerId;
        private Company seller;
        /// <summary>
        /// Kept apart from Buyer; assigning the Buyer object does not fill this string.
        /// </summary>
        private string buyerName;
        private string sellerName;
        private string buyerVatNo;
        private string sellerVatNo;
        private int? paymentTermsId;
        private PaymentTerms paymentTerms;
        private int paymentMethodId;
        private Category paymentMethod;
        private int currencyId;
        private Currency currency;
        /// <summary>
        /// Nullable because Calculate sets Taxable and VatAmount to null under reverse charge or
        /// differential taxation; it resets both to 0 before summing.
        /// </summary>
        private decimal? taxable;
        private decimal netAmount;
        private decimal? vatAmount;
        private decimal totalAmount;
        private decimal amountPaid;
        private decimal amountDue;
        private bool reverseCharge;
        private bool differentialTaxation;
        private string notes;
        private int reminderNo;
        private DateTime? sendTime;
        private int? invoiceDeliveredBy;
        /// <summary>
        /// Calculate does not read this field; it sums whatever collection it is given.
        /// </summary>
        private ObservableCollection<InvoiceLine> invoiceLines;
        private int invoiceStatusId;
        private Category invoiceStatus;
        private string modifyUser;
        private DateTime? modifyDate;
        private int? docuwareDocumentId;
        /// <summary>
        /// Written only by Calculate, so this and discountAmount stay null until Calculate runs.
        /// </summary>
        private decimal? totalAmountWithoutDiscount;
        private decimal? discountAmount;
        private DateTime? emailSendDate;
        private int? cashDeviceId;
        private int? createdById;
        private Employee createdBy;
        /// <summary>
        /// Stored flag only; Calculate never sets it, even when its totals come out negative.
        /// </summary>
        private bool hasNegativeAmount;
        private int invoiceTypeId;
        private bool isBottomUp;
        private int? orderId;

        /// <summary>
        /// The field: target makes handlers non-serialized under formatters that honour
        /// NonSerialized.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties
        /// <summary>
        /// Equals and GetHashCode compare only this value.
        /// </summary>
        [Key]
        public int Id
        {
            get { return id; }
            set
            {
                // The equality guard returns early on an unchanged value, so the event fires only
                // on a real change. Every setter below follows the same pattern.
                if (id == value) { return; }
                id = value;
                OnPropertyChanged("Id");
            }
        }
        /// <summary>
        /// Validation rejects null, empty or whitespace-only numbers, and numbers longer than 20
        /// characters.
        /// </summary>
        [MaxLength(20)]
        [Required]
        public string No
        {
            get { return no; }
            set
            {
                if (no == value) { return; }
                no = value;
                OnPropertyChanged("No");
            }
        }
        [Required]
        public DateTime Date
        {
            get { return date; }
            set
            {
                if (date == value) { return; }
                date = value;
                OnPropertyChanged("Date");
            }
        }
        public DateTime? DateOfPayment
        {
            get
            {
                return dateOfPayment;
            }
            set
            {
                // Nullable == treats two nulls as equal and null as unequal to any date, so
                // clearing an already null date raises nothing.
                if (dateOfPayment == value) { return; }
                dateOfPayment = value;
                OnPropertyChanged("DateOfPayment");
            }
        }
        public DateTime? PaymentDueDate
        {
            get { return paymentDueDate; }
            set
            {
                if (paymentDueDate == value) { return; }
                paymentDueDate = value;
                OnPropertyChanged("PaymentDueDate");
            }
        }
        public int? BuyerId
        {
            get { return buyerId; }
            set
            {
                if (buyerId == value) { return; }
                buyerId = value;
                OnPropertyChanged("BuyerId");
            }
        }
        public virtual Company Buyer
        {
            get { return buyer; }
            set
            {
                // object.Equals handles a null side and then defers to Company's own Equals.
                // Whether a different instance with the same data counts as a change therefore
                // depends on that type.
                if (object.Equals(buyer, value)) { return; }
                buyer = value;
                OnPropertyChanged("Buyer");
            }
        }
        public int? SellerId
        {
            get { return sellerId; }
            set
            {
                if (sellerId == value) { return; }
                sellerId = value;
                OnPropertyChanged("SellerId");
            }
        }
        public virtual Company Seller
        {
            get { return seller; }
            set
            {
                if (object.Equals(seller, value)) { return; }
                seller = value;
                OnPropertyChanged("Seller");
            }
        }
        [MaxLength(128)]
        public string BuyerName
        {
            get { return buyerName; }
            set
            {
                if (buyerName == value) { return; }
                buyerName = value;
                OnPropertyChanged("BuyerName");
            }
        }
        [MaxLength(128)]
        public string SellerName
        {
            get { return sellerName; }
            set
            {
                if (sellerName == value) { return; }
                sellerName = value;
                OnPropertyChanged("SellerName");
            }
        }
        public string BuyerVatNo
        {
            get { return buyerVatNo; }
            set
            {
                if (buyerVatNo == value) { return; }
                buyerVatNo = value;
                OnPropertyChanged("BuyerVatNo");
            }
        }
        public string SellerVatNo
        {
            get { return sellerVatNo; }
            set
            {
                if (sellerVatNo == value) { return; }
                sellerVatNo = value;
                OnPropertyChanged("SellerVatNo");
            }
        }
        public int? PaymentTermsId
        {
            get { return paymentTermsId; }
            set
            {
                if (paymentTermsId == value) { return; }
                paymentTermsId = value;
                OnPropertyChanged("PaymentTermsId");
            }
        }
        public virtual PaymentTerms PaymentTerms
        {
            get { return paymentTerms; }
            set
            {
                if (object.Equals(paymentTerms, value)) { return; }
                paymentTerms = value;
                OnPropertyChanged("PaymentTerms");
            }
        }
        /// <summary>
        /// Required can never fail on a non-nullable int, so Min(1) is what makes validation reject
        /// the default 0.
        /// </summary>
        [Required, Min(1)]
        public int PaymentMethodId
        {
            get { return paymentMethodId; }
            set
            {
                if (paymentMethodId == value) { return; }
                paymentMethodId = value;
                OnPropertyChanged("PaymentMethodId");
            }
        }
        public virtual Category PaymentMethod
        {
            get { return paymentMethod; }
            set
            {
                if (object.Equals(paymentMethod, value)) { return; }
                paymentMethod = value;
                OnPropertyChanged("PaymentMethod");
            }
        }
        [Required]
        public int CurrencyId
        {
            get { return currencyId; }
            set
            {
                if (currencyId == value) { return; }
                currencyId = value;
                OnPropertyChanged("CurrencyId");
            }
        }
        /// <summary>
        /// The navigation property is named CurrencyDetail, and its change event uses that name,
        /// not Currency.
        /// </summary>
        public virtual Currency CurrencyDetail
        {
            get { return currency; }
            set
            {
                if (object.Equals(currency, value)) { return; }
                currency = value;
                OnPropertyChanged("CurrencyDetail");
            }
        }
        public decimal? Taxable
        {
            get { return taxable; }
            set
            {
                if (taxable == value) { return; }
                taxable = value;
                OnPropertyChanged("Taxable");
            }
        }
        public decimal NetAmount
        {
            get { return netAmount; }
            set
            {
                if (netAmount == value) { return; }
                netAmount = value;
                OnPropertyChanged("NetAmount");
            }
        }
        public decimal? VatAmount
        {
            get { return vatAmount; }
            set
            {
                if (vatAmount == value) { return; }
                vatAmount = value;
                OnPropertyChanged("VatAmount");
            }
        }
        public decimal TotalAmount
        {
            get { return totalAmount; }
            set
            {
                if (totalAmount == value) { return; }
                totalAmount = value;
                OnPropertyChanged("TotalAmount");
            }
        }
        /// <summary>
        /// Validation rejects a negative paid amount; Calculate subtracts this value from
        /// TotalAmount to get AmountDue.
        /// </summary>
        [Min(0)]
        public decimal AmountPaid
        {
            get { return amountPaid; }
            set
            {
                if (amountPaid == value) { return; }
                amountPaid = value;
                OnPropertyChanged("AmountPaid");
            }
        }
        /// <summary>
        /// Written by Calculate as TotalAmount minus AmountPaid: for example, 240 total and 50 paid
        /// give 190. If more was paid than owed, the negative result is stored as is.
        /// </summary>
        public decimal AmountDue
        {
            get { return amountDue; }
            set
            {
                if (amountDue == value) { return; }
                amountDue = value;
                OnPropertyChanged("AmountDue");
            }
        }
        /// <summary>
        /// When this or DifferentialTaxation is true, Calculate strips VAT out of both totals and
        /// sets Taxable and VatAmount to null.
        /// </summary>
        public bool ReverseCharge
        {
            get { return reverseCharge; }
            set
            {
                if (reverseCharge == value) { return; }
                reverseCharge = value;
                OnPropertyChanged("ReverseCharge");
            }
        }
        public bool DifferentialTaxation
        {
            get { return differentialTaxation; }
            set
            {
                if (differentialTaxation == value) { return; }
                differentialTaxation = value;
                OnPropertyChanged("DifferentialTaxation");
            }
        }
        [MaxLength(500)]
        public string Notes
        {
            get { return notes; }
            set
            {
                if (notes == value) { return; }
                notes = value;
                OnPropertyChanged("Notes");
            }
        }
        public int ReminderNo
        {
            get { return reminderNo; }
            set
            {
                if (reminderNo == value) { return; }
                reminderNo = value;
                OnPropertyChanged("ReminderNo");
            }
        }
        public DateTime? SendTime
        {
            get { return sendTime; }
            set
            {
                if (sendTime == value) { return; }
                sendTime = value;
                OnPropertyChanged("SendTime");
            }
        }
        public int? InvoiceDeliveredBy
        {
            get { return invoiceDeliveredBy; }
            set
            {
                if (invoiceDeliveredBy == value) { return; }
                invoiceDeliveredBy = value;
                OnPropertyChanged("InvoiceDeliveredBy");
            }
        }
        public virtual ObservableCollection<InvoiceLine> InvoiceLines
        {
            get { return invoiceLines; }
            set
            {
                // ObservableCollection has reference equality, so assigning a new collection with
                // the same items still raises the event. Adding or removing items in the current
                // collection does not raise it.
                if (object.Equals(invoiceLines, value)) { return; }
                invoiceLines = value;
                OnPropertyChanged("InvoiceLines");
            }
        }
        /// <summary>
        /// As with PaymentMethodId, Min(1) is what rejects an unset 0.
        /// </summary>
        [Required, Min(1)]
        public int InvoiceStatusId
        {
            get { return invoiceStatusId; }
            set
            {
                if (invoiceStatusId == value) { return; }
                invoiceStatusId = value;
                OnPropertyChanged("InvoiceStatusId");
            }
        }
        public virtual Category InvoiceStatus
        {
            get { return invoiceStatus; }
            set
            {
                if (object.Equals(invoiceStatus, value)) { return; }
                invoiceStatus = value;
                OnPropertyChanged("InvoiceStatus");
            }
        }
        /// <summary>
        /// Marked computed: the database generates this value when the row is inserted or updated.
        /// The same holds for ModifyDate below.
        /// </summary>
        [MaxLength(128)]
        [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return modifyUser; }
            set
            {
                if (modifyUser == value) { return; }
                modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }
        [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return modifyDate; }
            set
            {
                if (modifyDate == value) { return; }
                modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        /// <summary>
        /// JsonIgnore here and on the next three properties keeps them out of Newtonsoft.Json
        /// output.
        /// </summary>
        [JsonIgnore]
        public int? DocuwareDocumentId
        {
            get
            {
                return docuwareDocumentId;
            }
            set
            {
                if (docuwareDocumentId == value)
                {
                    return;
                }
                docuwareDocumentId = value;
                OnPropertyChanged("DocuwareDocumentId");
            }
        }

        [JsonIgnore]
        public decimal? TotalAmountWithoutDiscount
        {
            get
            {
                return totalAmountWithoutDiscount;
            }
            set
            {
                if (totalAmountWithoutDiscount == value)
                {
                    return;
                }
                totalAmountWithoutDiscount = value;
                OnPropertyChanged("TotalAmountWithoutDiscount");
            }
        }

        [JsonIgnore]
        public decimal? DiscountAmount
        {
            get
            {
                return discountAmount;
            }
            set
            {
                if (discountAmount == value)
                {
                    return;
                }
                discountAmount = value;
                OnPropertyChanged("DiscountAmount");
            }
        }

        [JsonIgnore]
        public DateTime? EmailSendDate
        {
            get { return emailSendDate; }
            set
            {
                if (emailSendDate == value) { return; }
                emailSendDate = value;
                // SentToEmail has no setter, so its change is announced from here. It is raised on
                // every date change, though its value only flips when the date moves between null
                // and a value.
                OnPropertyChanged("SentToEmail");
                OnPropertyChanged("EmailSendDate");
            }
        }

        /// <summary>
        /// Derived from EmailSendDate and not mapped to a column, so it is never stored.
        /// </summary>
        [JsonIgnore, System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool SentToEmail
        {
            get
            {
                return EmailSendDate != null;
            }
        }

        public int? CashDeviceId
        {
            get { return cashDeviceId; }
            set
            {
                if (cashDeviceId == value) { return; }
                cashDeviceId = value;
                OnPropertyChanged("CashDeviceId");
            }
        }

        public int? CreatedById
        {
            get { return createdById; }
            set
            {
                if (createdById == value) { return; }
                createdById = value;
                OnPropertyChanged("CreatedById");
            }
        }

        /// <summary>
        /// The Employee object is left out of JSON, but CreatedById still serializes.
        /// </summary>
        [JsonIgnore]
        public virtual Employee CreatedBy
        {
            get { return createdBy; }
            set
            {
                if (Equals(createdBy, value)) { return; }
                createdBy = value;
                OnPropertyChanged("CreatedBy");
            }
        }

        public bool HasNegativeAmount
        {
            get { return hasNegativeAmount; }
            set
            {
                if (hasNegativeAmount == value) { return; }
                hasNegativeAmount = value;
                OnPropertyChanged("HasNegativeAmount");
            }
        }

        public int InvoiceTypeId
        {
            get { return invoiceTypeId; }
            set
            {
                if (invoiceTypeId == value) { return; }
                invoiceTypeId = value;
                OnPropertyChanged("InvoiceTypeId");
            }
        }

        public bool IsBottomUp
        {
            get { return isBottomUp; }
            set
            {
                if (isBottomUp == value) { return; }
                isBottomUp = value;
                OnPropertyChanged("IsBottomUp");
            }
        }

        public int? OrderId
        {
            get { return orderId; }
            set
            {
                if (orderId == value) { return; }
                orderId = value;
                OnPropertyChanged("OrderId");
            }
        }
        #endregion

        /// <summary>
        /// Sums the given lines into the invoice totals. Example: one line with Amount 100,
        /// Quantity 2, VatRate 20, VatAmount 20 and UnitPrice 110 gives NetAmount 200, Taxable 200,
        /// TotalAmount 240, VatAmount 40, TotalAmountWithoutDiscount 264 and DiscountAmount 24.
        /// With AmountPaid 50, AmountDue is 190.
        /// </summary>
        public void Calculate(ObservableCollection<InvoiceLine> invoiceLines)
        {
            // A null collection leaves every total as it was, including values from an earlier
            // run.
            if (invoiceLines == null)
                return;

            decimal calculatedNetAmount = 0;
            decimal vatAmount = 0;
            decimal totalUnitPriceVatAmount = 0;
            decimal totalAmountWithoutDiscount = 0;

            // Taxable and VatAmount are nullable, and nullable addition yields null when either
            // side is null. Setting both to 0 first lets the sums in the loop accumulate even
            // after an earlier reverse-charge run left them null.
            this.VatAmount = vatAmount;
            vatAmount = 0;
            this.Taxable = vatAmount;
            this.TotalAmount = 0;

            foreach (var invoiceLine in invoiceLines)
            {
                // Each term is rounded to 6 decimals, midpoint away from zero, before it is added:
                // 2.0000005 becomes 2.000001. The same rounding applies to every summed term
                // below.
                calculatedNetAmount += Math.Round(invoiceLine.Amount * invoiceLine.Quantity, 6, MidpointRounding.AwayFromZero);

                // Only lines with a VAT rate add to Taxable and to the running VatAmount. A line
                // with a rate but no VAT amount adds to Taxable only.
                if (invoiceLine.VatRate != null)
                {
                    Taxable = (Taxable + Math.Round(invoiceLine.Amount * invoiceLine.Quantity, 6, MidpointRounding.AwayFromZero));
                    if (invoiceLine.VatAmount != null)
                    {
                        VatAmount = VatAmount + (Math.Round((decimal)invoiceLine.VatAmount * invoiceLine.Quantity, 6, MidpointRounding.AwayFromZero));
                    }
                }
                // A missing line VAT amount or rate counts as 0 below, so a line without VAT still
                // adds Amount × Quantity to TotalAmount.
                decimal LineVatAmount = invoiceLine.VatAmount ?? 0;
                decimal lineVatRate = invoiceLine.VatRate ?? 0;


                // Summed through the property setter, so PropertyChanged fires for TotalAmount on
                // each line.
                TotalAmount += Math.Round((invoiceLine.Amount + LineVatAmount) * invoiceLine.Quantity, 6, MidpointRounding.AwayFromZero);

                // The undiscounted total uses UnitPrice while the net uses Amount; the gap between
                // them later becomes DiscountAmount.
                totalAmountWithoutDiscount += Math.Round(invoiceLine.UnitPrice * invoiceLine.Quantity, 6, MidpointRounding.AwayFromZero);
                // VatRate is a percentage: a rate of 20 with UnitPrice 110 and Quantity 2 adds 110
                // × 0.2 × 2 = 44.
                totalUnitPriceVatAmount += (Math.Round(invoiceLine.UnitPrice * (lineVatRate / 100) * invoiceLine.Quantity, 6, MidpointRounding.AwayFromZero));
            }

            NetAmount = calculatedNetAmount;
            // For a positive total, VAT is recomputed as gross minus net and replaces the per-line
            // sum: 240 − 200 = 40. This difference also includes VAT amounts on lines without a
            // rate. With a zero or negative total, the per-line sum from the loop stands.
            if (TotalAmount > 0)
            {
                VatAmount = TotalAmount - NetAmount;
            }

            // The undiscounted total includes VAT on unit prices: 220 + 44 = 264 in the example.
            TotalAmountWithoutDiscount = totalAmountWithoutDiscount + totalUnitPriceVatAmount;

            // Strips VAT from both totals using the figures above: 240 − 40 = 200 and 264 − 44 =
            // 220. VatAmount is read before it is set to null, so the order of these four lines
            // matters.
            if (ReverseCharge || DifferentialTaxation)
            {
                TotalAmount = TotalAmount - (VatAmount ?? 0);
                TotalAmountWithoutDiscount = TotalAmountWithoutDiscount - totalUnitPriceVatAmount;
                Taxable = null;
                VatAmount = null;
            }

            // Uses TotalAmount after any VAT removal: 200 − 50 = 150 under reverse charge in the
            // example.
            AmountDue = TotalAmount - AmountPaid;
            // 264 − 240 = 24 normally, or 220 − 200 = 20 with VAT stripped. The result is negative
            // when line Amount exceeds UnitPrice.
            DiscountAmount = TotalAmountWithoutDiscount - TotalAmount;
        }

        /// <summary>
        /// Two Invoice instances are equal when their Ids match, whatever their other fields hold,
        /// so any two invoices both at Id 0 count as equal. Null or a non-Invoice gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The as cast also accepts instances of types derived from Invoice.
            var invoice = obj as Invoice;
            if (invoice == null)
                return false;

            if (Id == invoice.Id)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, so equal invoices always produce equal
            // hashes.
            return Id.GetHashCode();
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed after the null check
            // cannot cause a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
