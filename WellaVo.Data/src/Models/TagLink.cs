/*
 * Links one tag to an item, a vehicle, both or neither, together with a CompanyId and a Level
 * string. Nothing in the class requires either optional key to be set. Each setter compares with
 * the current value, returns on no change, and otherwise stores the value and raises
 * PropertyChanged with the property name. UniqueIdentifier exists only in memory and is not stored
 * in the database. The navigation objects are excluded from JSON, so serialized links carry only
 * the keys.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class TagLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _companyId;
        private Item _item;
        private int? _itemId;
        private string _level;
        private Tag _tag;
        private int _tagId;
        private string _uniqueIdentifier;
        private Vehicle _vehicle;
        private int? _vehicleId;

        /// <summary>
        /// Identity generation leaves Id to the database at insert time.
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

        public int CompanyId
        {
            get { return this._companyId; }
            set
            {
                if (this._companyId == value)
                    return;
                this._companyId = value;
                this.OnPropertyChanged(nameof(CompanyId));
            }
        }

        /// <summary>
        /// The related Item is skipped in JSON; ItemId is the only trace of it in serialized
        /// output.
        /// </summary>
        [JsonIgnore]
        public virtual Item Item
        {
            get { return this._item; }
            set
            {
                if (Equals(this._item, value))
                    return;
                this._item = value;
                this.OnPropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// The nullable key makes the item link optional. null and any number compare as different,
        /// so setting or clearing ItemId notifies.
        /// </summary>
        public int? ItemId
        {
            get { return this._itemId; }
            set
            {
                if (this._itemId == value)
                    return;
                this._itemId = value;
                this.OnPropertyChanged(nameof(ItemId));
            }
        }

        public string Level
        {
            get { return this._level; }
            set
            {
                // Level is compared ordinally and case-sensitively, and its content is not
                // validated against the tag's Levels.
                if (string.Equals(this._level, value, StringComparison.Ordinal))
                    return;
                this._level = value;
                this.OnPropertyChanged(nameof(Level));
            }
        }

        [JsonIgnore]
        public virtual Tag Tag
        {
            get { return this._tag; }
            set
            {
                if (Equals(this._tag, value))
                    return;
                this._tag = value;
                this.OnPropertyChanged(nameof(Tag));
            }
        }

        /// <summary>
        /// TagId is non-nullable, so every link must refer to a tag key; it defaults to 0 until
        /// set.
        /// </summary>
        public int TagId
        {
            get { return this._tagId; }
            set
            {
                if (this._tagId == value)
                    return;
                this._tagId = value;
                this.OnPropertyChanged(nameof(TagId));
            }
        }

        /// <summary>
        /// NotMapped keeps UniqueIdentifier out of the database schema, so its value is lost when
        /// the entity is reloaded from storage.
        /// </summary>
        [NotMapped]
        public string UniqueIdentifier
        {
            get { return this._uniqueIdentifier; }
            set
            {
                // Ordinal comparison decides whether to notify, so a change of letter case alone
                // counts as a change.
                if (string.Equals(this._uniqueIdentifier, value, StringComparison.Ordinal))
                    return;
                this._uniqueIdentifier = value;
                this.OnPropertyChanged(nameof(UniqueIdentifier));
            }
        }

        [JsonIgnore]
        public virtual Vehicle Vehicle
        {
            get { return this._vehicle; }
            set
            {
                // object.Equals accepts null on either side, so detaching the vehicle by assigning
                // null works without extra checks.
                if (Equals(this._vehicle, value))
                    return;
                this._vehicle = value;
                this.OnPropertyChanged(nameof(Vehicle));
            }
        }

        public int? VehicleId
        {
            get { return this._vehicleId; }
            set
            {
                // The lifted int? comparison treats null as different from any id, so moving
                // between "no vehicle" and a vehicle id notifies.
                if (this._vehicleId == value)
                    return;
                this._vehicleId = value;
                this.OnPropertyChanged(nameof(VehicleId));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized on the event's backing field keeps attached handlers out of serializers
        /// that honour the attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional invoke skips the call when there are no subscribers instead of
            // throwing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
