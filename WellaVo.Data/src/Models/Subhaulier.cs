/*
 * Models a dated set of pricing values tied to a company id. It has a required FromDate, an
 * optional ThruDate, and nullable load km, empty km, flat addition, flat km count, flat km price
 * and flat price values. It has no navigation objects and no JsonIgnore, so Newtonsoft writes
 * every property. Each setter compares with the stored value and returns early on a match.
 * Otherwise it writes the field and raises PropertyChanged with the property's name. No setter
 * checks that ThruDate follows FromDate or that prices are non-negative.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Subhaulier : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _companyId;
        private DateTime _fromDate;
        private DateTime? _thruDate;
        private decimal? _loadKmPrice;
        private decimal? _emptyKmPrice;
        private decimal? _flatAddition;
        private int? _flatKm;
        private decimal? _flatKmPrice;
        private decimal? _flatPrice;

        /// <summary>
        /// Id is the primary key, and the database generates its value on insert.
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
        /// CompanyId is a plain int, so it reads 0 until assigned.
        /// </summary>
        public int CompanyId
        {
            get { return this._companyId; }
            set
            {
                if (this._companyId == value)
                    return;
                this._companyId = value;
                this.OnPropertyChanged(nameof(CompanyId));
            }
        }

        /// <summary>
        /// FromDate is not nullable and reads DateTime.MinValue until set. DateTime == compares
        /// ticks only, so a change of Kind alone is ignored.
        /// </summary>
        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        /// <summary>
        /// Lifted == makes null to a date and a date to null both count as changes that raise
        /// ThruDate.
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

        /// <summary>
        /// Nullable decimal == treats null and 0m as different, so assigning 0m to an unset price
        /// stores it and raises the event. 2.50m against a stored 2.5m is equal, so nothing fires
        /// and the old scale stays.
        /// </summary>
        public decimal? LoadKmPrice
        {
            get { return this._loadKmPrice; }
            set
            {
                if (this._loadKmPrice == value)
                    return;
                this._loadKmPrice = value;
                this.OnPropertyChanged(nameof(LoadKmPrice));
            }
        }

        public decimal? EmptyKmPrice
        {
            get { return this._emptyKmPrice; }
            set
            {
                if (this._emptyKmPrice == value)
                    return;
                this._emptyKmPrice = value;
                this.OnPropertyChanged(nameof(EmptyKmPrice));
            }
        }

        public decimal? FlatAddition
        {
            get { return this._flatAddition; }
            set
            {
                if (this._flatAddition == value)
                    return;
                this._flatAddition = value;
                this.OnPropertyChanged(nameof(FlatAddition));
            }
        }

        /// <summary>
        /// FlatKm is a nullable int, so it holds whole kilometres only. Null and 0 are distinct
        /// states.
        /// </summary>
        public int? FlatKm
        {
            get { return this._flatKm; }
            set
            {
                if (this._flatKm == value)
                    return;
                this._flatKm = value;
                this.OnPropertyChanged(nameof(FlatKm));
            }
        }

        public decimal? FlatKmPrice
        {
            get { return this._flatKmPrice; }
            set
            {
                if (this._flatKmPrice == value)
                    return;
                this._flatKmPrice = value;
                this.OnPropertyChanged(nameof(FlatKmPrice));
            }
        }

        /// <summary>
        /// The same null-versus-zero and scale rules apply to FlatPrice as to the other prices.
        /// </summary>
        public decimal? FlatPrice
        {
            get { return this._flatPrice; }
            set
            {
                if (this._flatPrice == value)
                    return;
                this._flatPrice = value;
                this.OnPropertyChanged(nameof(FlatPrice));
            }
        }

        #region Events

        /// <summary>
        /// This keeps the subscriber list out of binary serialization of the record.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The ?. operator reads the delegate once, so an unsubscribe racing this call cannot
            // cause a null dereference. With no subscribers, it does nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
