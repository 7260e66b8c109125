/*
 * Records a rent entry tied to a vehicle sale and a customer: optional start and end times, a
 * free-text note, and an optional price with its currency and a price-per-time id. Each setter
 * compares against its backing field and does nothing on an equal value. Otherwise it stores the
 * value before calling OnPropertyChanged with the property's name. The currency is held both as
 * PriceCurrencyId and as a PriceCurrency reference that JSON ignores, so only the id travels in
 * serialized form. CustomerId and VehicleSaleId are plain ints, so 0 is their unset value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleRent : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _customerId;
        private DateTime? _end;
        private string _note;
        private decimal? _price;
        private Currency _priceCurrency;
        private int? _priceCurrencyId;
        private int? _pricePerTimeId;
        private DateTime? _start;
        private int _vehicleSaleId;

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
        /// Start and End are set independently and neither setter checks the other, so an end
        /// before the start, or an end without a start, is accepted.
        /// </summary>
        public DateTime? End
        {
            get { return this._end; }
            set
            {
                if (this._end == value)
                    return;
                this._end = value;
                this.OnPropertyChanged(nameof(End));
            }
        }

        public string Note
        {
            get { return this._note; }
            set
            {
                if (string.Equals(this._note, value, StringComparison.Ordinal))
                    return;
                this._note = value;
                this.OnPropertyChanged(nameof(Note));
            }
        }

        public decimal? Price
        {
            get { return this._price; }
            set
            {
                // Lifted decimal equality compares value, not scale, so 10.0 and 10.00 count as
                // equal: the stored scale is kept and no event fires. Null and 0 are different.
                if (this._price == value)
                    return;
                this._price = value;
                this.OnPropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// Setting PriceCurrency does not update PriceCurrencyId, nor the reverse; with a null
        /// PriceCurrencyId the serialized rent carries no currency at all.
        /// </summary>
        [JsonIgnore]
        public virtual Currency PriceCurrency
        {
            get { return this._priceCurrency; }
            set
            {
                if (Equals(this._priceCurrency, value))
                    return;
                this._priceCurrency = value;
                this.OnPropertyChanged(nameof(PriceCurrency));
            }
        }

        public int? PriceCurrencyId
        {
            get { return this._priceCurrencyId; }
            set
            {
                if (this._priceCurrencyId == value)
                    return;
                this._priceCurrencyId = value;
                this.OnPropertyChanged(nameof(PriceCurrencyId));
            }
        }

        public int? PricePerTimeId
        {
            get { return this._pricePerTimeId; }
            set
            {
                if (this._pricePerTimeId == value)
                    return;
                this._pricePerTimeId = value;
                this.OnPropertyChanged(nameof(PricePerTimeId));
            }
        }

        public DateTime? Start
        {
            get { return this._start; }
            set
            {
                if (this._start == value)
                    return;
                this._start = value;
                this.OnPropertyChanged(nameof(Start));
            }
        }

        public int VehicleSaleId
        {
            get { return this._vehicleSaleId; }
            set
            {
                if (this._vehicleSaleId == value)
                    return;
                this._vehicleSaleId = value;
                this.OnPropertyChanged(nameof(VehicleSaleId));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously on the calling thread after the field has been written, so a
        /// handler reading the property sees the new value.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
