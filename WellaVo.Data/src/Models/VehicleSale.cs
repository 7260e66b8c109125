/*
 * Describes a vehicle offered for sale: its price with optional currency and VAT data, and a set
 * of independent bool flags. Every setter follows the same guard. Equal values are ignored, and
 * different ones are stored and then announced through OnPropertyChanged by property name. The
 * Vehicle and Currency references are excluded from JSON, so serialized sales carry VehicleId and
 * CurrencyId instead. Each flag is its own bool and no setter clears another, so for example
 * Public and TopSecret can both be true.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleSale : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _commision;
        private Currency _currency;
        private int? _currencyId;
        private bool _mobileDe;
        private bool _newsletter;
        /// <summary>
        /// Price is a non-nullable decimal, so an unset price reads as 0 rather than null, unlike
        /// the nullable VatRate.
        /// </summary>
        private decimal _price;
        private bool _public;
        private bool _secretCircle;
        private bool _showOnWebsite;
        private bool _topSecret;
        private bool _vATDeclare;
        /// <summary>
        /// VatRate holds a decimal rate and VatRateId a separate id; no setter derives one from the
        /// other, so callers must keep them consistent.
        /// </summary>
        private decimal? _vatRate;
        private int? _vatRateId;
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

        public bool Commision
        {
            get { return this._commision; }
            set
            {
                if (this._commision == value)
                    return;
                this._commision = value;
                this.OnPropertyChanged(nameof(Commision));
            }
        }

        /// <summary>
        /// Currency and CurrencyId are stored separately and neither setter updates the other; a
        /// sale whose CurrencyId is null serializes with no currency at all.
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

        public bool MobileDe
        {
            get { return this._mobileDe; }
            set
            {
                if (this._mobileDe == value)
                    return;
                this._mobileDe = value;
                this.OnPropertyChanged(nameof(MobileDe));
            }
        }

        public bool Newsletter
        {
            get { return this._newsletter; }
            set
            {
                if (this._newsletter == value)
                    return;
                this._newsletter = value;
                this.OnPropertyChanged(nameof(Newsletter));
            }
        }

        public decimal Price
        {
            get { return this._price; }
            set
            {
                // Decimal equality ignores scale: changing 1500.0 to 1500.00 counts as no change,
                // so the new scale is not stored and no event is raised.
                if (this._price == value)
                    return;
                this._price = value;
                this.OnPropertyChanged(nameof(Price));
            }
        }

        public bool Public
        {
            get { return this._public; }
            set
            {
                if (this._public == value)
                    return;
                this._public = value;
                this.OnPropertyChanged(nameof(Public));
            }
        }

        public bool SecretCircle
        {
            get { return this._secretCircle; }
            set
            {
                if (this._secretCircle == value)
                    return;
                this._secretCircle = value;
                this.OnPropertyChanged(nameof(SecretCircle));
            }
        }

        public bool ShowOnWebsite
        {
            get { return this._showOnWebsite; }
            set
            {
                if (this._showOnWebsite == value)
                    return;
                this._showOnWebsite = value;
                this.OnPropertyChanged(nameof(ShowOnWebsite));
            }
        }

        public bool TopSecret
        {
            get { return this._topSecret; }
            set
            {
                if (this._topSecret == value)
                    return;
                this._topSecret = value;
                this.OnPropertyChanged(nameof(TopSecret));
            }
        }

        public bool VATDeclare
        {
            get { return this._vATDeclare; }
            set
            {
                if (this._vATDeclare == value)
                    return;
                this._vATDeclare = value;
                this.OnPropertyChanged(nameof(VATDeclare));
            }
        }

        public decimal? VatRate
        {
            get { return this._vatRate; }
            set
            {
                // Null and 0 differ under lifted equality, so going from a 0 rate to null raises
                // an event.
                if (this._vatRate == value)
                    return;
                this._vatRate = value;
                this.OnPropertyChanged(nameof(VatRate));
            }
        }

        public int? VatRateId
        {
            get { return this._vatRateId; }
            set
            {
                if (this._vatRateId == value)
                    return;
                this._vatRateId = value;
                this.OnPropertyChanged(nameof(VatRateId));
            }
        }

        /// <summary>
        /// Excluded from JSON like Currency. object.Equals returns early for the same reference or
        /// two nulls and otherwise calls the current vehicle's Equals, which decides whether a
        /// different instance counts as a change.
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
        /// NonSerialized applies to the event's hidden delegate field, so serializers that honour
        /// the attribute skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after the field is written, so handlers already see the new value; with no
        /// subscribers the null-conditional call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
