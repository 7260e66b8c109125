/*
 * Models one priced line of an employee leasing record. It holds an optional item reference with
 * its own stored name, plus quantity, gross and net prices, discount, VAT rate, currency and two
 * flags. Every setter writes only its own field and raises PropertyChanged on a real change. No
 * setter derives one value from another, so NetPrice is not worked out from GrossPrice, Discount
 * or VatRateValue here, and nothing in this class sets IsAlreadyInvoiced. The Currency,
 * EmployeeLeasing and Service navigations are excluded from JSON and are not tied to their ids
 * inside this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class EmployeeLeasingLine : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Currency _currency;
        private int _currencyId;
        private double _discount;
        private EmployeeLeasing _employeeLeasing;
        private int _employeeLeasingId;
        private decimal _grossPrice;
        private bool _isAdditionalCost;
        private bool _isAlreadyInvoiced;
        private int? _itemId;
        private string _itemName;
        private decimal _netPrice;
        private decimal? _quantity;
        private Item _service;
        private double? _vatRateValue;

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

        [JsonIgnore]
        public virtual Currency Currency
        {
            get { return this._currency; }
            set
            {
                // object.Equals is null-safe on both sides; if the type's own Equals calls two
                // instances equal, the new one is not stored and no event fires.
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
        /// A double, unlike the decimal prices, so combining them needs an explicit conversion. NaN
        /// never equals itself, so assigning NaN raises PropertyChanged on every set.
        /// </summary>
        public double Discount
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

        [JsonIgnore]
        public virtual EmployeeLeasing EmployeeLeasing
        {
            get { return this._employeeLeasing; }
            set
            {
                if (Equals(this._employeeLeasing, value))
                    return;
                this._employeeLeasing = value;
                this.OnPropertyChanged(nameof(EmployeeLeasing));
            }
        }

        public int EmployeeLeasingId
        {
            get { return this._employeeLeasingId; }
            set
            {
                if (this._employeeLeasingId == value)
                    return;
                this._employeeLeasingId = value;
                this.OnPropertyChanged(nameof(EmployeeLeasingId));
            }
        }

        public decimal GrossPrice
        {
            get { return this._grossPrice; }
            set
            {
                // Decimal equality ignores scale: with 10.0 stored, assigning 10.00 counts as
                // equal, so the field keeps 10.0 and no event fires.
                if (this._grossPrice == value)
                    return;
                this._grossPrice = value;
                this.OnPropertyChanged(nameof(GrossPrice));
            }
        }

        public bool IsAdditionalCost
        {
            get { return this._isAdditionalCost; }
            set
            {
                if (this._isAdditionalCost == value)
                    return;
                this._isAdditionalCost = value;
                this.OnPropertyChanged(nameof(IsAdditionalCost));
            }
        }

        public bool IsAlreadyInvoiced
        {
            get { return this._isAlreadyInvoiced; }
            set
            {
                if (this._isAlreadyInvoiced == value)
                    return;
                this._isAlreadyInvoiced = value;
                this.OnPropertyChanged(nameof(IsAlreadyInvoiced));
            }
        }

        /// <summary>
        /// Nullable and bound to Service by the ForeignKey attribute below, so a line may have no
        /// item. The lifted == treats null and null as equal, so null over null raises nothing
        /// while null to 5 does.
        /// </summary>
        public int? ItemId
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
        /// Kept on the line itself rather than read from Service, so it stays as set when the
        /// Service navigation is reassigned.
        /// </summary>
        public string ItemName
        {
            get { return this._itemName; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "a" to "A" raises the event;
                // null and any string never compare equal.
                if (string.Equals(this._itemName, value, StringComparison.Ordinal))
                    return;
                this._itemName = value;
                this.OnPropertyChanged(nameof(ItemName));
            }
        }

        public decimal NetPrice
        {
            get { return this._netPrice; }
            set
            {
                if (this._netPrice == value)
                    return;
                this._netPrice = value;
                this.OnPropertyChanged(nameof(NetPrice));
            }
        }

        /// <summary>
        /// Nullable, so a line can carry no quantity at all; nothing here multiplies it into a
        /// price.
        /// </summary>
        public decimal? Quantity
        {
            get { return this._quantity; }
            set
            {
                if (this._quantity == value)
                    return;
                this._quantity = value;
                this.OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// The attribute binds this navigation to ItemId, because the name Service does not follow
        /// the ItemId pattern. With ItemId nullable, the item link is optional.
        /// </summary>
        [ForeignKey("ItemId")]
        [JsonIgnore]
        public virtual Item Service
        {
            get { return this._service; }
            set
            {
                if (Equals(this._service, value))
                    return;
                this._service = value;
                this.OnPropertyChanged(nameof(Service));
            }
        }

        /// <summary>
        /// A nullable double, so a line can have no VAT rate, unlike Discount, which always holds a
        /// number (0 when never set).
        /// </summary>
        public double? VatRateValue
        {
            get { return this._vatRateValue; }
            set
            {
                if (this._vatRateValue == value)
                    return;
                this._vatRateValue = value;
                this.OnPropertyChanged(nameof(VatRateValue));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so derived classes or outside code can raise the event for any name;
        /// the ?. check reads the delegate once and skips the call when nobody is subscribed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
