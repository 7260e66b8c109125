/*
 * Holds a payment record. It carries an amount and an unused amount, a currency, creditor and
 * debitor parties, and several flags and dates. Each party appears three ways: a Company object, a
 * nullable key, and free-text name and IBAN. The class keeps all of these independent, so setting
 * one never fills in another. Every setter returns early when the new value equals the stored one;
 * otherwise it stores the value and calls OnPropertyChanged, so listeners see each real change
 * once. The Company and Currency objects are skipped by JSON serialization, leaving their keys and
 * the text fields as the serialized form.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Payment : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _accepted;
        private decimal _amount;
        private Company _creditor;
        private string _creditorIban;
        private int? _creditorId;
        private string _creditorName;
        private Currency _currency;
        private int? _currencyId;
        private Company _debitor;
        private string _debitorIban;
        private int? _debitorId;
        private string _debitorName;
        private DateTime _documentDate;
        private bool _incoming;
        private bool _internal;
        private bool _matchingFailed;
        private string _no;
        private bool _outgoing;
        private string _reasonForPayment;
        private string _referenceId;
        private DateTime _systemEntryDate;
        private decimal _unusedAmount;

        /// <summary>
        /// Database-generated identity key; the setter compares plain ints, so rewriting the same
        /// id is silent.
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

        /// <summary>
        /// Accepted, MatchingFailed and the direction flags are plain bools with no rules between
        /// them in this class; any combination can be stored.
        /// </summary>
        public bool Accepted
        {
            get { return this._accepted; }
            set
            {
                if (this._accepted == value)
                    return;
                this._accepted = value;
                this.OnPropertyChanged(nameof(Accepted));
            }
        }

        public decimal Amount
        {
            get { return this._amount; }
            set
            {
                if (this._amount == value)
                    return;
                this._amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }

        /// <summary>
        /// JsonIgnore keeps the Company object out of Newtonsoft JSON, so serialized payments carry
        /// the creditor as CreditorId, CreditorName and CreditorIban only.
        /// </summary>
        [JsonIgnore]
        public virtual Company Creditor
        {
            get { return this._creditor; }
            set
            {
                // Static Equals handles nulls on either side and otherwise uses Company's Equals,
                // which is reference identity unless that type overrides it.
                if (Equals(this._creditor, value))
                    return;
                this._creditor = value;
                this.OnPropertyChanged(nameof(Creditor));
            }
        }

        public string CreditorIban
        {
            get { return this._creditorIban; }
            set
            {
                if (string.Equals(this._creditorIban, value, StringComparison.Ordinal))
                    return;
                this._creditorIban = value;
                this.OnPropertyChanged(nameof(CreditorIban));
            }
        }

        /// <summary>
        /// Nullable, so a payment can name a creditor by text and IBAN without linking a company;
        /// the class does not keep the key and name in step.
        /// </summary>
        public int? CreditorId
        {
            get { return this._creditorId; }
            set
            {
                if (this._creditorId == value)
                    return;
                this._creditorId = value;
                this.OnPropertyChanged(nameof(CreditorId));
            }
        }

        public string CreditorName
        {
            get { return this._creditorName; }
            set
            {
                if (string.Equals(this._creditorName, value, StringComparison.Ordinal))
                    return;
                this._creditorName = value;
                this.OnPropertyChanged(nameof(CreditorName));
            }
        }

        /// <summary>
        /// The currency object is excluded from JSON like the parties; CurrencyId is nullable, so a
        /// payment may carry no currency at all.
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

        public int? CurrencyId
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

        [JsonIgnore]
        public virtual Company Debitor
        {
            get { return this._debitor; }
            set
            {
                if (Equals(this._debitor, value))
                    return;
                this._debitor = value;
                this.OnPropertyChanged(nameof(Debitor));
            }
        }

        public string DebitorIban
        {
            get { return this._debitorIban; }
            set
            {
                // Ordinal comparison: an IBAN written with spaces or in lower case counts as a
                // different value and raises a change.
                if (string.Equals(this._debitorIban, value, StringComparison.Ordinal))
                    return;
                this._debitorIban = value;
                this.OnPropertyChanged(nameof(DebitorIban));
            }
        }

        public int? DebitorId
        {
            get { return this._debitorId; }
            set
            {
                if (this._debitorId == value)
                    return;
                this._debitorId = value;
                this.OnPropertyChanged(nameof(DebitorId));
            }
        }

        public string DebitorName
        {
            get { return this._debitorName; }
            set
            {
                if (string.Equals(this._debitorName, value, StringComparison.Ordinal))
                    return;
                this._debitorName = value;
                this.OnPropertyChanged(nameof(DebitorName));
            }
        }

        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue. DateTime equality compares
        /// ticks and ignores Kind, so a value with equal ticks but another Kind is taken as
        /// unchanged and the old Kind stays.
        /// </summary>
        public DateTime DocumentDate
        {
            get { return this._documentDate; }
            set
            {
                if (this._documentDate == value)
                    return;
                this._documentDate = value;
                this.OnPropertyChanged(nameof(DocumentDate));
            }
        }

        /// <summary>
        /// Incoming, Outgoing and Internal are three separate flags; nothing here makes them
        /// exclusive, so a payment can have none or several set.
        /// </summary>
        public bool Incoming
        {
            get { return this._incoming; }
            set
            {
                if (this._incoming == value)
                    return;
                this._incoming = value;
                this.OnPropertyChanged(nameof(Incoming));
            }
        }

        public bool Internal
        {
            get { return this._internal; }
            set
            {
                if (this._internal == value)
                    return;
                this._internal = value;
                this.OnPropertyChanged(nameof(Internal));
            }
        }

        public bool MatchingFailed
        {
            get { return this._matchingFailed; }
            set
            {
                if (this._matchingFailed == value)
                    return;
                this._matchingFailed = value;
                this.OnPropertyChanged(nameof(MatchingFailed));
            }
        }

        /// <summary>
        /// Here No is text and compared ordinally, unlike the int No on parcels.
        /// </summary>
        public string No
        {
            get { return this._no; }
            set
            {
                if (string.Equals(this._no, value, StringComparison.Ordinal))
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        public bool Outgoing
        {
            get { return this._outgoing; }
            set
            {
                if (this._outgoing == value)
                    return;
                this._outgoing = value;
                this.OnPropertyChanged(nameof(Outgoing));
            }
        }

        public string ReasonForPayment
        {
            get { return this._reasonForPayment; }
            set
            {
                if (string.Equals(this._reasonForPayment, value, StringComparison.Ordinal))
                    return;
                this._reasonForPayment = value;
                this.OnPropertyChanged(nameof(ReasonForPayment));
            }
        }

        public string ReferenceId
        {
            get { return this._referenceId; }
            set
            {
                if (string.Equals(this._referenceId, value, StringComparison.Ordinal))
                    return;
                this._referenceId = value;
                this.OnPropertyChanged(nameof(ReferenceId));
            }
        }

        public DateTime SystemEntryDate
        {
            get { return this._systemEntryDate; }
            set
            {
                if (this._systemEntryDate == value)
                    return;
                this._systemEntryDate = value;
                this.OnPropertyChanged(nameof(SystemEntryDate));
            }
        }

        /// <summary>
        /// Stored apart from Amount; this class neither derives it nor keeps it within Amount.
        /// Decimal equality ignores scale, so 5.0m to 5.00m is no change.
        /// </summary>
        public decimal UnusedAmount
        {
            get { return this._unusedAmount; }
            set
            {
                if (this._unusedAmount == value)
                    return;
                this._unusedAmount = value;
                this.OnPropertyChanged(nameof(UnusedAmount));
            }
        }

        #region Events

        /// <summary>
        /// The field: target puts NonSerialized on the event's delegate field, so serializers
        /// honouring it leave out subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual and public: subclasses can observe every change, and callers can raise a name by
        /// hand; with no subscribers the ?. call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
