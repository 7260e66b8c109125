/*
 * Holds one route record: a distance, a time, an optional transport key and two binary payloads,
 * each raising PropertyChanged only when its setter sees a different value. The numeric members
 * are nullable, so null is a distinct value. Changing null to 0 raises the event, and null to null
 * does not. The setters store the given arrays by reference and do not copy them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class TransportRoute : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private double? _distance;
        private byte[] _routeObject;
        private long? _time;
        private int? _transportId;
        private byte[] _wayPoints;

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

        public double? Distance
        {
            get { return this._distance; }
            set
            {
                // Lifted equality on double? never treats NaN as equal to a stored NaN. Assigning
                // NaN again therefore raises the event each time.
                if (this._distance == value)
                    return;
                this._distance = value;
                this.OnPropertyChanged(nameof(Distance));
            }
        }

        public byte[] RouteObject
        {
            get { return this._routeObject; }
            set
            {
                // Arrays do not override Equals, so this is a reference check. A new array with
                // identical bytes raises the event, while editing the stored array in place raises
                // nothing.
                if (Equals(this._routeObject, value))
                    return;
                this._routeObject = value;
                this.OnPropertyChanged(nameof(RouteObject));
            }
        }

        public long? Time
        {
            get { return this._time; }
            set
            {
                if (this._time == value)
                    return;
                this._time = value;
                this.OnPropertyChanged(nameof(Time));
            }
        }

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

        public byte[] WayPoints
        {
            get { return this._wayPoints; }
            set
            {
                // The same reference check as RouteObject applies, so in-place edits to the stored
                // array go unannounced.
                if (Equals(this._wayPoints, value))
                    return;
                this._wayPoints = value;
                this.OnPropertyChanged(nameof(WayPoints));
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
