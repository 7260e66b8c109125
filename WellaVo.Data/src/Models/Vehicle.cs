/*
 * Holds one vehicle record as an entity whose every property raises PropertyChanged, but only when
 * its value actually changes. Each property stores its value in a private field. Its setter
 * compares the incoming value, returns on equality, stores it, then calls OnPropertyChanged with
 * the property's name as a string. Related records appear twice, once as an int or int? id and
 * once as a virtual object reference; these live in separate fields that no setter keeps in step.
 * Validation rests on attributes: three of the four required ids use Min(1), strings carry
 * MaxLength limits, and Id, ModifyUser and ModifyDate are marked as generated by the database.
 */
namespace WellaVo.Data.Models
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using DataAnnotationsExtensions;

    /// <summary>
    /// Implements INotifyPropertyChanged itself, on top of EntityBase, so listeners can follow
    /// edits one property at a time.
    /// </summary>
    public class Vehicle : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// Identity means the store assigns the key on insert, so an unsaved instance keeps the
        /// default 0. The setter still raises a notification when the generated value is assigned.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set
            {
                // The early return keeps assignments of the current value silent. A listener that
                // writes the value back on notification therefore does not loop, and no false
                // change is reported.
                if (_id == value) return;
                _id = value;
                // The string must match the property name exactly; if a rename leaves it behind,
                // listeners receive a name they cannot resolve.
                OnPropertyChanged("Id");
            }
        }

        private int _usageId;
        /// <summary>
        /// Required cannot reject an int, which is never null. Min(1) is what fails the default 0
        /// and carries the user-facing message, so a vehicle left without a usage id does not
        /// validate.
        /// </summary>
        [Min(1, ErrorMessage = "The Usage field is required.")]
        [Required]
        public int UsageId
        {
            get { return _usageId; }
            set
            {
                if (_usageId == value) return;
                _usageId = value;
                OnPropertyChanged("UsageId");
            }
        }

        private Category _usage;
        /// <summary>
        /// The referenced object sits in its own field, apart from _usageId. Assigning one does not
        /// change the other, so the caller keeps the id and the reference consistent.
        /// </summary>
        public virtual Category Usage
        {
            get { return _usage; }
            set
            {
                // This is the static object.Equals: the same reference or two nulls count as
                // equal, one null counts as different, and otherwise Category's own Equals
                // decides.
                if (Equals(_usage, value)) return;
                _usage = value;
                OnPropertyChanged("Usage");
            }
        }

        private int _ownerId;
        /// <summary>
        /// Same Min(1) guard as UsageId, but with the attribute's default error message.
        /// </summary>
        [Min(1)]
        [Required]
        public int OwnerId
        {
            get { return _ownerId; }
            set
            {
                if (_ownerId == value) return;
                _ownerId = value;
                OnPropertyChanged("OwnerId");
            }
        }

        private Company _owner;
        public virtual Company Owner
        {
            get { return _owner; }
            set
            {
                if (Equals(_owner, value)) return;
                _owner = value;
                OnPropertyChanged("Owner");
            }
        }

        private int _modelId;
        [Min(1)]
        [Required]
        public int ModelId
        {
            get { return _modelId; }
            set
            {
                if (_modelId == value) return;
                _modelId = value;
                OnPropertyChanged("ModelId");
            }
        }

        private VehicleModel _model;
        public virtual VehicleModel Model
        {
            get { return _model; }
            set
            {
                if (Equals(_model, value)) return;
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        private int _categoryId;
        /// <summary>
        /// Unlike UsageId, OwnerId and ModelId, this id has no Min bound, so the default 0 passes
        /// validation.
        /// </summary>
        [Required]
        public int CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId == value) return;
                _categoryId = value;
                OnPropertyChanged("CategoryId");
            }
        }

        private Category _category;
        /// <summary>
        /// Usage, Category and ConditionCategory all reference Category records, each through its
        /// own id and field, so changing one leaves the other two untouched.
        /// </summary>
        public virtual Category Category
        {
            get { return _category; }
            set
            {
                if (Equals(_category, value)) return;
                _category = value;
                OnPropertyChanged("Category");
            }
        }

        private string _code;
        /// <summary>
        /// MaxLength(20) bounds the code for validation. Required also rejects null and, with
        /// default settings, an empty or whitespace-only string.
        /// </summary>
        [MaxLength(20)]
        [Required]
        public string Code
        {
            get { return _code; }
            set
            {
                // string.Equals(string, string) is ordinal, case-sensitive and accepts nulls.
                // Changing "ab" to "AB" therefore raises a notification, while null to null does
                // not.
                if (string.Equals(_code, value)) return;
                _code = value;
                OnPropertyChanged("Code");
            }
        }

        private string _vin;
        /// <summary>
        /// Fifty characters is the validation bound here; like Code, null and empty values fail
        /// Required.
        /// </summary>
        [MaxLength(50)]
        [Required]
        public string VIN
        {
            get { return _vin; }
            set
            {
                if (string.Equals(_vin, value)) return;
                _vin = value;
                OnPropertyChanged("VIN");
            }
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value) return;
                _isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        private bool _harzadousMaterial;
        public bool HarzadousMaterial
        {
            get { return _harzadousMaterial; }
            set
            {
                if (_harzadousMaterial == value) return;
                _harzadousMaterial = value;
                OnPropertyChanged("HarzadousMaterial");
            }
        }

        private bool _sold;
        public bool Sold
        {
            get { return _sold; }
            set
            {
                if (_sold == value) return;
                _sold = value;
                OnPropertyChanged("Sold");
            }
        }

        private int? _conditionCategoryId;
        public int? ConditionCategoryId
        {
            get { return _conditionCategoryId; }
            set
            {
                // For nullable values the static Equals compares boxed contents: null to null and
                // 5 to 5 both return early, while null to 0 counts as a change and raises.
                if (Equals(_conditionCategoryId, value)) return;
                _conditionCategoryId = value;
                OnPropertyChanged("ConditionCategoryId");
            }
        }

        private Category _conditionCategory;
        public virtual Category ConditionCategory
        {
            get { return _conditionCategory; }
            set
            {
                if (Equals(_conditionCategory, value)) return;
                _conditionCategory = value;
                OnPropertyChanged("ConditionCategory");
            }
        }

        private int? _vehicleTypeId;
        public int? VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set
            {
                if (Equals(_vehicleTypeId, value)) return;
                _vehicleTypeId = value;
                OnPropertyChanged("VehicleTypeId");
            }
        }

        private VehicleType _vehicleType;
        public virtual VehicleType VehicleType
        {
            get { return _vehicleType; }
            set
            {
                if (Equals(_vehicleType, value)) return;
                _vehicleType = value;
                OnPropertyChanged("VehicleType");
            }
        }

        private string _outsideColor;
        /// <summary>
        /// No Required attribute, so null passes; only the 256-character bound is checked.
        /// </summary>
        [MaxLength(256)]
        public string OutsideColor
        {
            get { return _outsideColor; }
            set
            {
                if (string.Equals(_outsideColor, value)) return;
                _outsideColor = value;
                OnPropertyChanged("OutsideColor");
            }
        }

        private string _note;
        /// <summary>
        /// Carries no MaxLength, so validation puts no bound on its length; Defects and Description
        /// behave the same way.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set
            {
                if (string.Equals(_note, value)) return;
                _note = value;
                OnPropertyChanged("Note");
            }
        }

        private double? _kilometer;
        public double? Kilometer
        {
            get { return _kilometer; }
            set
            {
                // double's Equals treats NaN as equal to NaN, so assigning NaN twice raises only
                // once. Exact comparison also means that 0.1 + 0.2 against a stored 0.3 counts as
                // a change.
                if (Equals(_kilometer, value)) return;
                _kilometer = value;
                OnPropertyChanged("Kilometer");
            }
        }

        private double? _emptyWeight;
        public double? EmptyWeight
        {
            get { return _emptyWeight; }
            set
            {
                if (Equals(_emptyWeight, value)) return;
                _emptyWeight = value;
                OnPropertyChanged("EmptyWeight");
            }
        }

        private double? _totalWeight;
        public double? TotalWeight
        {
            get { return _totalWeight; }
            set
            {
                if (Equals(_totalWeight, value)) return;
                _totalWeight = value;
                OnPropertyChanged("TotalWeight");
            }
        }

        private double? _trailerWeight;
        public double? TrailerWeight
        {
            get { return _trailerWeight; }
            set
            {
                if (Equals(_trailerWeight, value)) return;
                _trailerWeight = value;
                OnPropertyChanged("TrailerWeight");
            }
        }

        private double? _axleWeight;
        public double? AxleWeight
        {
            get { return _axleWeight; }
            set
            {
                if (Equals(_axleWeight, value)) return;
                _axleWeight = value;
                OnPropertyChanged("AxleWeight");
            }
        }

        /// <summary>
        /// Nullable count: null means no value was given and stays distinct from 0, which the
        /// Equals check treats as a real change.
        /// </summary>
        private int? _numberOfAxles;
        public int? NumberOfAxles
        {
            get { return _numberOfAxles; }
            set
            {
                if (Equals(_numberOfAxles, value)) return;
                _numberOfAxles = value;
                OnPropertyChanged("NumberOfAxles");
            }
        }

        private double? _height;
        public double? Height
        {
            get { return _height; }
            set
            {
                if (Equals(_height, value)) return;
                _height = value;
                OnPropertyChanged("Height");
            }
        }

        private double? _width;
        public double? Width
        {
            get { return _width; }
            set
            {
                if (Equals(_width, value)) return;
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        private double? _length;
        public double? Length
        {
            get { return _length; }
            set
            {
                if (Equals(_length, value)) return;
                _length = value;
                OnPropertyChanged("Length");
            }
        }

        private int? _numberOfPassengers;
        public int? NumberOfPassengers
        {
            get { return _numberOfPassengers; }
            set
            {
                if (Equals(_numberOfPassengers, value)) return;
                _numberOfPassengers = value;
                OnPropertyChanged("NumberOfPassengers");
            }
        }

        private bool _matchingNumbers;
        public bool MatchingNumbers
        {
            get { return _matchingNumbers; }
            set
            {
                if (_matchingNumbers == value) return;
                _matchingNumbers = value;
                OnPropertyChanged("MatchingNumbers");
            }
        }

        private bool _colorBalance;
        public bool ColorBalance
        {
            get { return _colorBalance; }
            set
            {
                if (_colorBalance == value) return;
                _colorBalance = value;
                OnPropertyChanged("ColorBalance");
            }
        }

        private string _bodyMaker;
        [MaxLength(256)]
        public string BodyMaker
        {
            get { return _bodyMaker; }
            set
            {
                if (string.Equals(_bodyMaker, value)) return;
                _bodyMaker = value;
                OnPropertyChanged("BodyMaker");
            }
        }

        private string _bodyNumber;
        [MaxLength(256)]
        public string BodyNumber
        {
            get { return _bodyNumber; }
            set
            {
                if (string.Equals(_bodyNumber, value)) return;
                _bodyNumber = value;
                OnPropertyChanged("BodyNumber");
            }
        }

        private int? _stateOfFirstDeliveryId;
        public int? StateOfFirstDeliveryId
        {
            get { return _stateOfFirstDeliveryId; }
            set
            {
                if (Equals(_stateOfFirstDeliveryId, value)) return;
                _stateOfFirstDeliveryId = value;
                OnPropertyChanged("StateOfFirstDeliveryId");
            }
        }

        /// <summary>
        /// StateOfFirstDelivery and CurrentVehicleDocuments both reference Country records, each
        /// held beside its own nullable id.
        /// </summary>
        private Country _stateOfFirstDelivery;
        public virtual Country StateOfFirstDelivery
        {
            get { return _stateOfFirstDelivery; }
            set
            {
                if (Equals(_stateOfFirstDelivery, value)) return;
                _stateOfFirstDelivery = value;
                OnPropertyChanged("StateOfFirstDelivery");
            }
        }

        private int? _currentVehicleDocumentsId;
        public int? CurrentVehicleDocumentsId
        {
            get { return _currentVehicleDocumentsId; }
            set
            {
                if (Equals(_currentVehicleDocumentsId, value)) return;
                _currentVehicleDocumentsId = value;
                OnPropertyChanged("CurrentVehicleDocumentsId");
            }
        }

        private Country _currentVehicleDocuments;
        public virtual Country CurrentVehicleDocuments
        {
            get { return _currentVehicleDocuments; }
            set
            {
                if (Equals(_currentVehicleDocuments, value)) return;
                _currentVehicleDocuments = value;
                OnPropertyChanged("CurrentVehicleDocuments");
            }
        }

        private int? _numberOfKeys;
        public int? NumberOfKeys
        {
            get { return _numberOfKeys; }
            set
            {
                if (Equals(_numberOfKeys, value)) return;
                _numberOfKeys = value;
                OnPropertyChanged("NumberOfKeys");
            }
        }

        private System.DateTime? _yearOfFirstRegistration;
        public System.DateTime? YearOfFirstRegistration
        {
            get { return _yearOfFirstRegistration; }
            set
            {
                // DateTime equality compares ticks, so the same day at a different time of day
                // counts as a change and raises a notification.
                if (Equals(_yearOfFirstRegistration, value)) return;
                _yearOfFirstRegistration = value;
                OnPropertyChanged("YearOfFirstRegistration");
            }
        }

        private bool _ownUsage;
        public bool OwnUsage
        {
            get { return _ownUsage; }
            set
            {
                if (_ownUsage == value) return;
                _ownUsage = value;
                OnPropertyChanged("OwnUsage");
            }
        }

        private string _defects;
        public string Defects
        {
            get { return _defects; }
            set
            {
                if (string.Equals(_defects, value)) return;
                _defects = value;
                OnPropertyChanged("Defects");
            }
        }

        private int? _vehicleEquipmentId;
        public int? VehicleEquipmentId
        {
            get { return _vehicleEquipmentId; }
            set
            {
                if (Equals(_vehicleEquipmentId, value)) return;
                _vehicleEquipmentId = value;
                OnPropertyChanged("VehicleEquipmentId");
            }
        }

        private VehicleEquipment _vehicleEquipment;
        public virtual VehicleEquipment VehicleEquipment
        {
            get { return _vehicleEquipment; }
            set
            {
                if (Equals(_vehicleEquipment, value)) return;
                _vehicleEquipment = value;
                OnPropertyChanged("VehicleEquipment");
            }
        }

        private System.DateTime? _manufactureDate;
        public System.DateTime? ManufactureDate
        {
            get { return _manufactureDate; }
            set
            {
                if (Equals(_manufactureDate, value)) return;
                _manufactureDate = value;
                OnPropertyChanged("ManufactureDate");
            }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value)) return;
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        private int? _numberOfDoors;
        public int? NumberOfDoors
        {
            get { return _numberOfDoors; }
            set
            {
                if (Equals(_numberOfDoors, value)) return;
                _numberOfDoors = value;
                OnPropertyChanged("NumberOfDoors");
            }
        }

        private int? _invoiceId;
        public int? InvoiceId
        {
            get { return _invoiceId; }
            set
            {
                if (Equals(_invoiceId, value)) return;
                _invoiceId = value;
                OnPropertyChanged("InvoiceId");
            }
        }

        /// <summary>
        /// InvoiceId is nullable, so a vehicle can carry neither an invoice id nor an invoice
        /// reference. As with every pair here, setting one leaves the other as it was.
        /// </summary>
        private Invoice _invoice;
        public virtual Invoice Invoice
        {
            get { return _invoice; }
            set
            {
                if (Equals(_invoice, value)) return;
                _invoice = value;
                OnPropertyChanged("Invoice");
            }
        }

        private string _modifyUser;
        /// <summary>
        /// Computed marks the column as filled by the database on insert and update. Values
        /// assigned here are not sent on save and are read back afterwards, though MaxLength(128)
        /// still applies during validation.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value)) return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        private DateTime? _modifyDate;
        /// <summary>
        /// Also Computed, so this timestamp comes from the store after a save rather than from code
        /// that sets it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Equals(_modifyDate, value)) return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing delegate. Subscribers
        /// therefore are not carried along when the object goes through a formatter that honours
        /// that attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed on another thread between
        /// the null check and the call cannot cause a NullReferenceException. Being public and
        /// virtual, the method can be called from outside or overridden to intercept notifications.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
