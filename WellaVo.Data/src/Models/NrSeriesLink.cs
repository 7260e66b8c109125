/*
 * Associates an entity id with an NrSeries id over an optional date range. It is a
 * change-notifying entity with plain ids and no related objects. Each setter stores the value and
 * raises PropertyChanged only when the incoming value differs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class NrSeriesLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _entityId;
        private DateTime? _fromDate;
        private int _nrSeriesId;
        private DateTime? _thruDate;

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
        /// A bare number with no related object or type marker beside it.
        /// </summary>
        public int EntityId
        {
            get { return this._entityId; }
            set
            {
                if (this._entityId == value)
                    return;
                this._entityId = value;
                this.OnPropertyChanged(nameof(EntityId));
            }
        }

        /// <summary>
        /// Nullable dates: null to null is silent and null to a date raises. Nothing checks that
        /// FromDate comes before ThruDate.
        /// </summary>
        public DateTime? FromDate
        {
            get { return this._fromDate; }
            set
            {
                // Equality compares ticks and ignores Kind, so a same-tick value of a different
                // Kind does not replace the stored one.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public int NrSeriesId
        {
            get { return this._nrSeriesId; }
            set
            {
                if (this._nrSeriesId == value)
                    return;
                this._nrSeriesId = value;
                this.OnPropertyChanged(nameof(NrSeriesId));
            }
        }

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // Follows the same nullable comparison rules as FromDate.
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
            }
        }

        #region Events

        /// <summary>
        /// Handlers are kept out of formatter serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Invoked only when a handler exists.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
