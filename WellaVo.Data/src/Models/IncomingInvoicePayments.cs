/*
 * Records one payment against an incoming invoice: its amount, date, currency, two account numbers
 * and a payment status. Each related entity appears twice, as an integer key (CurrencyId,
 * IncomingInvoiceId, PaymentStatusId) and as a navigation property. The two are set independently,
 * so assigning one does not update the other. Every setter returns early when the value is
 * unchanged and otherwise raises PropertyChanged with the nameof name, so listeners see the exact
 * member that changed. UniqueIdentifier is left out of the database mapping.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// All three navigation properties are JsonIgnore, so a serialized payment carries only ids and
    /// scalar values such as Amount, PaymentDate and the account strings.
    /// </summary>
    public class IncomingInvoicePayments : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private decimal _amount;
        /// <summary>
        /// Paired with _currencyId; nothing in this class keeps the object and the id in step.
        /// </summary>
        private Currency _currency;
        private int _currencyId;
        private string _ibanPayee;
        private string _ibanReceiver;
        private IncomingInvoice _incomingInvoice;
        private int _incomingInvoiceId;
        private DateTime _paymentDate;
        /// <summary>
        /// The status is held as a Category object, next to the separate _paymentStatusId field
        /// declared below.
        /// </summary>
        private Category _paymentStatus;
        // Stored and new payments alike get one, so unsaved payments (all with Id 0) are told apart.
        private string _uniqueIdentifier = Guid.NewGuid().ToString();
        private int _paymentStatusId;

        /// <summary>
        /// Identity: the database assigns the key on insert.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return this._id; }
            set
            {
                if (this._id == value)
                    return;
                this._id = value;
                this.OnPropertyChanged(nameof(Id));
            }
        }

        public decimal Amount
        {
            get { return this._amount; }
            set
            {
                // decimal equality ignores trailing zeros, so setting 10.0 over 10.00 is treated
                // as no change and raises nothing.
                if (this._amount == value)
                    return;
                this._amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }

        /// <summary>
        /// Excluded from Newtonsoft.Json output; CurrencyId still serializes.
        /// </summary>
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

        public string IbanPayee
        {
            get { return this._ibanPayee; }
            set
            {
                // Ordinal comparison means a change in letter case alone still counts as a change
                // and raises the event. Two nulls compare equal.
                if (string.Equals(this._ibanPayee, value, StringComparison.Ordinal))
                    return;
                this._ibanPayee = value;
                this.OnPropertyChanged(nameof(IbanPayee));
            }
        }

        public string IbanReceiver
        {
            get { return this._ibanReceiver; }
            set
            {
                if (string.Equals(this._ibanReceiver, value, StringComparison.Ordinal))
                    return;
                this._ibanReceiver = value;
                this.OnPropertyChanged(nameof(IbanReceiver));
            }
        }

        /// <summary>
        /// JsonIgnore on this back-reference means the whole invoice is not written out with each
        /// payment; only IncomingInvoiceId is.
        /// </summary>
        [JsonIgnore]
        public virtual IncomingInvoice IncomingInvoice
        {
            get { return this._incomingInvoice; }
            set
            {
                if (Equals(this._incomingInvoice, value))
                    return;
                this._incomingInvoice = value;
                this.OnPropertyChanged(nameof(IncomingInvoice));
            }
        }

        public int IncomingInvoiceId
        {
            get { return this._incomingInvoiceId; }
            set
            {
                if (this._incomingInvoiceId == value)
                    return;
                this._incomingInvoiceId = value;
                this.OnPropertyChanged(nameof(IncomingInvoiceId));
            }
        }

        public DateTime PaymentDate
        {
            get { return this._paymentDate; }
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different DateTimeKind is treated as no change and raises nothing.
                if (this._paymentDate == value)
                    return;
                this._paymentDate = value;
                this.OnPropertyChanged(nameof(PaymentDate));
            }
        }

        [JsonIgnore]
        public virtual Category PaymentStatus
        {
            get { return this._paymentStatus; }
            set
            {
                // object.Equals checks for a null side first and then defers to the Category's own
                // Equals.
                if (Equals(this._paymentStatus, value))
                    return;
                this._paymentStatus = value;
                this.OnPropertyChanged(nameof(PaymentStatus));
            }
        }

        /// <summary>
        /// NotMapped: the value lives only on the object and is regenerated for every new instance,
        /// including ones loaded from storage.
        /// </summary>
        [NotMapped]
        public string UniqueIdentifier
        {
            get { return this._uniqueIdentifier; }
            set
            {
                if (string.Equals(this._uniqueIdentifier, value, StringComparison.Ordinal))
                    return;
                this._uniqueIdentifier = value;
                this.OnPropertyChanged(nameof(UniqueIdentifier));
            }
        }

        /// <summary>
        /// Set separately from PaymentStatus; assigning the Category above leaves this id as it
        /// was.
        /// </summary>
        public int PaymentStatusId
        {
            get { return this._paymentStatusId; }
            set
            {
                if (this._paymentStatusId == value)
                    return;
                this._paymentStatusId = value;
                this.OnPropertyChanged(nameof(PaymentStatusId));
            }
        }

        #region Events

        /// <summary>
        /// Applies NonSerialized to the event's backing field, so handlers are not carried along
        /// when the object is serialized by a formatter that honours the attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Reading the event once through ?. guards against the last handler being removed
            // between the null check and the call.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
