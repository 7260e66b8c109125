/*
 * Holds a reduced payment record: the direction and acceptance flags, amount and unused amount, a
 * number and reason text, and creditor and debitor names. It also keeps a debitor key and the key
 * of a payment. It has no object links, so every property takes part in serialization. Setters
 * follow one path: compare with the field, return on a match, otherwise store and raise
 * PropertyChanged with the property's name. Unlike Payment it has no creditor key, currency, IBANs
 * or entry date, and its document date is nullable.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class PaymentDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _accepted;
        private int? _debitorId;
        /// <summary>
        /// Nullable here, so an unset date reads as null rather than DateTime.MinValue; null to
        /// null raises no event.
        /// </summary>
        private DateTime? _documentDate;
        private bool _incoming;
        private bool _internal;
        private bool _outgoing;
        /// <summary>
        /// Plain int, so it defaults to 0 until set; this class holds only the number, with no
        /// check that a matching payment exists.
        /// </summary>
        private int _paymentId;
        private decimal _amount;
        private string _creditorName;
        private string _debitorName;
        private string _no;
        private string _reasonForPayment;
        private decimal _unusedAmount;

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

        public DateTime? DocumentDate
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
        /// As on Payment, the three direction flags are independent bools with no exclusivity kept
        /// here.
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

        public int PaymentId
        {
            get { return this._paymentId; }
            set
            {
                if (this._paymentId == value)
                    return;
                this._paymentId = value;
                this.OnPropertyChanged(nameof(PaymentId));
            }
        }

        public decimal Amount
        {
            get { return this._amount; }
            set
            {
                // Decimal equality ignores scale: changing 10.0m to 10.00m is no change, so the
                // field keeps 10.0m and no event fires.
                if (this._amount == value)
                    return;
                this._amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }

        public string CreditorName
        {
            get { return this._creditorName; }
            set
            {
                // Case-sensitive ordinal match; null and "" count as different values.
                if (string.Equals(this._creditorName, value, StringComparison.Ordinal))
                    return;
                this._creditorName = value;
                this.OnPropertyChanged(nameof(CreditorName));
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
        /// NonSerialized applies to the delegate field behind the event via the field: target.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handler read once via ?.; no subscribers means setters only store values.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
