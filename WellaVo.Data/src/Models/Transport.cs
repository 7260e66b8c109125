/*
 * Holds one transport record for data binding and persistence. It carries a required type id and
 * optional truck, trailer, company and two driver ids. It also has required start and end
 * loading-point ids with start and end dates, free-text truck and trailer numbers, and audit
 * fields filled by the database. Every setter compares the incoming value with its backing field
 * and raises PropertyChanged with the property's name only when the value really changes. Each
 * foreign-key id and its navigation property live in separate fields, so setting TruckId leaves
 * Truck untouched, and the reverse. The attributes drive validation and database mapping, and the
 * navigation properties are virtual so a derived proxy type can override them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;
using DataAnnotationsExtensions;
using WellaVo.Data;

namespace WellaVo.Data.Models
{
    public class Transport : EntityBase, INotifyPropertyChanged
    {

        #region Primitive Properties

        /// <summary>
        /// Identity makes the database assign Id on insert, so a new instance holds 0 until it is
        /// saved and the generated value is read back.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key()]
        public int Id
        {
            get { return _Id; }
            set
            {
                // The equality guard means assigning the current value again raises no event;
                // every setter in this class follows this pattern.
                if (_Id != value)
                {
                    _Id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private int _Id;

        /// <summary>
        /// Required cannot fail on a non-nullable int, so a TypeId of 0 passes validation; only the
        /// two location ids add Min(1).
        /// </summary>
        [Required()]
        public int TypeId
        {
            get { return _TypeId; }
            set
            {
                if (_TypeId != value)
                {
                    _TypeId = value;
                    OnPropertyChanged("TypeId");
                }
            }
        }
        private int _TypeId;

        /// <summary>
        /// The lifted != treats null and any number as different, so going from null to 5 raises
        /// TruckId, while null to null raises nothing.
        /// </summary>
        public int? TruckId
        {
            get { return _TruckId; }
            set
            {
                if (_TruckId != value)
                {
                    _TruckId = value;
                    OnPropertyChanged("TruckId");
                }
            }
        }
        private Nullable<int> _TruckId;

        public int? TrailerId
        {
            get { return _TrailerId; }
            set
            {
                if (_TrailerId != value)
                {
                    _TrailerId = value;
                    OnPropertyChanged("TrailerId");
                }
            }
        }
        private Nullable<int> _TrailerId;

        public int? CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId != value)
                {
                    _CompanyId = value;
                    OnPropertyChanged("CompanyId");
                }
            }
        }
        private Nullable<int> _CompanyId;

        public int? Driver1Id
        {
            get { return _Driver1Id; }
            set
            {
                if (_Driver1Id != value)
                {
                    _Driver1Id = value;
                    OnPropertyChanged("Driver1Id");
                }
            }
        }
        private Nullable<int> _Driver1Id;

        public int? Driver2Id
        {
            get { return _Driver2Id; }
            set
            {
                if (_Driver2Id != value)
                {
                    _Driver2Id = value;
                    OnPropertyChanged("Driver2Id");
                }
            }
        }
        private Nullable<int> _Driver2Id;

        /// <summary>
        /// No has neither Required nor MaxLength, so null, empty and long values all pass
        /// validation. String != compares contents ordinally, so a new string with the same text
        /// raises no event.
        /// </summary>
        public string No
        {
            get { return _No; }
            set
            {
                if (_No != value)
                {
                    _No = value;
                    OnPropertyChanged("No");
                }
            }
        }
        private string _No;

        /// <summary>
        /// Min(1) rejects the default 0 and any negative id, which Required alone would let
        /// through, so a start location must be set before the entity validates.
        /// </summary>
        [Min(1)]
        [Required()]
        public int StartLocationId
        {
            get { return _StartLocationId; }
            set
            {
                if (_StartLocationId != value)
                {
                    _StartLocationId = value;
                    OnPropertyChanged("StartLocationId");
                }
            }
        }
        private int _StartLocationId;

        [Required()]
        [Min(1)]
        public int EndLocationId
        {
            get { return _EndLocationId; }
            set
            {
                if (_EndLocationId != value)
                {
                    _EndLocationId = value;
                    OnPropertyChanged("EndLocationId");
                }
            }
        }
        private int _EndLocationId;

        /// <summary>
        /// DateTime is a value type, so Required accepts the unset default DateTime.MinValue.
        /// </summary>
        [Required()]
        public System.DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                // DateTime != compares ticks only, not Kind, so assigning the same instant with a
                // different Kind raises nothing and keeps the stored Kind.
                if (_StartDate != value)
                {
                    _StartDate = value;
                    OnPropertyChanged("StartDate");
                }
            }
        }
        private System.DateTime _StartDate;

        [Required()]
        public System.DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                if (_EndDate != value)
                {
                    _EndDate = value;
                    OnPropertyChanged("EndDate");
                }
            }
        }
        private System.DateTime _EndDate;

        /// <summary>
        /// MaxLength(10) is checked only by validation: the setter stores an 11-character value
        /// unchanged, and validation reports it later.
        /// </summary>
        [MaxLength(10)]
        public string TruckNo
        {
            get { return _TruckNo; }
            set
            {
                if (_TruckNo != value)
                {
                    _TruckNo = value;
                    OnPropertyChanged("TruckNo");
                }
            }
        }
        private string _TruckNo;

        [MaxLength(10)]
        public string TrailerNo
        {
            get { return _TrailerNo; }
            set
            {
                if (_TrailerNo != value)
                {
                    _TrailerNo = value;
                    OnPropertyChanged("TrailerNo");
                }
            }
        }
        private string _TrailerNo;

        /// <summary>
        /// Computed tells the mapping that the database produces this value on insert and update,
        /// so a value assigned here is not written and is replaced by what is read back.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return _ModifyUser; }
            set
            {
                if (_ModifyUser != value)
                {
                    _ModifyUser = value;
                    OnPropertyChanged("ModifyUser");
                }
            }
        }
        private string _ModifyUser;

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public System.DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    _ModifyDate = value;
                    OnPropertyChanged("ModifyDate");
                }
            }
        }
        private Nullable<System.DateTime> _ModifyDate;

        #endregion

        #region Navigation Properties

        public virtual Vehicle Truck
        {
            get { return _Truck; }
            set
            {
                // object.Equals is true for two nulls and false when only one side is null;
                // otherwise it calls the stored instance's Equals. Whether a different but equal
                // Vehicle replaces the old one therefore depends on how Vehicle defines equality.
                if (!object.Equals(_Truck, value))
                {
                    _Truck = value;
                    OnPropertyChanged("Truck");
                }
            }
        }
        private Vehicle _Truck;

        public virtual Vehicle Trailer
        {
            get { return _Trailer; }
            set
            {
                if (!object.Equals(_Trailer, value))
                {
                    _Trailer = value;
                    OnPropertyChanged("Trailer");
                }
            }
        }
        private Vehicle _Trailer;

        public virtual Company Company
        {
            get { return _Company; }
            set
            {
                if (!object.Equals(_Company, value))
                {
                    _Company = value;
                    OnPropertyChanged("Company");
                }
            }
        }
        private Company _Company;

        public virtual Employee Driver1
        {
            get { return _Driver1; }
            set
            {
                if (!object.Equals(_Driver1, value))
                {
                    _Driver1 = value;
                    OnPropertyChanged("Driver1");
                }
            }
        }
        private Employee _Driver1;

        public virtual Employee Driver2
        {
            get { return _Driver2; }
            set
            {
                if (!object.Equals(_Driver2, value))
                {
                    _Driver2 = value;
                    OnPropertyChanged("Driver2");
                }
            }
        }
        private Employee _Driver2;

        public virtual LoadingPoint StartLocation
        {
            get { return _StartLocation; }
            set
            {
                if (!object.Equals(_StartLocation, value))
                {
                    _StartLocation = value;
                    OnPropertyChanged("StartLocation");
                }
            }
        }
        private LoadingPoint _StartLocation;

        public virtual LoadingPoint EndLocation
        {
            get { return _EndLocation; }
            set
            {
                if (!object.Equals(_EndLocation, value))
                {
                    _EndLocation = value;
                    OnPropertyChanged("EndLocation");
                }
            }
        }
        private LoadingPoint _EndLocation;

        #endregion

        /// <summary>
        /// NonSerialized on the backing field keeps subscribers out of binary serialization, so a
        /// deserialized copy starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is copied to a local before the null test, so an unsubscribe on another thread
        /// between the test and the call cannot lead to invoking null. Names are passed as string
        /// literals, so renaming a property without updating its literal leaves listeners watching
        /// the old name.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }

}
