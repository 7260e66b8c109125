/*
 * Records one insurance entry for a vehicle: a type key, the insurer and an optional date span,
 * raising PropertyChanged only when a setter sees a different value. Two relations, Insurer and
 * Vehicle, each come as an object plus a scalar key. The objects are left out of Newtonsoft.Json
 * output, while the keys are written. No setter synchronizes an object with its key.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleInsurance : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private DateTime? _fromDate;
        private int _insuranceTypeId;
        private Company _insurer;
        private int _insurerId;
        private DateTime? _thruDate;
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

        /// <summary>
        /// Both ends of the span are nullable, unlike VehicleFinance.FromDate. Null to a date, or a
        /// date to null, counts as a change, while equal ticks with a different Kind do not.
        /// </summary>
        public DateTime? FromDate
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
        /// Plain int with no related object in this class, so a new instance reads 0.
        /// </summary>
        public int InsuranceTypeId
        {
            get { return this._insuranceTypeId; }
            set
            {
                if (this._insuranceTypeId == value)
                    return;
                this._insuranceTypeId = value;
                this.OnPropertyChanged(nameof(InsuranceTypeId));
            }
        }

        [JsonIgnore]
        public virtual Company Insurer
        {
            get { return this._insurer; }
            set
            {
                // Uses object.Equals: two nulls or the same reference return early. Another
                // instance counts as a change unless Company overrides Equals.
                if (Equals(this._insurer, value))
                    return;
                this._insurer = value;
                this.OnPropertyChanged(nameof(Insurer));
            }
        }

        /// <summary>
        /// Non-nullable, so it reads 0 until set. Changing it leaves the Insurer object as it was.
        /// </summary>
        public int InsurerId
        {
            get { return this._insurerId; }
            set
            {
                if (this._insurerId == value)
                    return;
                this._insurerId = value;
                this.OnPropertyChanged(nameof(InsurerId));
            }
        }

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
        /// Kept separate from Vehicle in the same way that InsurerId is kept separate from Insurer.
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

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
