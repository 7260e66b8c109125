/*
 * Holds one setting record: an identity key, several text fields, a scalar category key and two
 * related objects, and it announces each change through PropertyChanged. Every setter compares the
 * incoming value with its backing field and returns early when they match, so assigning the
 * current value again raises nothing. When the value differs, the field is written first and the
 * event fires afterwards, so a handler that reads the property sees the new value. The two related
 * objects are left out of Newtonsoft.Json output, while the scalar TelematicsServicesCategoryId is
 * written.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class TelematicsServicesSetting : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _constantName;
        private string _description;
        private string _iconName;
        private MeasureUnit _measureUnit;
        private string _name;
        private TelematicsServicesCategory _telematicsServicesCategory;
        private int _telematicsServicesCategoryId;
        private string _telematicsSettings;

        /// <summary>
        /// Marked as a database-generated identity key. A new instance holds 0, the int default,
        /// until a value is assigned.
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

        public string ConstantName
        {
            get { return this._constantName; }
            set
            {
                // Ordinal comparison is case-sensitive and culture-free. Replacing "Speed" with
                // "speed" raises the event, while assigning null over null does not.
                if (string.Equals(this._constantName, value, StringComparison.Ordinal))
                    return;
                this._constantName = value;
                this.OnPropertyChanged(nameof(ConstantName));
            }
        }

        public string Description
        {
            get { return this._description; }
            set
            {
                if (string.Equals(this._description, value, StringComparison.Ordinal))
                    return;
                this._description = value;
                this.OnPropertyChanged(nameof(Description));
            }
        }

        public string IconName
        {
            get { return this._iconName; }
            set
            {
                if (string.Equals(this._iconName, value, StringComparison.Ordinal))
                    return;
                this._iconName = value;
                this.OnPropertyChanged(nameof(IconName));
            }
        }

        [JsonIgnore]
        public virtual MeasureUnit MeasureUnit
        {
            get { return this._measureUnit; }
            set
            {
                // object.Equals returns true for two nulls or the same reference and otherwise
                // defers to the instance's Equals. Assigning a different instance therefore counts
                // as a change unless MeasureUnit overrides Equals.
                if (Equals(this._measureUnit, value))
                    return;
                this._measureUnit = value;
                this.OnPropertyChanged(nameof(MeasureUnit));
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

        [JsonIgnore]
        public virtual TelematicsServicesCategory TelematicsServicesCategory
        {
            get { return this._telematicsServicesCategory; }
            set
            {
                if (Equals(this._telematicsServicesCategory, value))
                    return;
                this._telematicsServicesCategory = value;
                this.OnPropertyChanged(nameof(TelematicsServicesCategory));
            }
        }

        /// <summary>
        /// This key and the TelematicsServicesCategory object are set independently, and neither
        /// setter touches the other, so callers must keep them consistent.
        /// </summary>
        public int TelematicsServicesCategoryId
        {
            get { return this._telematicsServicesCategoryId; }
            set
            {
                if (this._telematicsServicesCategoryId == value)
                    return;
                this._telematicsServicesCategoryId = value;
                this.OnPropertyChanged(nameof(TelematicsServicesCategoryId));
            }
        }

        /// <summary>
        /// Stored as an opaque string. Under the ordinal check any character difference, including
        /// whitespace, counts as a change.
        /// </summary>
        public string TelematicsSettings
        {
            get { return this._telematicsSettings; }
            set
            {
                if (string.Equals(this._telematicsSettings, value, StringComparison.Ordinal))
                    return;
                this._telematicsSettings = value;
                this.OnPropertyChanged(nameof(TelematicsSettings));
            }
        }

        #region Events

        /// <summary>
        /// The attribute targets the event's compiler-generated backing field, so attached handlers
        /// are excluded from runtime serialization of the instance.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so callers or subclasses can raise the event for any name. The
        /// null-conditional call reads the delegate once and does nothing when no handler is
        /// attached. Handlers run synchronously on the setter's thread.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
