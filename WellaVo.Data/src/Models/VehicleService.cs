/*
 * Tracks service scheduling for a vehicle: a starting date and kilometre reading, current hour and
 * kilometre counts, and next-service thresholds in hours or kilometres, each enabled by its own
 * bool. Each setter returns early on an equal value. Otherwise it writes the field and raises
 * PropertyChanged with the property's name. The Vehicle reference is hidden from JSON, leaving
 * VehicleId as the serialized link. Nothing here computes a next service; thresholds and readings
 * are stored exactly as given.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleService : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// Kilometre values mix types: InitialKilometers and NextServiceKilometers are int? while
        /// Kilometers is double?, so comparing them needs a conversion and a fractional reading
        /// cannot go into the int fields.
        /// </summary>
        private double? _hours;
        private DateTime _initialDate;
        private int? _initialKilometers;
        private double? _kilometers;
        private double? _nextServiceHours;
        private int? _nextServiceKilometers;
        private bool _serviceAfterHours;
        private bool _serviceAfterKilometers;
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

        public double? Hours
        {
            get { return this._hours; }
            set
            {
                // Lifted double equality: NaN never equals itself, so assigning NaN stores it and
                // raises an event every time, even when NaN is already stored.
                if (this._hours == value)
                    return;
                this._hours = value;
                this.OnPropertyChanged(nameof(Hours));
            }
        }

        public DateTime InitialDate
        {
            get { return this._initialDate; }
            set
            {
                if (this._initialDate == value)
                    return;
                this._initialDate = value;
                this.OnPropertyChanged(nameof(InitialDate));
            }
        }

        public int? InitialKilometers
        {
            get { return this._initialKilometers; }
            set
            {
                if (this._initialKilometers == value)
                    return;
                this._initialKilometers = value;
                this.OnPropertyChanged(nameof(InitialKilometers));
            }
        }

        public double? Kilometers
        {
            get { return this._kilometers; }
            set
            {
                if (this._kilometers == value)
                    return;
                this._kilometers = value;
                this.OnPropertyChanged(nameof(Kilometers));
            }
        }

        public double? NextServiceHours
        {
            get { return this._nextServiceHours; }
            set
            {
                if (this._nextServiceHours == value)
                    return;
                this._nextServiceHours = value;
                this.OnPropertyChanged(nameof(NextServiceHours));
            }
        }

        public int? NextServiceKilometers
        {
            get { return this._nextServiceKilometers; }
            set
            {
                if (this._nextServiceKilometers == value)
                    return;
                this._nextServiceKilometers = value;
                this.OnPropertyChanged(nameof(NextServiceKilometers));
            }
        }

        /// <summary>
        /// ServiceAfterHours and ServiceAfterKilometers are independent, so both, either or neither
        /// may be true, and setting one does not change the matching threshold.
        /// </summary>
        public bool ServiceAfterHours
        {
            get { return this._serviceAfterHours; }
            set
            {
                if (this._serviceAfterHours == value)
                    return;
                this._serviceAfterHours = value;
                this.OnPropertyChanged(nameof(ServiceAfterHours));
            }
        }

        public bool ServiceAfterKilometers
        {
            get { return this._serviceAfterKilometers; }
            set
            {
                if (this._serviceAfterKilometers == value)
                    return;
                this._serviceAfterKilometers = value;
                this.OnPropertyChanged(nameof(ServiceAfterKilometers));
            }
        }

        [JsonIgnore]
        public virtual Vehicle Vehicle
        {
            get { return this._vehicle; }
            set
            {
                // Setting Vehicle leaves VehicleId unchanged and the reverse also holds;
                // object.Equals skips the update for the same reference or two nulls.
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
        /// NonSerialized on the event's hidden field keeps subscribers out of serializers that
        /// honour it.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a derived type can react to every property change in one place; when no
        /// handler is attached the call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
