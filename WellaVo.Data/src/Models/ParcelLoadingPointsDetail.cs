/*
 * Stores two groups of place data, the L and U fields, each a name with latitude and longitude
 * held as text, plus an optional transport id. It has no object links, so nothing here is excluded
 * from JSON. Each setter stores the value and raises PropertyChanged only when it differs from the
 * current field.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ParcelLoadingPointsDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// Coordinates are strings, so no numeric range or format is checked here; any text, null
        /// included, is accepted.
        /// </summary>
        private string _lLatitude;
        private string _lLongitude;
        private string _lName;
        private int? _transportId;
        private string _uLatitude;
        private string _uLongitude;
        private string _uName;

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

        public string LLatitude
        {
            get { return this._lLatitude; }
            set
            {
                // Ordinal text comparison: "48.1" and "48.10" differ and raise an event even
                // though they name the same number, unlike the decimal fields elsewhere.
                if (string.Equals(this._lLatitude, value, StringComparison.Ordinal))
                    return;
                this._lLatitude = value;
                this.OnPropertyChanged(nameof(LLatitude));
            }
        }

        public string LLongitude
        {
            get { return this._lLongitude; }
            set
            {
                if (string.Equals(this._lLongitude, value, StringComparison.Ordinal))
                    return;
                this._lLongitude = value;
                this.OnPropertyChanged(nameof(LLongitude));
            }
        }

        public string LName
        {
            get { return this._lName; }
            set
            {
                if (string.Equals(this._lName, value, StringComparison.Ordinal))
                    return;
                this._lName = value;
                this.OnPropertyChanged(nameof(LName));
            }
        }

        /// <summary>
        /// The only key on this record; nullable, so a row can exist with no transport, and null to
        /// null raises nothing.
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

        public string ULatitude
        {
            get { return this._uLatitude; }
            set
            {
                if (string.Equals(this._uLatitude, value, StringComparison.Ordinal))
                    return;
                this._uLatitude = value;
                this.OnPropertyChanged(nameof(ULatitude));
            }
        }

        public string ULongitude
        {
            get { return this._uLongitude; }
            set
            {
                if (string.Equals(this._uLongitude, value, StringComparison.Ordinal))
                    return;
                this._uLongitude = value;
                this.OnPropertyChanged(nameof(ULongitude));
            }
        }

        public string UName
        {
            get { return this._uName; }
            set
            {
                if (string.Equals(this._uName, value, StringComparison.Ordinal))
                    return;
                this._uName = value;
                this.OnPropertyChanged(nameof(UName));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized on the event's delegate field keeps subscriber lists out of serializers
        /// that honour the attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handler is read once through ?., so a record with no subscribers just stores values
        /// silently.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
