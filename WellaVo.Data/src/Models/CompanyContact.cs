/*
 * Holds contact data: name parts, salutation, address lines, phone, email, website, a note,
 * several flags and nullable lookup ids. It also carries optional links to a Company, a
 * CompanyAddress and a Country, each as object and id. Every property follows the same setter
 * pattern of compare, store, then raise PropertyChanged with its own name, so a change to one
 * property never notifies for another, even where values overlap such as Name against FirstName
 * and LastName. Linked objects and the SkillLinks collection are left out of JSON, so serialized
 * contacts carry only the ids and scalar fields.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyContact : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _address;
        private string _city;
        private Company _company;
        private CompanyAddress _companyAddress;
        private int? _companyAddressId;
        private int? _companyId;
        private Country _country;
        private int? _countryId;
        private string _email;
        private string _firstName;
        private bool _isActive;
        private bool _isCompanyContactInfo;
        private bool _isMainContact;
        private int _languageId;
        private string _lastName;
        private string _name;
        private string _phone;
        private Guid? _resourceGuid;
        private ObservableCollection<SkillLink> _skillLinks;
        private string _website;
        private string _salutation;
        private int? _academicTitleId;
        private int? _maritalStatusId;
        private int? _relationshipStatusId;
        private string _note;
        private string _zipcode;

        /// <summary>
        /// Identity key set by the database; a new unsaved instance holds the int default 0.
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

        public string Address
        {
            get { return this._address; }
            set
            {
                // Ordinal, case-sensitive comparison. Null and an empty string count as different,
                // so changing a null Address to "" still notifies.
                if (string.Equals(this._address, value, StringComparison.Ordinal))
                    return;
                this._address = value;
                this.OnPropertyChanged(nameof(Address));
            }
        }

        public string City
        {
            get { return this._city; }
            set
            {
                if (string.Equals(this._city, value, StringComparison.Ordinal))
                    return;
                this._city = value;
                this.OnPropertyChanged(nameof(City));
            }
        }

        [JsonIgnore]
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
                // Static object.Equals: the same instance or both null means no change; otherwise
                // the Company type's Equals decides.
                if (Equals(this._company, value))
                    return;
                this._company = value;
                this.OnPropertyChanged(nameof(Company));
            }
        }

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

        /// <summary>
        /// Nullable, so a contact may have no CompanyAddress; null to null raises nothing, and null
        /// to 5 raises once.
        /// </summary>
        public int? CompanyAddressId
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

        /// <summary>
        /// Nullable like CompanyAddressId; nothing here checks that the address belongs to the same
        /// company.
        /// </summary>
        public int? CompanyId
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
        /// Setting Country leaves CountryId unchanged and the reverse, so each change raises only
        /// its own event.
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

        public int? CountryId
        {
            get { return this._countryId; }
            set
            {
                if (this._countryId == value)
                    return;
                this._countryId = value;
                this.OnPropertyChanged(nameof(CountryId));
            }
        }

        public string Email
        {
            get { return this._email; }
            set
            {
                // Stored as given with ordinal comparison. The setter does no format check, so any
                // string including null is accepted.
                if (string.Equals(this._email, value, StringComparison.Ordinal))
                    return;
                this._email = value;
                this.OnPropertyChanged(nameof(Email));
            }
        }

        public string FirstName
        {
            get { return this._firstName; }
            set
            {
                if (string.Equals(this._firstName, value, StringComparison.Ordinal))
                    return;
                this._firstName = value;
                this.OnPropertyChanged(nameof(FirstName));
            }
        }

        public bool IsActive
        {
            get { return this._isActive; }
            set
            {
                // Flags default to false on a new instance; only a flip between true and false
                // raises PropertyChanged.
                if (this._isActive == value)
                    return;
                this._isActive = value;
                this.OnPropertyChanged(nameof(IsActive));
            }
        }

        public bool IsCompanyContactInfo
        {
            get { return this._isCompanyContactInfo; }
            set
            {
                // IsCompanyContactInfo and IsMainContact are independent flags; setting one never
                // changes the other.
                if (this._isCompanyContactInfo == value)
                    return;
                this._isCompanyContactInfo = value;
                this.OnPropertyChanged(nameof(IsCompanyContactInfo));
            }
        }

        /// <summary>
        /// No code here limits IsMainContact to one contact per company.
        /// </summary>
        public bool IsMainContact
        {
            get { return this._isMainContact; }
            set
            {
                if (this._isMainContact == value)
                    return;
                this._isMainContact = value;
                this.OnPropertyChanged(nameof(IsMainContact));
            }
        }

        /// <summary>
        /// Non-nullable, so a new instance holds 0 until assigned; setting 0 on such an instance
        /// raises nothing.
        /// </summary>
        public int LanguageId
        {
            get { return this._languageId; }
            set
            {
                if (this._languageId == value)
                    return;
                this._languageId = value;
                this.OnPropertyChanged(nameof(LanguageId));
            }
        }

        public string LastName
        {
            get { return this._lastName; }
            set
            {
                if (string.Equals(this._lastName, value, StringComparison.Ordinal))
                    return;
                this._lastName = value;
                this.OnPropertyChanged(nameof(LastName));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                // Name is stored on its own and is not built from FirstName and LastName; each of
                // the three notifies only for itself.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public string Phone
        {
            get { return this._phone; }
            set
            {
                if (string.Equals(this._phone, value, StringComparison.Ordinal))
                    return;
                this._phone = value;
                this.OnPropertyChanged(nameof(Phone));
            }
        }

        public Guid? ResourceGuid
        {
            get { return this._resourceGuid; }
            set
            {
                // Nullable Guid: null to Guid.Empty is a change, but Guid.Empty to Guid.Empty is
                // not.
                if (this._resourceGuid == value)
                    return;
                this._resourceGuid = value;
                this.OnPropertyChanged(nameof(ResourceGuid));
            }
        }

        /// <summary>
        /// Compared by reference, so adding or removing items inside the collection raises no
        /// PropertyChanged here; ObservableCollection reports those through its own
        /// CollectionChanged. It is left out of JSON and stays null until assigned.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<SkillLink> SkillLinks
        {
            get { return this._skillLinks; }
            set
            {
                if (Equals(this._skillLinks, value))
                    return;
                this._skillLinks = value;
                this.OnPropertyChanged(nameof(SkillLinks));
            }
        }

        public string Website
        {
            get { return this._website; }
            set
            {
                if (string.Equals(this._website, value, StringComparison.Ordinal))
                    return;
                this._website = value;
                this.OnPropertyChanged(nameof(Website));
            }
        }

        public string Zipcode
        {
            get { return this._zipcode; }
            set
            {
                // Kept as a string, so leading zeros survive; "01234" and "1234" compare as
                // different.
                if (string.Equals(this._zipcode, value, StringComparison.Ordinal))
                    return;
                this._zipcode = value;
                this.OnPropertyChanged(nameof(Zipcode));
            }
        }

        public string Salutation
        {
            get { return this._salutation; }
            set
            {
                if (string.Equals(this._salutation, value, StringComparison.Ordinal))
                    return;
                this._salutation = value;
                this.OnPropertyChanged(nameof(Salutation));
            }
        }

        /// <summary>
        /// The three lookup ids are nullable ints with no linked objects here; their setters only
        /// store the number and notify.
        /// </summary>
        public int? AcademicTitleId
        {
            get { return this._academicTitleId; }
            set
            {
                if (this._academicTitleId == value)
                    return;
                this._academicTitleId = value;
                this.OnPropertyChanged(nameof(AcademicTitleId));
            }
        }

        public int? MaritalStatusId
        {
            get { return this._maritalStatusId; }
            set
            {
                if (this._maritalStatusId == value)
                    return;
                this._maritalStatusId = value;
                this.OnPropertyChanged(nameof(MaritalStatusId));
            }
        }

        public int? RelationshipStatusId
        {
            get { return this._relationshipStatusId; }
            set
            {
                if (this._relationshipStatusId == value)
                    return;
                this._relationshipStatusId = value;
                this.OnPropertyChanged(nameof(RelationshipStatusId));
            }
        }

        public string Note
        {
            get { return this._note; }
            set
            {
                // Ordinal comparison over the whole text, so adding a trailing space to Note still
                // notifies.
                if (string.Equals(this._note, value, StringComparison.Ordinal))
                    return;
                this._note = value;
                this.OnPropertyChanged(nameof(Note));
            }
        }

        #region Events

        /// <summary>
        /// The attribute applies to the event's backing delegate field, so subscribers are kept out
        /// of serialization that honours NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Raising is skipped when no handler is attached. Handlers run synchronously on the
            // calling thread before the setter returns.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
