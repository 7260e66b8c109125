/*
 * Links a skill to a company, a company contact and an employee, and optionally to a booking and
 * an item, together with a Level string. Each related record has a scalar id that is serialized
 * and, except for the employee, a navigation excluded from JSON. Nullable ids make the booking and
 * item optional, while the company, contact, employee and skill ids are plain ints that default to
 * 0. UniqueIdentifier is carried in memory and in JSON but not in the database.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class SkillLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Booking _booking;
        /// <summary>
        /// BookingId and ItemId are nullable while the other ids are not. Null means no booking or
        /// item is linked, and changing between null and a number raises PropertyChanged.
        /// </summary>
        private int? _bookingId;
        private Company _company;
        private int _companyId;
        private CompanyContact _contact;
        private int _contactId;
        /// <summary>
        /// EmployeeId has no navigation property in this class, so only the number is kept and
        /// nothing here loads the employee record.
        /// </summary>
        private int _employeeId;
        private int? _itemId;
        private string _level;
        private Item _linkItem;
        private Skill _skill;
        private int _skillId;
        private string _uniqueIdentifier;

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
        /// Excluded from JSON, so serializing a link writes BookingId but not the booking itself.
        /// Assigning Booking leaves BookingId as it was.
        /// </summary>
        [JsonIgnore]
        public virtual Booking Booking
        {
            get { return this._booking; }
            set
            {
                if (Equals(this._booking, value))
                    return;
                this._booking = value;
                this.OnPropertyChanged(nameof(Booking));
            }
        }

        public int? BookingId
        {
            get { return this._bookingId; }
            set
            {
                if (this._bookingId == value)
                    return;
                this._bookingId = value;
                this.OnPropertyChanged(nameof(BookingId));
            }
        }

        [JsonIgnore]
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
                if (Equals(this._company, value))
                    return;
                this._company = value;
                this.OnPropertyChanged(nameof(Company));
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
        /// The navigation is named Contact while its id is ContactId, and neither carries a
        /// ForeignKey attribute.
        /// </summary>
        [JsonIgnore]
        public virtual CompanyContact Contact
        {
            get { return this._contact; }
            set
            {
                if (Equals(this._contact, value))
                    return;
                this._contact = value;
                this.OnPropertyChanged(nameof(Contact));
            }
        }

        public int ContactId
        {
            get { return this._contactId; }
            set
            {
                if (this._contactId == value)
                    return;
                this._contactId = value;
                this.OnPropertyChanged(nameof(ContactId));
            }
        }

        public int EmployeeId
        {
            get { return this._employeeId; }
            set
            {
                if (this._employeeId == value)
                    return;
                this._employeeId = value;
                this.OnPropertyChanged(nameof(EmployeeId));
            }
        }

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
                // The comparison is ordinal and case-sensitive, and nothing here checks the value
                // against the linked skill's Levels.
                if (string.Equals(this._level, value, StringComparison.Ordinal))
                    return;
                this._level = value;
                this.OnPropertyChanged(nameof(Level));
            }
        }

        /// <summary>
        /// The ForeignKey attribute ties LinkItem to ItemId, whose name does not match the
        /// navigation. ItemId is nullable, so the item is optional.
        /// </summary>
        [ForeignKey("ItemId")]
        [JsonIgnore]
        public virtual Item LinkItem
        {
            get { return this._linkItem; }
            set
            {
                if (Equals(this._linkItem, value))
                    return;
                this._linkItem = value;
                this.OnPropertyChanged(nameof(LinkItem));
            }
        }

        [JsonIgnore]
        public virtual Skill Skill
        {
            get { return this._skill; }
            set
            {
                if (Equals(this._skill, value))
                    return;
                this._skill = value;
                this.OnPropertyChanged(nameof(Skill));
            }
        }

        public int SkillId
        {
            get { return this._skillId; }
            set
            {
                if (this._skillId == value)
                    return;
                this._skillId = value;
                this.OnPropertyChanged(nameof(SkillId));
            }
        }

        /// <summary>
        /// NotMapped keeps UniqueIdentifier out of the database, yet it has no JsonIgnore and is
        /// still serialized. The value survives a JSON round trip but is null when the link is
        /// reloaded from the store.
        /// </summary>
        [NotMapped]
        public string UniqueIdentifier
        {
            get { return this._uniqueIdentifier; }
            set
            {
                if (string.Equals(this._uniqueIdentifier, value, StringComparison.Ordinal))
                    return;
                this._uniqueIdentifier = value;
                this.OnPropertyChanged(nameof(UniqueIdentifier));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so code outside the setters can raise PropertyChanged for any name,
        /// including one that matches no property.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
