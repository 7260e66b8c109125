/*
 * Holds one booking's scheduling data as an Entity Framework entity that raises change
 * notifications. The data covers start and end dates, title, room and address references with
 * free-text and coordinates, capacity, cancellation, recurrence, notification flags, iCal text and
 * a collection of attendees. Every property wraps a private field and has a setter that compares,
 * stores, then calls OnPropertyChanged, so bound views and other listeners see each real edit.
 * Attributes from DataAnnotations tell Entity Framework which values the database creates, which
 * are required and how long strings may be. Relationships are kept both as key properties and as
 * navigation properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Xml.Serialization;
using WellaVo.NumberSeries;
using WPFLocalizeExtension.Engine;

namespace WellaVo.Data.Models
{
    public class Booking : EntityBase, INotifyPropertyChanged
    {
        private int id;
        /// <summary>
        /// Marked as key with identity generation, so Entity Framework leaves the value to the
        /// database on insert and copies the generated number back after saving; an unsaved booking
        /// has Id 0.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return id; }
            set
            {
                // Each setter here returns early when the new value equals the stored one,
                // otherwise stores it before raising PropertyChanged, so a handler reading the
                // property already sees the new value and repeated identical assignments raise
                // nothing.
                if (id == value) return;
                id = value;
                OnPropertyChanged("Id");
            }
        }

        private bool isGroupBooking;
        public bool IsGroupBooking
        {
            get { return isGroupBooking; }
            set
            {
                if (isGroupBooking == value) return;
                isGroupBooking = value;
                OnPropertyChanged("IsGroupBooking");
            }
        }

        private int typeId;
        /// <summary>
        /// Required on a non-nullable int never fails because an int cannot be null; an unassigned
        /// TypeId is 0 and still passes validation.
        /// </summary>
        [Required]
        public int TypeId
        {
            get { return typeId; }
            set
            {
                if (typeId == value) return;
                typeId = value;
                OnPropertyChanged("TypeId");
            }
        }

        private CustomStatus type;
        /// <summary>
        /// Virtual so Entity Framework proxies can override it for lazy loading; object.Equals in
        /// the setter accepts null on either side without throwing.
        /// </summary>
        public virtual CustomStatus Type
        {
            get
            {
                return type;
            }
            set
            {
                if (Equals(type, value)) return;
                type = value;
                OnPropertyChanged("Type");
            }
        }

        private DateTime startDate;
        [Required]
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                // EqualityComparer<DateTime>.Default compares ticks only and ignores DateTimeKind,
                // so assigning the same instant with a different Kind counts as no change and the
                // stored Kind stays as it was.
                if (EqualityComparer<DateTime>.Default.Equals(startDate, value)) return;
                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        private DateTime endDate;
        /// <summary>
        /// Neither date setter compares StartDate with EndDate, so any rule that the end follows
        /// the start is left to the code that assigns them.
        /// </summary>
        [Required]
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(endDate, value)) return;
                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        private string title;
        /// <summary>
        /// RequiredAttribute rejects null, empty and whitespace-only strings, so validation fails
        /// for a blank title even though the setter accepts it.
        /// </summary>
        [Required]
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Ordinal comparison is case-sensitive and treats null and an empty string as
                // different, so changing null to "" still raises a notification.
                if (String.Equals(title, value, StringComparison.Ordinal)) return;
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Both capacity values are nullable and not checked against each other here; in the setter
        /// null equals only null, so switching between null and 0 raises a notification.
        /// </summary>
        private int? maxCapacity;
        public int? MaxCapacity
        {
            get
            {
                return maxCapacity;
            }
            set
            {
                if (maxCapacity == value) return;
                maxCapacity = value;
                OnPropertyChanged("MaxCapacity");
            }
        }

        private int? minCapacity;
        public int? MinCapacity
        {
            get
            {
                return minCapacity;
            }
            set
            {
                if (minCapacity == value) return;
                minCapacity = value;
                OnPropertyChanged("MinCapacity");
            }
        }

        /// <summary>
        /// CancelDate and IsCancel are stored independently; setting one leaves the other
        /// unchanged.
        /// </summary>
        private DateTime? cancelDate;
        public DateTime? CancelDate
        {
            get
            {
                return cancelDate;
            }
            set
            {
                if (cancelDate == value) return;
                cancelDate = value;
                OnPropertyChanged("CancelDate");
            }
        }

        /// <summary>
        /// No MaxLength is declared for this property, unlike AddressText and Guid, so the whole
        /// iCal text is held in one string without a declared limit.
        /// </summary>
        private string iCalFileContent;
        /// <summary>
        /// iCal String
        /// </summary>
        public string ICalFileContent
        {
            get
            {
                return iCalFileContent;
            }
            set
            {
                if (String.Equals(iCalFileContent, value, StringComparison.Ordinal)) return;
                iCalFileContent = value;
                OnPropertyChanged("ICalFileContent");
            }
        }

        private string notes;
        public string Notes
        {
            get
            {
                return notes;
            }
            set
            {
                if (String.Equals(notes, value, StringComparison.Ordinal)) return;
                notes = value;
                OnPropertyChanged("Notes");
            }
        }

        private int? roomId;
        /// <summary>
        /// Raum im Adresse, an der die Pflege-Rufe statt finden
        /// </summary>
        public int? RoomId
        {
            get
            {
                return roomId;
            }
            set
            {
                if (roomId == value) return;
                roomId = value;
                OnPropertyChanged("RoomId");
            }
        }

        private CompanyAddressRoom room;
        /// <summary>
        /// Raum im Adresse, an der die Pflege-Rufe statt finden
        /// </summary>
        public virtual CompanyAddressRoom Room
        {
            get
            {
                return room;
            }
            set
            {
                if (Equals(room, value)) return;
                room = value;
                OnPropertyChanged("Room");
            }
        }

        private int? roomAddressId;
        public int? RoomAddressId
        {
            get
            {
                return roomAddressId;
            }
            set
            {
                if (roomAddressId == value) return;
                roomAddressId = value;
                OnPropertyChanged("RoomAddressId");
            }
        }

        private CompanyAddress roomAddress;
        /// <summary>
        /// Unlike Room and Type this navigation is not virtual, so a proxy cannot lazy-load it; it
        /// is filled only when loaded eagerly or explicitly, or assigned in code.
        /// </summary>
        public CompanyAddress RoomAddress
        {
            get
            {
                return roomAddress;
            }
            set
            {
                if (Equals(roomAddress, value)) return;
                roomAddress = value;
                OnPropertyChanged("RoomAddress");
            }
        }

        /// <summary>
        /// IsEmployeesAddress and IsCompaniesAddress are independent flags; nothing in this class
        /// stops both from being true at once.
        /// </summary>
        private bool isEmployeesAddress;
        public bool IsEmployeesAddress
        {
            get { return isEmployeesAddress; }
            set
            {
                if (isEmployeesAddress == value) return;
                isEmployeesAddress = value;
                OnPropertyChanged("IsEmployeesAddress");
            }
        }

        private bool isCompaniesAddress;
        public bool IsCompaniesAddress
        {
            get { return isCompaniesAddress; }
            set
            {
                if (isCompaniesAddress == value) return;
                isCompaniesAddress = value;
                OnPropertyChanged("IsCompaniesAddress");
            }
        }

        private bool isCancel;
        public bool IsCancel
        {
            get { return isCancel; }
            set
            {
                if (isCancel == value) return;
                isCancel = value;
                OnPropertyChanged("IsCancel");
            }
        }

        private bool useCompanyApproach;
        public bool UseCompanyApproach
        {
            get { return useCompanyApproach; }
            set
            {
                if (useCompanyApproach == value) return;
                useCompanyApproach = value;
                OnPropertyChanged("UseCompanyApproach");
            }
        }

        private bool hasRecurrence;
        /// <summary>
        /// Required on a bool cannot fail because a bool is never null; false passes validation.
        /// </summary>
        [Required]
        public bool HasRecurrence
        {
            get { return hasRecurrence; }
            set
            {
                if (hasRecurrence == value) return;
                hasRecurrence = value;
                OnPropertyChanged("HasRecurrence");
            }
        }

        private bool notifyCompany;
        public bool NotifyCompany
        {
            get { return notifyCompany; }
            set
            {
                if (notifyCompany == value) return;
                notifyCompany = value;
                OnPropertyChanged("NotifyCompany");
            }
        }

        private bool notifyCustomer;
        public bool NotifyCustomer
        {
            get { return notifyCustomer; }
            set
            {
                if (notifyCustomer == value) return;
                notifyCustomer = value;
                OnPropertyChanged("NotifyCustomer");
            }
        }

        private string addressText;
        /// <summary>
        /// MaxLength(500) sets the column size in the model and makes Entity Framework validation
        /// reject longer text on save; the setter itself accepts any length.
        /// </summary>
        [MaxLength(500)]
        public string AddressText
        {
            get
            {
                return addressText;
            }
            set
            {
                if (String.Equals(addressText, value, StringComparison.Ordinal)) return;
                addressText = value;
                OnPropertyChanged("AddressText");
            }
        }

        private string guid;
        /// <summary>
        /// len Guid, mit dem ein Booking eindeutig gesucht werden kann. 
        /// ist hauptsächlich nötig zur Suche aus dem Internet über die Api
        /// </summary>
        [MaxLength(150)]
        public string Guid
        {
            get
            {
                return guid;
            }
            set
            {
                if (String.Equals(guid, value, StringComparison.Ordinal)) return;
                guid = value;
                OnPropertyChanged("Guid");
            }
        }

        private double latitude;
        public double Latitude
        {
            get
            {
                return latitude;
            }
            set
            {
                // Plain == on doubles means NaN never equals itself, so assigning NaN raises
                // PropertyChanged every time, while 0.0 and -0.0 count as equal.
                if (latitude == value) return;
                latitude = value;
                OnPropertyChanged("Latitude");
            }
        }

        private double longitude;
        public double Longitude
        {
            get
            {
                return longitude;
            }
            set
            {
                if (longitude == value) return;
                longitude = value;
                OnPropertyChanged("Longitude");
            }
        }

        private string roomText;
        /// <summary>
        /// Raumbeschreibung wie 
        /// Hauptgebäude / 2. OG / 
        /// Musterhausen / Büro Geschäftsführung
        /// </summary>
        public string RoomText
        {
            get
            {
                return roomText;
            }
            set
            {
                if (String.Equals(roomText, value, StringComparison.Ordinal)) return;
                roomText = value;
                OnPropertyChanged("RoomText");
            }
        }

        private int sequence;
        /// <summary>
        /// sequence als Int für Umgang mit iCal welches Object Version des Datensatzes ist, 
        /// wird bei Export als iCal file generiert.
        /// </summary>         
        public int Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                if (sequence == value) return;
                sequence = value;
                OnPropertyChanged("Sequence");
            }
        }

        private DateTime? endDateRecurrence;
        /// <summary>
        /// Endate für Serietermine
        /// </summary>
        public DateTime? EndDateRecurrence
        {
            get
            {
                return endDateRecurrence;
            }
            set
            {
                if (endDateRecurrence == value) return;
                endDateRecurrence = value;
                OnPropertyChanged("EndDateRecurrence");
            }
        }

        /// <summary>
        /// The field has no initializer, so Attendees is null until assigned or filled by Entity
        /// Framework; the setter raises PropertyChanged only when the whole collection is replaced,
        /// while adding or removing attendees raises CollectionChanged on the collection instead.
        /// </summary>
        private ObservableCollection<BookingAttendee> attendees;
        /// <summary>
        /// Teilnehmer family, care recipient, employee, client
        /// </summary>
        public virtual ObservableCollection<BookingAttendee> Attendees
        {
            get 
            {
                return attendees;
            }
            set 
            {
                if (Equals(attendees, value)) return;
                attendees = value;
                OnPropertyChanged("Attendees");
            }
        }

        private string modifyUser;
        /// <summary>
        /// Computed tells Entity Framework to leave ModifyUser and ModifyDate out of inserts and
        /// updates and to read them back from the database after saving, so values assigned in code
        /// are not written.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get
            {
                return modifyUser;
            }
            set
            {
                if (String.Equals(modifyUser, value, StringComparison.Ordinal)) return;
                modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        private DateTime? modifyDate;
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get
            {
                return modifyDate;
            }
            set
            {
                if (modifyDate == value) return;
                modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        #region Notification

        /// <summary>
        /// The field target puts NonSerialized on the delegate field behind the event, so binary
        /// serialization of a booking skips its subscribers.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public and virtual, so a derived type can change how notifications are raised and
        /// outside code can raise one for any property name.
        /// </summary>
        public virtual void OnPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

}
