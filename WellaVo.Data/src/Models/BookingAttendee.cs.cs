/*
 * Links one Booking to one participant as an Entity Framework entity that raises change
 * notifications. It holds the booking key with its navigation, optional employee and company
 * references, a company contact key and two role flags. Every setter compares, stores, then raises
 * PropertyChanged, as in Booking, so bound views follow edits. The audit fields are left to the
 * database.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Xml.Serialization;

namespace WellaVo.Data.Models
{
    public class BookingAttendee : EntityBase, INotifyPropertyChanged
    {
        private int id;
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged("Id");
            }
        }

        private int bookingId;
        /// <summary>
        /// Non-nullable and named after the Booking navigation plus Booking's Id key, so Entity
        /// Framework pairs them as a required relationship; by EF6 default conventions a required
        /// relationship cascades deletes, removing attendee rows with their booking.
        /// </summary>
        public int BookingId
        {
            get
            {
                return bookingId;
            }
            set
            {
                if (bookingId == value) return;
                bookingId = value;
                OnPropertyChanged("BookingId");
            }
        }

        private Booking booking;
        /// <summary>
        /// Virtual for lazy loading; this is the single-valued end of the relationship whose
        /// collection end is Booking.Attendees.
        /// </summary>
        public virtual Booking Booking
        {
            get
            {
                return booking;
            }
            set
            {
                if (Equals(booking, value)) return;
                booking = value;
                OnPropertyChanged("Booking");
            }
        }

        private int? employeeId;
        /// <summary>
        /// Nullable, so an attendee may have no employee; CompanyId works the same way, and nothing
        /// here requires exactly one of the two to be set.
        /// </summary>
        public int? EmployeeId
        {
            get
            {
                return employeeId;
            }
            set
            {
                if (employeeId == value) return;
                employeeId = value;
                OnPropertyChanged("EmployeeId");
            }
        }

        private Employee employee;
        public virtual Employee Employee
        {
            get
            {
                return employee;
            }
            set
            {
                if (Equals(employee, value)) return;
                employee = value;
                OnPropertyChanged("Employee");
            }
        }

        private int? companyId;
        public int? CompanyId
        {
            get
            {
                return companyId;
            }
            set
            {
                if (companyId == value) return;
                companyId = value;
                OnPropertyChanged("CompanyId");
            }
        }

        private Company company;
        public virtual Company Company
        {
            get
            {
                return company;
            }
            set
            {
                if (Equals(company, value)) return;
                company = value;
                OnPropertyChanged("Company");
            }
        }

        /// <summary>
        /// IsCareRecipient and IsClient are independent flags, so both or neither may be true.
        /// </summary>
        private bool isCareRecipient;
        public bool IsCareRecipient
        {
            get { return isCareRecipient; }
            set
            {
                if (isCareRecipient == value) return;
                isCareRecipient = value;
                OnPropertyChanged("IsCareRecipient");
            }
        }

        private bool isClient;
        public bool IsClient
        {
            get { return isClient; }
            set
            {
                if (isClient == value) return;
                isClient = value;
                OnPropertyChanged("IsClient");
            }
        }

        private int? companyContactId;
        /// <summary>
        /// A plain nullable key; this class declares no navigation property paired with it.
        /// </summary>
        public int? CompanyContactId
        {
            get
            {
                return companyContactId;
            }
            set
            {
                if (companyContactId == value) return;
                companyContactId = value;
                OnPropertyChanged("CompanyContactId");
            }
        }

        private string modifyUser;
        /// <summary>
        /// Computed, as in Booking: Entity Framework leaves these out of writes and refreshes them
        /// from the database after saving.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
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
        /// NonSerialized applies to the event's backing field, so subscribers are not serialized
        /// with the entity.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(String propertyName)
        {
            // The local copy keeps the last handler unsubscribing between the null check and the
            // call from causing a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #endregion
    }


}
