/*
 * An Entity Framework entity holding a database-generated key, a trailer id and a vehicle id, an
 * optional span of two dates, and telematic fields: a code and an optional provider number. Every
 * setter follows one pattern. It compares the incoming value with the stored one and returns at
 * once when they are equal. Otherwise it stores the value and calls OnPropertyChanged with the
 * property's name, so PropertyChanged subscribers hear only of real changes. Nullable values
 * compare equal when both are null, and unequal when only one is.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleSetting : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private DateTime? _fromDate;
        private string _telematicCode;
        private int? _telematicProvider;
        private DateTime? _thruDate;
        private int _trailerId;
        private int _vehicleId;

        /// <summary>
        /// Key makes Id the primary key and Identity lets the database assign it on insert, so a
        /// new entity reads 0 until it is saved.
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

        public string TelematicCode
        {
            get { return this._telematicCode; }
            set
            {
                // The comparison is ordinal, so a change of letter case alone, such as "ab" to
                // "AB", counts as a change and raises the event, while null to null does not.
                if (string.Equals(this._telematicCode, value, StringComparison.Ordinal))
                    return;
                this._telematicCode = value;
                this.OnPropertyChanged(nameof(TelematicCode));
            }
        }

        public int? TelematicProvider
        {
            get { return this._telematicProvider; }
            set
            {
                if (this._telematicProvider == value)
                    return;
                this._telematicProvider = value;
                this.OnPropertyChanged(nameof(TelematicProvider));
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

        public int TrailerId
        {
            get { return this._trailerId; }
            set
            {
                if (this._trailerId == value)
                    return;
                this._trailerId = value;
                this.OnPropertyChanged(nameof(TrailerId));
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
        /// NonSerialized on the event's hidden delegate field keeps the subscribers out of binary
        /// serialization of the entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the delegate once, so nothing happens when there are
            // no subscribers, and a handler removed between the check and the call causes no
            // NullReferenceException.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
