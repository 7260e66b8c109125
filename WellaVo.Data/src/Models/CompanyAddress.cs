/*
 * Models a company's address as a database entity, set up for both change notification and JSON
 * output. Every property setter follows the same steps: it returns early when the new value equals
 * the stored one, stores it, and then calls OnPropertyChanged. The setters for Id, Name, Address,
 * City and Country also raise a notice for the computed AddressAndName, so any bound display text
 * refreshes when one of its inputs changes. Navigation, date and audit properties are marked
 * JsonIgnore, so they are left out of serialized output. ToString formats the address as a
 * multi-line postal block.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;
using DataAnnotationsExtensions;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyAddress : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _companyId;
        private Company _company;
        private int _countryId;
        private Country _country;
        private DateTime? _fromDate;
        private DateTime? _thruDate;
        private string _name;
        private string _address;
        private decimal? _latitude;
        private decimal? _longitude;
        private string _city;
        private string _modifyUser;
        private DateTime? _modifyDate;
        private string _zipcode;
        private ObservableCollection<CompanyAddressRoom> _rooms;
        private bool _isShippingAddress;
        private bool _isPrimaryAddress;

        /// <summary>
        /// The database assigns this value on insert. An Id of -1 is handled specially by
        /// AddressAndName.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                // AddressAndName reads Id, so its notice is raised here along with the notice for
                // Id itself.
                OnPropertyChanged(nameof(AddressAndName));
                OnPropertyChanged(nameof(Id));
            }
        }

        [Required]
        public int CompanyId
        {
            get { return _companyId; }
            set
            {
                if (_companyId == value)
                    return;
                _companyId = value;
                OnPropertyChanged(nameof(CompanyId));
            }
        }

        [JsonIgnore]
        public virtual Company Company
        {
            get { return _company; }
            set
            {
                // The static object.Equals accepts null on either side, so setting null when the
                // field is already null raises no event.
                if (Equals(_company, value))
                    return;
                _company = value;
                OnPropertyChanged(nameof(Company));
            }
        }

        /// <summary>
        /// Min(1) rejects 0, which is the default for an unset int, so validation fails until a
        /// country is chosen. The error message is only the field label.
        /// </summary>
        [Min(1, ErrorMessage = "Country")]
        [Required]
        public int CountryId
        {
            get { return _countryId; }
            set
            {
                if (_countryId == value)
                    return;
                _countryId = value;
                OnPropertyChanged(nameof(CountryId));
            }
        }

        [JsonIgnore]
        public virtual Country Country
        {
            get { return _country; }
            set
            {
                if (Equals(_country, value))
                    return;
                _country = value;
                // AddressAndName includes Country.Name, so replacing the Country object changes
                // the display text.
                OnPropertyChanged(nameof(AddressAndName));
                OnPropertyChanged(nameof(Country));
            }
        }

        /// <summary>
        /// The Date column type stores only the calendar day, so any time of day is not kept in the
        /// database.
        /// </summary>
        [JsonIgnore]
        [Column(TypeName = "Date")]
        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate == value)
                    return;
                _fromDate = value;
                OnPropertyChanged(nameof(FromDate));
            }
        }

        [Column(TypeName = "Date")]
        [JsonIgnore]
        public DateTime? ThruDate
        {
            get { return _thruDate; }
            set
            {
                if (_thruDate == value)
                    return;
                _thruDate = value;
                OnPropertyChanged(nameof(ThruDate));
            }
        }

        [MaxLength(128)]
        [Required(ErrorMessage = "Name")]
        public string Name
        {
            get { return _name; }
            set
            {
                // The comparison is ordinal, so a change that differs only in letter case still
                // counts as new and raises both events.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged(nameof(AddressAndName));
                OnPropertyChanged(nameof(Name));
            }
        }

        [MaxLength(100)]
        [Required(ErrorMessage = "Address")]
        public string Address
        {
            get { return _address; }
            set
            {
                if (string.Equals(_address, value, StringComparison.Ordinal))
                    return;
                _address = value;
                OnPropertyChanged(nameof(AddressAndName));
                OnPropertyChanged(nameof(Address));
            }
        }

        /// <summary>
        /// The type allows null, but Required makes validation fail while the value is still null.
        /// </summary>
        [Required]
        public decimal? Latitude
        {
            get { return _latitude; }
            set
            {
                // With nullable values, null == null is true, while null compared with a number is
                // false.
                if (_latitude == value)
                    return;
                _latitude = value;
                OnPropertyChanged(nameof(Latitude));
            }
        }

        [Required]
        public decimal? Longitude
        {
            get { return _longitude; }
            set
            {
                if (_longitude == value)
                    return;
                _longitude = value;
                OnPropertyChanged(nameof(Longitude));
            }
        }

        [MaxLength(50)]
        [Required(ErrorMessage = "Town")]
        public string City
        {
            get { return _city; }
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal))
                    return;
                _city = value;
                OnPropertyChanged(nameof(AddressAndName));
                OnPropertyChanged(nameof(City));
            }
        }

        /// <summary>
        /// Because the value is Computed, Entity Framework does not write it on insert or update
        /// and reads it back after saving. Assigning it in code is not persisted.
        /// </summary>
        [JsonIgnore]
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;
                _modifyUser = value;
                OnPropertyChanged(nameof(ModifyUser));
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [JsonIgnore]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (_modifyDate == value)
                    return;
                _modifyDate = value;
                OnPropertyChanged(nameof(ModifyDate));
            }
        }

        /// <summary>
        /// Zipcode is not part of AddressAndName, so only its own notice is raised.
        /// </summary>
        [Required(ErrorMessage = "Zipcode")]
        [MaxLength(20)]
        public string Zipcode
        {
            get { return _zipcode; }
            set
            {
                if (string.Equals(_zipcode, value, StringComparison.Ordinal))
                    return;
                _zipcode = value;
                OnPropertyChanged(nameof(Zipcode));
            }
        }

        /// <summary>
        /// Replacing the whole collection raises Rooms. Adding or removing items in it raises only
        /// the collection's own CollectionChanged event, not PropertyChanged on this object.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<CompanyAddressRoom> Rooms
        {
            get { return _rooms; }
            set
            {
                if (Equals(_rooms, value))
                    return;
                _rooms = value;
                OnPropertyChanged(nameof(Rooms));
            }
        }

        public bool IsShippingAddress
        {
            get { return _isShippingAddress; }
            set
            {
                if (_isShippingAddress == value)
                    return;
                _isShippingAddress = value;
                OnPropertyChanged(nameof(IsShippingAddress));
            }
        }

        public bool IsPrimaryAddress
        {
            get { return _isPrimaryAddress; }
            set
            {
                if (_isPrimaryAddress == value)
                    return;
                _isPrimaryAddress = value;
                OnPropertyChanged(nameof(IsPrimaryAddress));
            }
        }

        /// <summary>
        /// Nothing stores this value: it is rebuilt on every read and has no database column.
        /// Change notices for it come from the setters it depends on.
        /// </summary>
        [JsonIgnore]
        [NotMapped]
        public string AddressAndName
        {
            get
            {
                // A value of -1 makes this return the name alone, for example "Head office".
                if (Id == -1)
                    return Name;

                // Concatenating a null value yields an empty string. For example, Name "HQ",
                // Address "1 High St", City "Leeds" and no Country give "HQ - 1 High St, Leeds, ".
                return Name + " - " + Address + ", " + City + ", " + Country?.Name;
            }
        }

        public override string ToString()
        {
            // This produces four parts, each followed by Environment.NewLine except the zipcode. A
            // null Country leaves an empty line.
            var addressFormatted = new StringBuilder(string.Empty);
            addressFormatted.Append(Address + Environment.NewLine);
            addressFormatted.Append(City + Environment.NewLine);
            addressFormatted.Append(Country?.Name + Environment.NewLine);
            addressFormatted.Append(Zipcode);

            return addressFormatted.ToString();
        }

        #region Events

        /// <summary>
        /// The field target applies NonSerialized to the event's backing delegate, so serializers
        /// that honour it skip the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method is virtual, so derived classes can intercept or extend notification.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
