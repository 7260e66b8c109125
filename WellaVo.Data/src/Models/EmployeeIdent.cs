/*
 * Holds one employee's identity card and driving licence details as an entity that reports its own
 * changes. Each property setter compares the incoming value with its backing field. It stores the
 * value only when it differs, then raises PropertyChanged with the property's name, so bound views
 * refresh only on real changes. All subscribers live in one private delegate field. The event's
 * add and remove accessors swap that field without locks, and OnPropertyChanged reads it to
 * notify. Attributes tell Entity Framework and validators about the key, required values, column
 * lengths and the database-computed audit columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using System.Windows;
using DataAnnotationsExtensions;

namespace WellaVo.Data.Models
{
    public class EmployeeIdent : EntityBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Identity means the database assigns this value on insert, so a new entity holds the
        /// default 0 until the database supplies its key.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public Int32 Id
        {
            get { return _id; }
            set
            {
                // Equal values return early. Assigning 5 when Id is already 5 raises no event;
                // only a differing value is stored and announced.
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Required on a non-nullable Int32 is always met, so an unset EmployeeId of 0 still passes
        /// this check.
        /// </summary>
        [Required]
        public Int32 EmployeeId
        {
            get { return _employeeId; }
            set
            {
                if (_employeeId == value)
                    return;
                _employeeId = value;
                OnPropertyChanged("EmployeeId");
            }
        }
        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a date as
                // different. Clearing an already-null date raises nothing, while clearing a set
                // date raises the event.
                if (Nullable.Equals(_fromDate, value))
                    return;
                _fromDate = value;
                OnPropertyChanged("FromDate");
            }
        }
        public DateTime? ThruDate
        {
            get { return _thruDate; }
            set
            {
                if (Nullable.Equals(_thruDate, value))
                    return;
                _thruDate = value;
                OnPropertyChanged("ThruDate");
            }
        }
        /// <summary>
        /// Being virtual lets Entity Framework proxies override this navigation property.
        /// </summary>
        public virtual Employee Employee
        {
            get { return _employee; }
            set
            {
                // object.Equals returns true for two nulls or the same instance and otherwise
                // defers to Employee's Equals, so that type decides what counts as the same
                // employee.
                if (Equals(_employee, value))
                    return;
                _employee = value;
                OnPropertyChanged("Employee");
            }
        }
        /// <summary>
        /// MaxLength(20) sets both the validation limit and the mapped column length; a
        /// 21-character value fails validation.
        /// </summary>
        [MaxLength(20)]
        public String IdCardNo
        {
            get { return _idCardNo; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "ab12" to "AB12" counts as a
                // change and raises the event, while null to null does not.
                if (String.Equals(_idCardNo, value, StringComparison.Ordinal))
                    return;
                _idCardNo = value;
                OnPropertyChanged("IdCardNo");
            }
        }
        [MaxLength(50)]
        public String IdCardIssuer
        {
            get { return _idCardIssuer; }
            set
            {
                if (String.Equals(_idCardIssuer, value, StringComparison.Ordinal))
                    return;
                _idCardIssuer = value;
                OnPropertyChanged("IdCardIssuer");
            }
        }
        public DateTime? IdCardIssueDate
        {
            get { return _idCardIssueDate; }
            set
            {
                if (Nullable.Equals(_idCardIssueDate, value))
                    return;
                _idCardIssueDate = value;
                OnPropertyChanged("IdCardIssueDate");
            }
        }
        [MaxLength(20)]
        public String DrivingLicenses
        {
            get { return _drivingLicenses; }
            set
            {
                if (String.Equals(_drivingLicenses, value, StringComparison.Ordinal))
                    return;
                _drivingLicenses = value;
                OnPropertyChanged("DrivingLicenses");
            }
        }
        [MaxLength(20)]
        public String DrivingLicenseNo
        {
            get { return _drivingLicenseNo; }
            set
            {
                if (String.Equals(_drivingLicenseNo, value, StringComparison.Ordinal))
                    return;
                _drivingLicenseNo = value;
                OnPropertyChanged("DrivingLicenseNo");
            }
        }
        [MaxLength(50)]
        public String DrivingLicenseIssuer
        {
            get { return _drivingLicenseIssuer; }
            set
            {
                if (String.Equals(_drivingLicenseIssuer, value, StringComparison.Ordinal))
                    return;
                _drivingLicenseIssuer = value;
                OnPropertyChanged("DrivingLicenseIssuer");
            }
        }
        [MaxLength(20)]
        public String DrivingCardNo
        {
            get { return _drivingCardNo; }
            set
            {
                if (String.Equals(_drivingCardNo, value, StringComparison.Ordinal))
                    return;
                _drivingCardNo = value;
                OnPropertyChanged("DrivingCardNo");
            }
        }
        public DateTime? DrivingCardValidTo
        {
            get { return _drivingCardValidTo; }
            set
            {
                if (Nullable.Equals(_drivingCardValidTo, value))
                    return;
                _drivingCardValidTo = value;
                OnPropertyChanged("DrivingCardValidTo");
            }
        }
        /// <summary>
        /// Computed tells Entity Framework to leave this column out of inserts and updates and to
        /// read it back after saving. A value set here is therefore not written to the database.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public String ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (String.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                    return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #region Fields

        /// <summary>
        /// NonSerialized keeps the subscriber list out of serializers that honor the attribute, so
        /// listeners are not carried along with the entity's data.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private int _id;
        private int _employeeId;
        private DateTime? _fromDate;
        private DateTime? _thruDate;
        private Employee _employee;
        private String _idCardNo;
        private String _idCardIssuer;
        private DateTime? _idCardIssueDate;
        private String _drivingLicenses;
        private String _drivingLicenseNo;
        private String _drivingLicenseIssuer;
        private String _drivingCardNo;
        private DateTime? _drivingCardValidTo;
        private String _modifyUser;
        private DateTime? _modifyDate;



        #endregion
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Custom accessors replace the default event field, making _propertyChanged the single
        /// store that OnPropertyChanged reads.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The add is lock-free. It reads the current delegate, builds a new combined delegate,
            // and swaps it in only if the field still holds what was read. If another thread
            // changed the field meanwhile, CompareExchange returns that newer value and the loop
            // retries with it.
            add { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
            // Uses the same retry loop as add, with Delegate.Remove. Removing a handler that was
            // never added leaves the list unchanged.
            remove { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
        }

        /// <summary>
        /// Every setter calls this after storing its new value and passes the property name as a
        /// string literal, so renaming a property needs the matching string changed too. It raises
        /// nothing when no handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (!(_propertyChanged == null))
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
