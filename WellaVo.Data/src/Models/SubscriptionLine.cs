/*
 * Holds one line of a subscription, tying an item and a currency to an Amount, a decimal
 * GrossPrice, an optional Discount, MaxMainItemUnits and two flags. Each setter stores the value
 * only when it differs from the backing field, then reports the property name through
 * OnPropertyChanged, so one real change gives one notification. The keys ItemId, CurrencyId and
 * SubscriptionId are plain integers that stay in JSON output. The matching navigation objects are
 * excluded from JSON. LineItem is tied to ItemId explicitly, because its own name does not match
 * that key.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class SubscriptionLine : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private double _amount;
        private Currency _currency;
        private int _currencyId;
        private double? _discount;
        private bool _fixedAmount;
        private decimal _grossPrice;
        private bool _isMainItem;
        private int _itemId;
        private Item _lineItem;
        private double _maxMainItemUnits;
        private Subscription _subscription;
        private int _subscriptionId;

        /// <summary>
        /// The database assigns Id on insert because of the Identity option, so an unsaved line
        /// normally holds 0.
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

        public double Amount
        {
            get { return this._amount; }
            set
            {
                // This uses plain double equality, so assigning 0.3 after storing 0.1 + 0.2 counts
                // as a change, since the two differ in binary. A NaN value never equals itself, so
                // assigning NaN again raises the event each time.
                if (this._amount == value)
                    return;
                this._amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }

        [JsonIgnore]
        public virtual Currency Currency
        {
            get { return this._currency; }
            set
            {
                // object.Equals tolerates null on either side, so setting or clearing the currency
                // needs no separate null check.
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

        public double? Discount
        {
            get { return this._discount; }
            set
            {
                // Comparison on nullable values is lifted: null to null is no change, while null
                // to 0.0 is a change. Clearing a discount and setting it to zero are therefore
                // stored and reported as different states.
                if (this._discount == value)
                    return;
                this._discount = value;
                this.OnPropertyChanged(nameof(Discount));
            }
        }

        public bool FixedAmount
        {
            get { return this._fixedAmount; }
            set
            {
                if (this._fixedAmount == value)
                    return;
                this._fixedAmount = value;
                this.OnPropertyChanged(nameof(FixedAmount));
            }
        }

        public decimal GrossPrice
        {
            get { return this._grossPrice; }
            set
            {
                // Decimal equality ignores scale, so assigning 10.00m when 10.0m is stored counts
                // as equal. The setter returns early and keeps the old 10.0m representation.
                if (this._grossPrice == value)
                    return;
                this._grossPrice = value;
                this.OnPropertyChanged(nameof(GrossPrice));
            }
        }

        public bool IsMainItem
        {
            get { return this._isMainItem; }
            set
            {
                if (this._isMainItem == value)
                    return;
                this._isMainItem = value;
                this.OnPropertyChanged(nameof(IsMainItem));
            }
        }

        public int ItemId
        {
            get { return this._itemId; }
            set
            {
                if (this._itemId == value)
                    return;
                this._itemId = value;
                this.OnPropertyChanged(nameof(ItemId));
            }
        }

        /// <summary>
        /// ForeignKey names ItemId as the key for this navigation, because the property name
        /// LineItem would not pair with ItemId by naming convention.
        /// </summary>
        [ForeignKey("ItemId")]
        [JsonIgnore]
        public virtual Item LineItem
        {
            get { return this._lineItem; }
            set
            {
                if (Equals(this._lineItem, value))
                    return;
                this._lineItem = value;
                this.OnPropertyChanged(nameof(LineItem));
            }
        }

        public double MaxMainItemUnits
        {
            get { return this._maxMainItemUnits; }
            set
            {
                // No range check is made here; any double, including zero or a negative value, is
                // stored as given.
                if (this._maxMainItemUnits == value)
                    return;
                this._maxMainItemUnits = value;
                this.OnPropertyChanged(nameof(MaxMainItemUnits));
            }
        }

        /// <summary>
        /// The related Subscription is omitted from JSON, so serialized lines point back to their
        /// subscription only through SubscriptionId.
        /// </summary>
        [JsonIgnore]
        public virtual Subscription Subscription
        {
            get { return this._subscription; }
            set
            {
                if (Equals(this._subscription, value))
                    return;
                this._subscription = value;
                this.OnPropertyChanged(nameof(Subscription));
            }
        }

        public int SubscriptionId
        {
            get { return this._subscriptionId; }
            set
            {
                if (this._subscriptionId == value)
                    return;
                this._subscriptionId = value;
                this.OnPropertyChanged(nameof(SubscriptionId));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized is applied to the event's hidden delegate field, so serializers that
        /// honour it do not try to write the attached handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged is read once before the invoke, so a call with no subscribers does
            // nothing and never throws on a null delegate.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
