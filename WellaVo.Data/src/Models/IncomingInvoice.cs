/*
 * Models a received supplier invoice as a database row. It holds the issuer, issue and received
 * dates, and net and total amounts in two forms with an exchange rate. It also carries tax flags,
 * cost-center and payment collections, and DocuWare linkage, and it implements IDocuWareDocument.
 * Each setter stores only its own field and raises PropertyChanged when the value really changes,
 * so bound views refresh on edits. Navigations and collections carry JsonIgnore, so a serialized
 * invoice holds ids and scalar values only, and this class does not keep the ids in step with
 * their navigations.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class IncomingInvoice : EntityBase, INotifyPropertyChanged, IDocuWareDocument
    {
        private int _id;
        private bool _accepted;
        private Currency _currency;
        private int _currencyId;
        private bool _differentialTaxation;
        private int? _docuwareDocumentId;
        private decimal _exchangeRate;
        private ObservableCollection<IncomingInvoiceCostCenter> _incomingInvoiceCostCenter;
        private ObservableCollection<IncomingInvoicePayments> _incomingInvoicePayments;
        private bool _isPaidStatusUpdatedDocuWare;
        private DateTime _issueDate;
        private Company _issuer;
        private int _issuerId;
        private string _issuerName;
        private decimal _netAmount;
        private decimal _netAmountForex;
        private DateTime? _receivedDate;
        private bool _reverseCharge;
        private decimal _totalAmount;
        private decimal _totalAmountForex;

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
        /// A plain flag set by callers; nothing here changes it when payments or cost centers are
        /// added.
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

        /// <summary>
        /// DifferentialTaxation and ReverseCharge are separate flags, and nothing here prevents
        /// both from being true.
        /// </summary>
        public bool DifferentialTaxation
        {
            get { return this._differentialTaxation; }
            set
            {
                if (this._differentialTaxation == value)
                    return;
                this._differentialTaxation = value;
                this.OnPropertyChanged(nameof(DifferentialTaxation));
            }
        }

        /// <summary>
        /// Nullable, so an invoice may hold no DocuWare document number; null over null raises
        /// nothing, null to a number does.
        /// </summary>
        public int? DocuwareDocumentId
        {
            get { return this._docuwareDocumentId; }
            set
            {
                if (this._docuwareDocumentId == value)
                    return;
                this._docuwareDocumentId = value;
                this.OnPropertyChanged(nameof(DocuwareDocumentId));
            }
        }

        /// <summary>
        /// Stored as given with no check for zero or negative values. Changing it does not
        /// recompute NetAmountForex or TotalAmountForex.
        /// </summary>
        public decimal ExchangeRate
        {
            get { return this._exchangeRate; }
            set
            {
                if (this._exchangeRate == value)
                    return;
                this._exchangeRate = value;
                this.OnPropertyChanged(nameof(ExchangeRate));
            }
        }

        /// <summary>
        /// The collection is compared by reference, so assigning a new collection with the same
        /// items raises PropertyChanged. Adding to or removing from the current collection raises
        /// only that collection's own CollectionChanged, not this event.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<IncomingInvoiceCostCenter> IncomingInvoiceCostCenter
        {
            get { return this._incomingInvoiceCostCenter; }
            set
            {
                if (Equals(this._incomingInvoiceCostCenter, value))
                    return;
                this._incomingInvoiceCostCenter = value;
                this.OnPropertyChanged(nameof(IncomingInvoiceCostCenter));
            }
        }

        [JsonIgnore]
        public virtual ObservableCollection<IncomingInvoicePayments> IncomingInvoicePayments
        {
            get { return this._incomingInvoicePayments; }
            set
            {
                if (Equals(this._incomingInvoicePayments, value))
                    return;
                this._incomingInvoicePayments = value;
                this.OnPropertyChanged(nameof(IncomingInvoicePayments));
            }
        }

        /// <summary>
        /// Set independently of IncomingInvoicePayments; nothing here flips it when payments
        /// change.
        /// </summary>
        public bool IsPaidStatusUpdatedDocuWare
        {
            get { return this._isPaidStatusUpdatedDocuWare; }
            set
            {
                if (this._isPaidStatusUpdatedDocuWare == value)
                    return;
                this._isPaidStatusUpdatedDocuWare = value;
                this.OnPropertyChanged(nameof(IsPaidStatusUpdatedDocuWare));
            }
        }

        public DateTime IssueDate
        {
            get { return this._issueDate; }
            set
            {
                if (this._issueDate == value)
                    return;
                this._issueDate = value;
                this.OnPropertyChanged(nameof(IssueDate));
            }
        }

        /// <summary>
        /// Issuer, IssuerId and IssuerName are stored independently, so setting Issuer refreshes
        /// neither IssuerName nor IssuerId.
        /// </summary>
        [JsonIgnore]
        public virtual Company Issuer
        {
            get { return this._issuer; }
            set
            {
                if (Equals(this._issuer, value))
                    return;
                this._issuer = value;
                this.OnPropertyChanged(nameof(Issuer));
            }
        }

        public int IssuerId
        {
            get { return this._issuerId; }
            set
            {
                if (this._issuerId == value)
                    return;
                this._issuerId = value;
                this.OnPropertyChanged(nameof(IssuerId));
            }
        }

        public string IssuerName
        {
            get { return this._issuerName; }
            set
            {
                if (string.Equals(this._issuerName, value, StringComparison.Ordinal))
                    return;
                this._issuerName = value;
                this.OnPropertyChanged(nameof(IssuerName));
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so with 100.0 stored, assigning 100.00 is treated as
        /// equal and the old scale is kept.
        /// </summary>
        public decimal NetAmount
        {
            get { return this._netAmount; }
            set
            {
                if (this._netAmount == value)
                    return;
                this._netAmount = value;
                this.OnPropertyChanged(nameof(NetAmount));
            }
        }

        public decimal NetAmountForex
        {
            get { return this._netAmountForex; }
            set
            {
                if (this._netAmountForex == value)
                    return;
                this._netAmountForex = value;
                this.OnPropertyChanged(nameof(NetAmountForex));
            }
        }

        /// <summary>
        /// Nullable unlike IssueDate, so an invoice can lack a received date, while an IssueDate
        /// that is never set stays DateTime.MinValue.
        /// </summary>
        public DateTime? ReceivedDate
        {
            get { return this._receivedDate; }
            set
            {
                if (this._receivedDate == value)
                    return;
                this._receivedDate = value;
                this.OnPropertyChanged(nameof(ReceivedDate));
            }
        }

        public bool ReverseCharge
        {
            get { return this._reverseCharge; }
            set
            {
                if (this._reverseCharge == value)
                    return;
                this._reverseCharge = value;
                this.OnPropertyChanged(nameof(ReverseCharge));
            }
        }

        /// <summary>
        /// Not computed from NetAmount or the cost-center lines; callers set it directly.
        /// </summary>
        public decimal TotalAmount
        {
            get { return this._totalAmount; }
            set
            {
                if (this._totalAmount == value)
                    return;
                this._totalAmount = value;
                this.OnPropertyChanged(nameof(TotalAmount));
            }
        }

        public decimal TotalAmountForex
        {
            get { return this._totalAmountForex; }
            set
            {
                if (this._totalAmountForex == value)
                    return;
                this._totalAmountForex = value;
                this.OnPropertyChanged(nameof(TotalAmountForex));
            }
        }

        #region Events

        /// <summary>
        /// Targets the backing delegate field, so serializers that honour NonSerialized skip the
        /// subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
