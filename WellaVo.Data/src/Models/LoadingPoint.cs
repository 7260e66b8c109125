/*
 * Stores a named loading point with an optional position and note. It is an entity that raises
 * PropertyChanged whenever a setter receives a value different from the stored one. Its Country
 * object is JsonIgnore and the class holds no country id beside it, so JSON output has no country
 * at all.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class LoadingPoint : EntityBase, INotifyPropertyChanged
    {
        private string _note;
        private int _id;
        private Country _country;
        private decimal? _latitude;
        private decimal? _longitude;
        private string _name;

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
        /// Virtual, so a subclass can override the accessors. Equality uses the static
        /// object.Equals, so reassigning the same country is silent.
        /// </summary>
        [JsonIgnore]
        public virtual Country Country
        {
            get { return this._country; }
            set
            {
                if (Equals(this._country, value))
                    return;
                this._country = value;
                this.OnPropertyChanged(nameof(Country));
            }
        }

        /// <summary>
        /// No range check: any decimal, including values beyond plus or minus 90, is stored.
        /// Equality ignores scale, so 45.10 set over 45.1 raises nothing.
        /// </summary>
        public decimal? Latitude
        {
            get { return this._latitude; }
            set
            {
                if (this._latitude == value)
                    return;
                this._latitude = value;
                this.OnPropertyChanged(nameof(Latitude));
            }
        }

        /// <summary>
        /// Follows the same rules as Latitude, with no limit of plus or minus 180 enforced.
        /// </summary>
        public decimal? Longitude
        {
            get { return this._longitude; }
            set
            {
                if (this._longitude == value)
                    return;
                this._longitude = value;
                this.OnPropertyChanged(nameof(Longitude));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public string Note
        {
            get { return this._note; }
            set
            {
                // The check is ordinal, so a change in letter case alone raises the event.
                if (string.Equals(this._note, value, StringComparison.Ordinal))
                    return;
                this._note = value;
                this.OnPropertyChanged(nameof(Note));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Nothing happens when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
