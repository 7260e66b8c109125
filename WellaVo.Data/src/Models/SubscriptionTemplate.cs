/*
 * Defines a subscription template: a name, a validity window, period counts, discount settings,
 * customer limits, renewal and invoicing flags, and a collection of SubscriptionLineTemplate rows.
 * Each scalar setter stores the value only when it differs from the current one, then raises
 * PropertyChanged with the property name. The line collection is change-checked by identity, so
 * replacing the collection notifies here, while adding or removing lines inside it does not. No
 * cross-field rule is enforced, such as ValidFrom coming before ValidTo.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class SubscriptionTemplate : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _automaticRenewal;
        private int? _cancelBefore;
        private int _contractPeriod;
        private int? _dayOfMonth;
        private int? _discountPeriod;
        private double? _discountValue;
        private bool _fixedDate;
        private int? _invPeriodDiscount;
        private bool _invoiceBeforeService;
        private int _invoicePeriod;
        private int _maximumCustomers;
        private string _name;
        private int? _renewalPeriod;
        private int _subscribersWithDiscount;
        /// <summary>
        /// There is no initializer, so SubscriptionLines is null until something assigns a
        /// collection. Callers must check for null before adding lines.
        /// </summary>
        private ObservableCollection<SubscriptionLineTemplate> _subscriptionLines;
        private int? _testPeriod;
        private DateTime? _validFrom;
        private DateTime? _validTo;

        /// <summary>
        /// The database supplies Id when the row is inserted, so a template that has not been saved
        /// normally shows 0.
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
                if (this._automaticRenewal == value)
                    return;
                this._automaticRenewal = value;
                this.OnPropertyChanged(nameof(AutomaticRenewal));
            }
        }

        /// <summary>
        /// The nullable int keeps "not set" (null) apart from 0. Assigning 0 after null is a change
        /// and notifies.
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
        /// Being non-nullable, ContractPeriod starts at 0 and cannot express "not set"; no lower
        /// bound is checked.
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
        /// The lifted double comparison treats null and 0.0 as different, so clearing and zeroing
        /// the discount value both notify.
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

        public int? InvPeriodDiscount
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

        /// <summary>
        /// No limit is enforced here. The value is stored as given, including 0 or a negative
        /// number.
        /// </summary>
        public int MaximumCustomers
        {
            get { return this._maximumCustomers; }
            set
            {
                if (this._maximumCustomers == value)
                    return;
                this._maximumCustomers = value;
                this.OnPropertyChanged(nameof(MaximumCustomers));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "Basic" to "basic" counts as a
                // change. Assigning null when the name is already null does not notify.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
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

        public int SubscribersWithDiscount
        {
            get { return this._subscribersWithDiscount; }
            set
            {
                if (this._subscribersWithDiscount == value)
                    return;
                this._subscribersWithDiscount = value;
                this.OnPropertyChanged(nameof(SubscribersWithDiscount));
            }
        }

        /// <summary>
        /// JsonIgnore keeps the template lines out of the template's JSON. They have to be
        /// serialized separately if they are needed.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<SubscriptionLineTemplate> SubscriptionLines
        {
            get { return this._subscriptionLines; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Assigning the same instance is skipped, while a new instance with identical
                // items notifies.
                if (Equals(this._subscriptionLines, value))
                    return;
                this._subscriptionLines = value;
                this.OnPropertyChanged(nameof(SubscriptionLines));
            }
        }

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

        public DateTime? ValidFrom
        {
            get { return this._validFrom; }
            set
            {
                // Nullable DateTime comparison treats null as different from any date. Two
                // non-null dates compare by ticks only, so a change of Kind alone is not stored.
                if (this._validFrom == value)
                    return;
                this._validFrom = value;
                this.OnPropertyChanged(nameof(ValidFrom));
            }
        }

        public DateTime? ValidTo
        {
            get { return this._validTo; }
            set
            {
                // ValidTo is not checked against ValidFrom, so an end before the start is accepted
                // and stored.
                if (this._validTo == value)
                    return;
                this._validTo = value;
                this.OnPropertyChanged(nameof(ValidTo));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized applies to the generated delegate field, so serializers that respect the
        /// attribute skip the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call evaluates PropertyChanged once; with no handlers attached
            // the notification is silently skipped.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
