/*
 * Holds one record with an identity key, a name, two nullable time-of-day values and a link to a
 * CompanyAddress, kept both as an object and as an integer id. Every setter returns early when the
 * new value equals the stored one; otherwise it stores the value and then raises PropertyChanged
 * with the property's name. Listeners therefore get one event per real change and already read the
 * new value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyAddressRoom : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private TimeSpan? _availableFrom;
        private TimeSpan? _availableTill;
        private CompanyAddress _companyAddress;
        private int _companyAddressId;
        private string _name;

        /// <summary>
        /// Marked as the key whose value the database generates.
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

        public TimeSpan? AvailableFrom
        {
            get { return this._availableFrom; }
            set
            {
                // Null to null counts as no change, but null to TimeSpan.Zero counts as a change.
                if (this._availableFrom == value)
                    return;
                this._availableFrom = value;
                this.OnPropertyChanged(nameof(AvailableFrom));
            }
        }

        public TimeSpan? AvailableTill
        {
            get { return this._availableTill; }
            set
            {
                if (this._availableTill == value)
                    return;
                this._availableTill = value;
                this.OnPropertyChanged(nameof(AvailableTill));
            }
        }

        /// <summary>
        /// Left out of JSON, so serialized data carries only CompanyAddressId. Reassigning the same
        /// instance raises nothing.
        /// </summary>
        [JsonIgnore]
        public virtual CompanyAddress CompanyAddress
        {
            get { return this._companyAddress; }
            set
            {
                if (Equals(this._companyAddress, value))
                    return;
                this._companyAddress = value;
                this.OnPropertyChanged(nameof(CompanyAddress));
            }
        }

        public int CompanyAddressId
        {
            get { return this._companyAddressId; }
            set
            {
                if (this._companyAddressId == value)
                    return;
                this._companyAddressId = value;
                this.OnPropertyChanged(nameof(CompanyAddressId));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                // The comparison is ordinal and case-sensitive: "a" to "A" notifies, and null
                // differs from an empty string.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call makes raising a no-op when nobody has subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
