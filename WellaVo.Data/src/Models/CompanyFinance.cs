/*
 * Holds one set of billing, currency, VAT, discount and credit values tied to a company, as an
 * object that tells listeners whenever a property really changes. Each property pairs a private
 * field with a setter that compares the incoming value to the stored one and returns early when
 * they match. Otherwise it stores the value and calls OnPropertyChanged with the property's name,
 * which raises PropertyChanged. Reference properties such as Company, Currency and PaymentTerms
 * sit beside integer Id properties; each is stored in its own field, and neither setter updates
 * the other.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyFinance : EntityBase, INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields hold all state; code that writes them directly instead of through
        /// the properties skips the equality check and raises no PropertyChanged.
        /// </summary>
        private int _id;
        private string _billingEmail;
        private Company _company;
        private int _companyId;
        private int? _creditNoteDeliveryMethod;
        private bool _creditNoteSystem;
        private Currency _creditSaldoCurrency;
        private int _creditSaldoCurrencyId;
        private string _creditorNo;
        private Currency _currency;
        private int _currencyId;
        private string _debitorNo;
        private int? _discount;
        private int? _discountTypeId;
        private DateTime _fromDate;
        private bool _hasVatRegistration;
        private int? _invoiceDeliveryMethod;
        private PaymentTerms _paymentTerms;
        private int? _paymentTermsId;
        private DateTime? _thruDate;
        private string _vatRegNo1;
        private string _vatRegNo2;
        private string _customerRating;
        private decimal? _creditLimit;

        /// <summary>
        /// Key marks Id as the primary key and DatabaseGenerated(Identity) says the database
        /// assigns it on insert, so a new instance holds the int default 0 until a value is written
        /// back.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return this._id; }
            set
            {
                // The early return keeps listeners from hearing about writes that change nothing:
                // setting Id to 7 twice raises the event only once.
                if (this._id == value)
                    return;
                this._id = value;
                this.OnPropertyChanged(nameof(Id));
            }
        }

        public string BillingEmail
        {
            get { return this._billingEmail; }
            set
            {
                // Ordinal comparison is exact in case and culture: "abc" to "ABC" raises the
                // event, null to null does not, and null to an empty string does because the two
                // are not equal.
                if (string.Equals(this._billingEmail, value, StringComparison.Ordinal))
                    return;
                this._billingEmail = value;
                this.OnPropertyChanged(nameof(BillingEmail));
            }
        }

        /// <summary>
        /// JsonIgnore makes Json.NET skip this reference in both directions, so JSON carries
        /// CompanyId but not the related object; being virtual, a derived type can override the
        /// accessors.
        /// </summary>
        [JsonIgnore]
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
                // object.Equals returns true for the same reference or two nulls and otherwise
                // defers to the stored object's own Equals, so whether two distinct Company
                // instances count as equal depends on that type.
                if (Equals(this._company, value))
                    return;
                this._company = value;
                this.OnPropertyChanged(nameof(Company));
            }
        }

        public int CompanyId
        {
            get { return this._companyId; }
            set
            {
                // Assigning CompanyId leaves the Company reference untouched, and the reverse
                // holds too; keeping the two consistent is up to the caller.
                if (this._companyId == value)
                    return;
                this._companyId = value;
                this.OnPropertyChanged(nameof(CompanyId));
            }
        }

        public int? CreditNoteDeliveryMethod
        {
            get { return this._creditNoteDeliveryMethod; }
            set
            {
                // Lifted == on int? treats two nulls as equal and null against any number as
                // different, so clearing a stored 2 to null raises the event.
                if (this._creditNoteDeliveryMethod == value)
                    return;
                this._creditNoteDeliveryMethod = value;
                this.OnPropertyChanged(nameof(CreditNoteDeliveryMethod));
            }
        }

        public bool CreditNoteSystem
        {
            get { return this._creditNoteSystem; }
            set
            {
                if (this._creditNoteSystem == value)
                    return;
                this._creditNoteSystem = value;
                this.OnPropertyChanged(nameof(CreditNoteSystem));
            }
        }

        /// <summary>
        /// This reference is kept apart from CreditSaldoCurrencyId in the same way as Currency is
        /// from CurrencyId, and both references are left out of JSON.
        /// </summary>
        [JsonIgnore]
        public virtual Currency CreditSaldoCurrency
        {
            get { return this._creditSaldoCurrency; }
            set
            {
                if (Equals(this._creditSaldoCurrency, value))
                    return;
                this._creditSaldoCurrency = value;
                this.OnPropertyChanged(nameof(CreditSaldoCurrency));
            }
        }

        public int CreditSaldoCurrencyId
        {
            get { return this._creditSaldoCurrencyId; }
            set
            {
                if (this._creditSaldoCurrencyId == value)
                    return;
                this._creditSaldoCurrencyId = value;
                this.OnPropertyChanged(nameof(CreditSaldoCurrencyId));
            }
        }

        public string CreditorNo
        {
            get { return this._creditorNo; }
            set
            {
                if (string.Equals(this._creditorNo, value, StringComparison.Ordinal))
                    return;
                this._creditorNo = value;
                this.OnPropertyChanged(nameof(CreditorNo));
            }
        }

        [JsonIgnore]
        public virtual Currency Currency
        {
            get { return this._currency; }
            set
            {
                if (Equals(this._currency, value))
                    return;
                this._currency = value;
                this.OnPropertyChanged(nameof(Currency));
            }
        }

        public int CurrencyId
        {
            get { return this._currencyId; }
            set
            {
                if (this._currencyId == value)
                    return;
                this._currencyId = value;
                this.OnPropertyChanged(nameof(CurrencyId));
            }
        }

        public string DebitorNo
        {
            get { return this._debitorNo; }
            set
            {
                if (string.Equals(this._debitorNo, value, StringComparison.Ordinal))
                    return;
                this._debitorNo = value;
                this.OnPropertyChanged(nameof(DebitorNo));
            }
        }

        public int? Discount
        {
            get { return this._discount; }
            set
            {
                if (this._discount == value)
                    return;
                this._discount = value;
                this.OnPropertyChanged(nameof(Discount));
            }
        }

        public int? DiscountTypeId
        {
            get { return this._discountTypeId; }
            set
            {
                if (this._discountTypeId == value)
                    return;
                this._discountTypeId = value;
                this.OnPropertyChanged(nameof(DiscountTypeId));
            }
        }

        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so assigning a UTC value
                // whose ticks match the stored local one returns early and keeps the old Kind.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public bool HasVatRegistration
        {
            get { return this._hasVatRegistration; }
            set
            {
                if (this._hasVatRegistration == value)
                    return;
                this._hasVatRegistration = value;
                this.OnPropertyChanged(nameof(HasVatRegistration));
            }
        }

        public int? InvoiceDeliveryMethod
        {
            get { return this._invoiceDeliveryMethod; }
            set
            {
                if (this._invoiceDeliveryMethod == value)
                    return;
                this._invoiceDeliveryMethod = value;
                this.OnPropertyChanged(nameof(InvoiceDeliveryMethod));
            }
        }

        [JsonIgnore]
        public virtual PaymentTerms PaymentTerms
        {
            get { return this._paymentTerms; }
            set
            {
                if (Equals(this._paymentTerms, value))
                    return;
                this._paymentTerms = value;
                this.OnPropertyChanged(nameof(PaymentTerms));
            }
        }

        public int? PaymentTermsId
        {
            get { return this._paymentTermsId; }
            set
            {
                if (this._paymentTermsId == value)
                    return;
                this._paymentTermsId = value;
                this.OnPropertyChanged(nameof(PaymentTermsId));
            }
        }

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // The nullable comparison uses the same tick rule; null matches only null, so
                // setting an end date on an open record raises the event.
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
            }
        }

        public string VatRegNo1
        {
            get { return this._vatRegNo1; }
            set
            {
                if (string.Equals(this._vatRegNo1, value, StringComparison.Ordinal))
                    return;
                this._vatRegNo1 = value;
                this.OnPropertyChanged(nameof(VatRegNo1));
            }
        }

        public string VatRegNo2
        {
            get { return this._vatRegNo2; }
            set
            {
                if (string.Equals(this._vatRegNo2, value, StringComparison.Ordinal))
                    return;
                this._vatRegNo2 = value;
                this.OnPropertyChanged(nameof(VatRegNo2));
            }
        }

        public string CustomerRating
        {
            get { return this._customerRating; }
            set
            {
                if (string.Equals(this._customerRating, value, StringComparison.Ordinal))
                    return;
                this._customerRating = value;
                this.OnPropertyChanged(nameof(CustomerRating));
            }
        }

        public decimal? CreditLimit
        {
            get { return this._creditLimit; }
            set
            {
                // Decimal equality ignores scale: a stored 100.0 and an incoming 100.00 compare
                // equal, so no event fires and the stored value keeps its single decimal place.
                if (this._creditLimit == value)
                    return;
                this._creditLimit = value;
                this.OnPropertyChanged(nameof(CreditLimit));
            }
        }

        #region Events

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing delegate field, so
        /// serialisers that honour that attribute do not try to write out subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so outside code or a subclass can raise the event for any name,
        /// including one that matches no property.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the delegate once, so it does nothing when nobody
            // has subscribed and cannot fail if the last handler is removed in between; each raise
            // allocates new event args.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
