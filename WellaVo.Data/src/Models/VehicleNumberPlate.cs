/*
 * Links a vehicle to a number plate for a span of time, from FromDate to an optional ThruDate,
 * using only id values and no navigation references. Each setter returns early when the new value
 * equals the stored one. Otherwise it writes the field and raises PropertyChanged with the
 * property name. The setters accept any pair of dates, so callers must keep ThruDate after
 * FromDate themselves.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleNumberPlate : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private DateTime _fromDate;
        private int _numberPlateId;
        private DateTime? _thruDate;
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

        /// <summary>
        /// DateTime equality compares ticks only, so a value that differs just in Kind is treated
        /// as unchanged and not stored.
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

        public int NumberPlateId
        {
            get { return this._numberPlateId; }
            set
            {
                if (this._numberPlateId == value)
                    return;
                this._numberPlateId = value;
                this.OnPropertyChanged(nameof(NumberPlateId));
            }
        }

        /// <summary>
        /// A null ThruDate and any date are unequal, so setting a date on a null ThruDate or
        /// clearing it raises an event; two nulls compare equal and stay silent.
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
        /// The hidden event field is marked NonSerialized, so serializers honouring the attribute
        /// skip the handler list.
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
