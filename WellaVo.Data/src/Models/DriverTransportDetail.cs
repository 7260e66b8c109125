/*
 * Holds one assignment of a driver, by optional id and full name, to an optional transport, with a
 * required start date and a database-generated Id. DriverId and TransportId are nullable, so a row
 * can exist without either, while StartDate is a plain DateTime that reads as DateTime.MinValue
 * until set. Setters raise PropertyChanged only when the new value differs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class DriverTransportDetail : EntityBase, INotifyPropertyChanged
    {
        private string _fullName;
        private int _id;
        private int? _driverId;
        private DateTime _startDate;
        private int? _transportId;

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

        public int? DriverId
        {
            get { return this._driverId; }
            set
            {
                if (this._driverId == value)
                    return;
                this._driverId = value;
                this.OnPropertyChanged(nameof(DriverId));
            }
        }

        /// <summary>
        /// Non-nullable: an unset start is DateTime.MinValue, not null, and equality ignores Kind,
        /// so reassigning the same ticks with another Kind raises nothing.
        /// </summary>
        public DateTime StartDate
        {
            get { return this._startDate; }
            set
            {
                if (this._startDate == value)
                    return;
                this._startDate = value;
                this.OnPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Lifted == on int?: null to null is no change, while null to 0 is a change.
        /// </summary>
        public int? TransportId
        {
            get { return this._transportId; }
            set
            {
                if (this._transportId == value)
                    return;
                this._transportId = value;
                this.OnPropertyChanged(nameof(TransportId));
            }
        }

        public string FullName
        {
            get { return this._fullName; }
            set
            {
                if (string.Equals(this._fullName, value, StringComparison.Ordinal))
                    return;
                this._fullName = value;
                this.OnPropertyChanged(nameof(FullName));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs synchronously on the setter's thread after the field is written, so handlers
        /// already see the new value through the getter.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
