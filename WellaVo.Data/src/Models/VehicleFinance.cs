/*
 * Stores the cost side of one vehicle's financing over a date span: purchase prices and VAT
 * figures, monthly prices, deposit, extra costs and the owning vehicle. Each setter writes its
 * field and raises PropertyChanged only when the new value differs from the stored one. No setter
 * computes anything from another. Gross, net and VAT amounts, and each text field and its matching
 * key, are kept consistent by the caller. The Vehicle object is left out of Newtonsoft.Json
 * output, while VehicleId is written.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleFinance : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private decimal? _additionalCost;
        private string _costCenter;
        private decimal? _deposit;
        private int? _depositCyId;
        private decimal? _euroTax;
        private DateTime _fromDate;
        private decimal? _monthlyGrossPrice;
        private decimal? _monthlyNetPrice;
        private int? _monthlyPriceCurrencyId;
        private string _purchaseCurrency;
        private int? _purchaseCurrencyId;
        private decimal? _purchaseGrossPrice;
        private string _purchaseMethod;
        private int? _purchaseMethodId;
        private decimal? _purchaseNetPrice;
        private decimal? _purchaseVatRate;
        private int? _purchaseVatRateId;
        private decimal? _purchaseVatRateValue;
        private string _rentalContractLink;
        private DateTime? _thruDate;
        private bool? _vatFree;
        private Vehicle _vehicle;
        private int _vehicleId;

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

        public decimal? AdditionalCost
        {
            get { return this._additionalCost; }
            set
            {
                // decimal equality ignores scale, so 10.0m equals 10.00m. Assigning 10.00m over
                // 10.0m returns here, and the stored value keeps its one-digit scale.
                if (this._additionalCost == value)
                    return;
                this._additionalCost = value;
                this.OnPropertyChanged(nameof(AdditionalCost));
            }
        }

        public string CostCenter
        {
            get { return this._costCenter; }
            set
            {
                // The check is ordinal, so "CC-1" and "cc-1" differ and a case-only edit raises
                // the event.
                if (string.Equals(this._costCenter, value, StringComparison.Ordinal))
                    return;
                this._costCenter = value;
                this.OnPropertyChanged(nameof(CostCenter));
            }
        }

        public decimal? Deposit
        {
            get { return this._deposit; }
            set
            {
                if (this._deposit == value)
                    return;
                this._deposit = value;
                this.OnPropertyChanged(nameof(Deposit));
            }
        }

        /// <summary>
        /// A nullable key with no related object beside it in this class. It is stored and compared
        /// like any other int?.
        /// </summary>
        public int? DepositCyId
        {
            get { return this._depositCyId; }
            set
            {
                if (this._depositCyId == value)
                    return;
                this._depositCyId = value;
                this.OnPropertyChanged(nameof(DepositCyId));
            }
        }

        public decimal? EuroTax
        {
            get { return this._euroTax; }
            set
            {
                if (this._euroTax == value)
                    return;
                this._euroTax = value;
                this.OnPropertyChanged(nameof(EuroTax));
            }
        }

        /// <summary>
        /// Non-nullable, unlike ThruDate, so a new instance reads DateTime.MinValue until a start
        /// date is assigned.
        /// </summary>
        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                // DateTime equality compares ticks only. A value with the same ticks but a
                // different Kind returns here, and the stored Kind is left unchanged.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public decimal? MonthlyGrossPrice
        {
            get { return this._monthlyGrossPrice; }
            set
            {
                // Gross and net monthly prices are separate fields, and setting one does not
                // recompute the other.
                if (this._monthlyGrossPrice == value)
                    return;
                this._monthlyGrossPrice = value;
                this.OnPropertyChanged(nameof(MonthlyGrossPrice));
            }
        }

        public decimal? MonthlyNetPrice
        {
            get { return this._monthlyNetPrice; }
            set
            {
                if (this._monthlyNetPrice == value)
                    return;
                this._monthlyNetPrice = value;
                this.OnPropertyChanged(nameof(MonthlyNetPrice));
            }
        }

        public int? MonthlyPriceCurrencyId
        {
            get { return this._monthlyPriceCurrencyId; }
            set
            {
                if (this._monthlyPriceCurrencyId == value)
                    return;
                this._monthlyPriceCurrencyId = value;
                this.OnPropertyChanged(nameof(MonthlyPriceCurrencyId));
            }
        }

        /// <summary>
        /// Held alongside PurchaseCurrencyId. The two setters are independent, so changing the key
        /// leaves this string as it was.
        /// </summary>
        public string PurchaseCurrency
        {
            get { return this._purchaseCurrency; }
            set
            {
                if (string.Equals(this._purchaseCurrency, value, StringComparison.Ordinal))
                    return;
                this._purchaseCurrency = value;
                this.OnPropertyChanged(nameof(PurchaseCurrency));
            }
        }

        public int? PurchaseCurrencyId
        {
            get { return this._purchaseCurrencyId; }
            set
            {
                if (this._purchaseCurrencyId == value)
                    return;
                this._purchaseCurrencyId = value;
                this.OnPropertyChanged(nameof(PurchaseCurrencyId));
            }
        }

        /// <summary>
        /// The decimal check in practice: 1200m over a null price raises the event, while 1200.00m
        /// over 1200m does not.
        /// </summary>
        public decimal? PurchaseGrossPrice
        {
            get { return this._purchaseGrossPrice; }
            set
            {
                if (this._purchaseGrossPrice == value)
                    return;
                this._purchaseGrossPrice = value;
                this.OnPropertyChanged(nameof(PurchaseGrossPrice));
            }
        }

        public string PurchaseMethod
        {
            get { return this._purchaseMethod; }
            set
            {
                if (string.Equals(this._purchaseMethod, value, StringComparison.Ordinal))
                    return;
                this._purchaseMethod = value;
                this.OnPropertyChanged(nameof(PurchaseMethod));
            }
        }

        public int? PurchaseMethodId
        {
            get { return this._purchaseMethodId; }
            set
            {
                if (this._purchaseMethodId == value)
                    return;
                this._purchaseMethodId = value;
                this.OnPropertyChanged(nameof(PurchaseMethodId));
            }
        }

        public decimal? PurchaseNetPrice
        {
            get { return this._purchaseNetPrice; }
            set
            {
                if (this._purchaseNetPrice == value)
                    return;
                this._purchaseNetPrice = value;
                this.OnPropertyChanged(nameof(PurchaseNetPrice));
            }
        }

        /// <summary>
        /// PurchaseVatRate, PurchaseVatRateId and PurchaseVatRateValue are three independent
        /// fields. None is filled from another when one is set.
        /// </summary>
        public decimal? PurchaseVatRate
        {
            get { return this._purchaseVatRate; }
            set
            {
                if (this._purchaseVatRate == value)
                    return;
                this._purchaseVatRate = value;
                this.OnPropertyChanged(nameof(PurchaseVatRate));
            }
        }

        public int? PurchaseVatRateId
        {
            get { return this._purchaseVatRateId; }
            set
            {
                if (this._purchaseVatRateId == value)
                    return;
                this._purchaseVatRateId = value;
                this.OnPropertyChanged(nameof(PurchaseVatRateId));
            }
        }

        public decimal? PurchaseVatRateValue
        {
            get { return this._purchaseVatRateValue; }
            set
            {
                if (this._purchaseVatRateValue == value)
                    return;
                this._purchaseVatRateValue = value;
                this.OnPropertyChanged(nameof(PurchaseVatRateValue));
            }
        }

        /// <summary>
        /// Stored exactly as given, since the setter performs no format check.
        /// </summary>
        public string RentalContractLink
        {
            get { return this._rentalContractLink; }
            set
            {
                if (string.Equals(this._rentalContractLink, value, StringComparison.Ordinal))
                    return;
                this._rentalContractLink = value;
                this.OnPropertyChanged(nameof(RentalContractLink));
            }
        }

        /// <summary>
        /// Null is a distinct value here. Setting a date over null, or null over a date, raises the
        /// event.
        /// </summary>
        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
            }
        }

        public bool? VatFree
        {
            get { return this._vatFree; }
            set
            {
                // bool? has three states, so null, true and false each differ, and switching from
                // null to false raises the event.
                if (this._vatFree == value)
                    return;
                this._vatFree = value;
                this.OnPropertyChanged(nameof(VatFree));
            }
        }

        /// <summary>
        /// Excluded from Newtonsoft.Json output and compared with object.Equals. Null over null
        /// returns early, and another instance counts as a change unless Vehicle overrides Equals.
        /// </summary>
        [JsonIgnore]
        public virtual Vehicle Vehicle
        {
            get { return this._vehicle; }
            set
            {
                if (Equals(this._vehicle, value))
                    return;
                this._vehicle = value;
                this.OnPropertyChanged(nameof(Vehicle));
            }
        }

        /// <summary>
        /// Set independently of Vehicle. Assigning a Vehicle object does not update this key, and
        /// changing this key does not update the object.
        /// </summary>
        public int VehicleId
        {
            get { return this._vehicleId; }
            set
            {
                if (this._vehicleId == value)
                    return;
                this._vehicleId = value;
                this.OnPropertyChanged(nameof(VehicleId));
            }
        }

        #region Events

        /// <summary>
        /// Targets the event's backing field, so handlers are left out of runtime serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously after the field has been written, so they see the new value.
        /// With no handler attached the call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
