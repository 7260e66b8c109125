/*
 * Models a subscription: customer id, name, status, start and cancelled dates, period counts,
 * invoicing dates and flags. It links to an invoice, a payment-method Category, a
 * SubscriptionTemplate and SubscriptionLine rows. Each link is held as an id and as a virtual
 * navigation object in separate fields that never update each other. The objects carry JsonIgnore,
 * so Newtonsoft writes only scalar values and ids. Every setter writes and raises PropertyChanged
 * only on a real change. Strings use ordinal comparison, nullable values use lifted ==, and
 * objects use object.Equals.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Subscription : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _automaticRenewal;
        private int? _cancelBefore;
        private DateTime? _cancelledDate;
        private int _contractPeriod;
        private bool _createDraftInvoice;
        private int _customerId;
        private int? _dayOfMonth;
        private int? _discountPeriod;
        private double? _discountValue;
        private bool _fixedDate;
        private double? _invPeriodDiscount;
        private Invoice _invoice;
        private bool _invoiceBeforeService;
        private DateTime _invoiceDate;
        private DateTime? _invoiceEnd;
        private int _invoiceId;
        private int _invoicePeriod;
        private DateTime? _invoicePeriodStart;
        private DateTime? _invoiceStart;
        private string _name;
        private DateTime? _nextInvoiceDate;
        private Category _paymentMethod;
        private int _paymentMethodId;
        private int? _renewalPeriod;
        private DateTime? _startDate;
        private EventStatusEnum? _status;
        private string _subscriptionInvoicingData;
        private ObservableCollection<SubscriptionLine> _subscriptionLines;
        private SubscriptionTemplate _subscriptionTemplate;
        private int _subscriptionTemplateId;
        private int? _testPeriod;

        /// <summary>
        /// The database generates Id on insert, so a new subscription reads 0 until it is saved or
        /// assigned.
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

        public bool AutomaticRenewal
        {
            get { return this._automaticRenewal; }
            set
            {
                // Booleans compare directly, so re-assigning the same flag raises nothing.
                if (this._automaticRenewal == value)
                    return;
                this._automaticRenewal = value;
                this.OnPropertyChanged(nameof(AutomaticRenewal));
            }
        }

        /// <summary>
        /// CancelBefore is nullable, so unset and 0 differ. Assigning 0 to an unset value stores 0
        /// and raises CancelBefore.
        /// </summary>
        public int? CancelBefore
        {
            get { return this._cancelBefore; }
            set
            {
                if (this._cancelBefore == value)
                    return;
                this._cancelBefore = value;
                this.OnPropertyChanged(nameof(CancelBefore));
            }
        }

        /// <summary>
        /// Lifted DateTime == compares ticks only, so null to a date raises. A same-ticks value
        /// with a different Kind is ignored.
        /// </summary>
        public DateTime? CancelledDate
        {
            get { return this._cancelledDate; }
            set
            {
                if (this._cancelledDate == value)
                    return;
                this._cancelledDate = value;
                this.OnPropertyChanged(nameof(CancelledDate));
            }
        }

        /// <summary>
        /// ContractPeriod and InvoicePeriod are plain ints that read 0 until assigned, while
        /// RenewalPeriod, DiscountPeriod and TestPeriod are nullable.
        /// </summary>
        public int ContractPeriod
        {
            get { return this._contractPeriod; }
            set
            {
                if (this._contractPeriod == value)
                    return;
                this._contractPeriod = value;
                this.OnPropertyChanged(nameof(ContractPeriod));
            }
        }

        public bool CreateDraftInvoice
        {
            get { return this._createDraftInvoice; }
            set
            {
                if (this._createDraftInvoice == value)
                    return;
                this._createDraftInvoice = value;
                this.OnPropertyChanged(nameof(CreateDraftInvoice));
            }
        }

        /// <summary>
        /// CustomerId is a plain int with no navigation object here. It reads 0 until set.
        /// </summary>
        public int CustomerId
        {
            get { return this._customerId; }
            set
            {
                if (this._customerId == value)
                    return;
                this._customerId = value;
                this.OnPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// No range check is made, so values such as 0, 31 or negative numbers are stored as given.
        /// </summary>
        public int? DayOfMonth
        {
            get { return this._dayOfMonth; }
            set
            {
                if (this._dayOfMonth == value)
                    return;
                this._dayOfMonth = value;
                this.OnPropertyChanged(nameof(DayOfMonth));
            }
        }

        public int? DiscountPeriod
        {
            get { return this._discountPeriod; }
            set
            {
                if (this._discountPeriod == value)
                    return;
                this._discountPeriod = value;
                this.OnPropertyChanged(nameof(DiscountPeriod));
            }
        }

        /// <summary>
        /// Lifted double == treats NaN as unequal to itself, so assigning NaN raises DiscountValue
        /// every time. 0.0 and -0.0 are equal, so switching the sign of zero is ignored.
        /// </summary>
        public double? DiscountValue
        {
            get { return this._discountValue; }
            set
            {
                if (this._discountValue == value)
                    return;
                this._discountValue = value;
                this.OnPropertyChanged(nameof(DiscountValue));
            }
        }

        public bool FixedDate
        {
            get { return this._fixedDate; }
            set
            {
                if (this._fixedDate == value)
                    return;
                this._fixedDate = value;
                this.OnPropertyChanged(nameof(FixedDate));
            }
        }

        /// <summary>
        /// InvPeriodDiscount follows the same double rules: null differs from 0.0, and NaN always
        /// counts as a change.
        /// </summary>
        public double? InvPeriodDiscount
        {
            get { return this._invPeriodDiscount; }
            set
            {
                if (this._invPeriodDiscount == value)
                    return;
                this._invPeriodDiscount = value;
                this.OnPropertyChanged(nameof(InvPeriodDiscount));
            }
        }

        /// <summary>
        /// Setting Invoice leaves InvoiceId untouched. InvoiceId is a plain int that reads 0 until
        /// set.
        /// </summary>
        [JsonIgnore]
        public virtual Invoice Invoice
        {
            get { return this._invoice; }
            set
            {
                // The static Equals is true for two nulls or the same reference, and otherwise
                // defers to Invoice's own Equals.
                if (Equals(this._invoice, value))
                    return;
                this._invoice = value;
                this.OnPropertyChanged(nameof(Invoice));
            }
        }

        public bool InvoiceBeforeService
        {
            get { return this._invoiceBeforeService; }
            set
            {
                if (this._invoiceBeforeService == value)
                    return;
                this._invoiceBeforeService = value;
                this.OnPropertyChanged(nameof(InvoiceBeforeService));
            }
        }

        /// <summary>
        /// InvoiceDate is the only non-nullable invoicing date here and reads DateTime.MinValue
        /// until assigned. InvoiceEnd, InvoiceStart, InvoicePeriodStart and NextInvoiceDate may be
        /// null.
        /// </summary>
        public DateTime InvoiceDate
        {
            get { return this._invoiceDate; }
            set
            {
                if (this._invoiceDate == value)
                    return;
                this._invoiceDate = value;
                this.OnPropertyChanged(nameof(InvoiceDate));
            }
        }

        public DateTime? InvoiceEnd
        {
            get { return this._invoiceEnd; }
            set
            {
                if (this._invoiceEnd == value)
                    return;
                this._invoiceEnd = value;
                this.OnPropertyChanged(nameof(InvoiceEnd));
            }
        }

        public int InvoiceId
        {
            get { return this._invoiceId; }
            set
            {
                if (this._invoiceId == value)
                    return;
                this._invoiceId = value;
                this.OnPropertyChanged(nameof(InvoiceId));
            }
        }

        public int InvoicePeriod
        {
            get { return this._invoicePeriod; }
            set
            {
                if (this._invoicePeriod == value)
                    return;
                this._invoicePeriod = value;
                this.OnPropertyChanged(nameof(InvoicePeriod));
            }
        }

        public DateTime? InvoicePeriodStart
        {
            get { return this._invoicePeriodStart; }
            set
            {
                if (this._invoicePeriodStart == value)
                    return;
                this._invoicePeriodStart = value;
                this.OnPropertyChanged(nameof(InvoicePeriodStart));
            }
        }

        public DateTime? InvoiceStart
        {
            get { return this._invoiceStart; }
            set
            {
                if (this._invoiceStart == value)
                    return;
                this._invoiceStart = value;
                this.OnPropertyChanged(nameof(InvoiceStart));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// No setter derives NextInvoiceDate from the period or day fields. It changes only when
        /// assigned.
        /// </summary>
        public DateTime? NextInvoiceDate
        {
            get { return this._nextInvoiceDate; }
            set
            {
                if (this._nextInvoiceDate == value)
                    return;
                this._nextInvoiceDate = value;
                this.OnPropertyChanged(nameof(NextInvoiceDate));
            }
        }

        /// <summary>
        /// The property name differs from its type, Category, and no ForeignKey attribute is
        /// present. Its pairing with PaymentMethodId rests on EF's convention of navigation name
        /// plus key name.
        /// </summary>
        [JsonIgnore]
        public virtual Category PaymentMethod
        {
            get { return this._paymentMethod; }
            set
            {
                if (Equals(this._paymentMethod, value))
                    return;
                this._paymentMethod = value;
                this.OnPropertyChanged(nameof(PaymentMethod));
            }
        }

        /// <summary>
        /// PaymentMethodId is a plain int, so a saved subscription always carries a value, 0 if
        /// never assigned.
        /// </summary>
        public int PaymentMethodId
        {
            get { return this._paymentMethodId; }
            set
            {
                if (this._paymentMethodId == value)
                    return;
                this._paymentMethodId = value;
                this.OnPropertyChanged(nameof(PaymentMethodId));
            }
        }

        public int? RenewalPeriod
        {
            get { return this._renewalPeriod; }
            set
            {
                if (this._renewalPeriod == value)
                    return;
                this._renewalPeriod = value;
                this.OnPropertyChanged(nameof(RenewalPeriod));
            }
        }

        public DateTime? StartDate
        {
            get { return this._startDate; }
            set
            {
                if (this._startDate == value)
                    return;
                this._startDate = value;
                this.OnPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Lifted enum == treats null and every member as different. Any integer cast to
        /// EventStatusEnum is stored without a check.
        /// </summary>
        public EventStatusEnum? Status
        {
            get { return this._status; }
            set
            {
                if (this._status == value)
                    return;
                this._status = value;
                this.OnPropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// The ordinal comparison checks the whole text, so re-assigning identical text fires
        /// nothing, while a one-character difference raises the event.
        /// </summary>
        public string SubscriptionInvoicingData
        {
            get { return this._subscriptionInvoicingData; }
            set
            {
                if (string.Equals(this._subscriptionInvoicingData, value, StringComparison.Ordinal))
                    return;
                this._subscriptionInvoicingData = value;
                this.OnPropertyChanged(nameof(SubscriptionInvoicingData));
            }
        }

        [JsonIgnore]
        public virtual ObservableCollection<SubscriptionLine> SubscriptionLines
        {
            get { return this._subscriptionLines; }
            set
            {
                // ObservableCollection compares by reference here. Only a new collection instance
                // raises SubscriptionLines, while item changes raise the collection's own
                // CollectionChanged.
                if (Equals(this._subscriptionLines, value))
                    return;
                this._subscriptionLines = value;
                this.OnPropertyChanged(nameof(SubscriptionLines));
            }
        }

        /// <summary>
        /// SubscriptionTemplateId is a plain int, and assigning this object does not update it.
        /// </summary>
        [JsonIgnore]
        public virtual SubscriptionTemplate SubscriptionTemplate
        {
            get { return this._subscriptionTemplate; }
            set
            {
                if (Equals(this._subscriptionTemplate, value))
                    return;
                this._subscriptionTemplate = value;
                this.OnPropertyChanged(nameof(SubscriptionTemplate));
            }
        }

        public int SubscriptionTemplateId
        {
            get { return this._subscriptionTemplateId; }
            set
            {
                if (this._subscriptionTemplateId == value)
                    return;
                this._subscriptionTemplateId = value;
                this.OnPropertyChanged(nameof(SubscriptionTemplateId));
            }
        }

        /// <summary>
        /// TestPeriod is nullable, so null means unset and is distinct from 0.
        /// </summary>
        public int? TestPeriod
        {
            get { return this._testPeriod; }
            set
            {
                if (this._testPeriod == value)
                    return;
                this._testPeriod = value;
                this.OnPropertyChanged(nameof(TestPeriod));
            }
        }

        #region Events

        /// <summary>
        /// The field: target keeps the subscriber list out of binary serialization of the
        /// subscription.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Every setter routes through this public virtual method. A subclass override
            // therefore affects all notifications, and outside callers may raise any name.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
