/*
 * Ties an employee to a position over a date range, together with a personal number, as an entity
 * that announces its changes. Each property setter compares against its field, stores a differing
 * value and calls OnPropertyChanged with the property name. That method raises the event held in
 * the _propertyChanged delegate, which the event accessors swap without locks. Validation requires
 * a PositionId of at least 1 and a PersonalNo that is present and at most 10 characters long.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using DataAnnotationsExtensions;
using System.Security;
namespace WellaVo.Data.Models
{
    public class EmployeePosition : EntityBase , INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Holds all PropertyChanged subscribers. The event accessors swap it atomically, and
        /// NonSerialized keeps it out of serializers that honor the attribute.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private int _id;
        private Int32 _employeeId;
        private Int32 _positionId;
        private Employee _employee;
        private String _personalNo;
        private DateTime? _fromDate;
        private DateTime? _thruDate;
        private String _modifyUser;
        private DateTime? _modifyDate;



        #endregion

        /// <summary>
        /// The database generates this key on insert, so a new entity holds 0 until it is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Int32 Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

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
        /// <summary>
        /// Required can never fail for an Int32, so Min(1) is what rejects the default 0 or any
        /// negative id, reporting the message "Position".
        /// </summary>
        [Required]
        [Min(1 ,ErrorMessage= "Position")]
        public Int32 PositionId
        {
            get { return _positionId; }
            set
            {
                if (_positionId == value)
                    return;
                _positionId = value;
                OnPropertyChanged("PositionId");
            }
        }
        
        public virtual Employee Employee
        {
            get { return _employee; }
            set
            {
                if (Equals(_employee, value))
                    return;
                _employee = value;
                OnPropertyChanged("Employee");
            }
        }
        /// <summary>
        /// Required fails on null, empty or whitespace-only strings, so "" reports "PersonalNo".
        /// MaxLength(10) then makes an 11-character value invalid.
        /// </summary>
        [Required(ErrorMessage = "PersonalNo")]
        [MaxLength(10)]
        public String PersonalNo
        {
            get { return _personalNo; }
            set
            {
                // The comparison is ordinal and case-sensitive, so changing only the letter case
                // counts as a change and raises the event.
                if (String.Equals(_personalNo, value, StringComparison.Ordinal))
                    return;
                _personalNo = value;
                OnPropertyChanged("PersonalNo");
            }
        }

        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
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
        /// The database fills computed columns. Entity Framework does not write them and reloads
        /// them after a save.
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
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // If another thread changed the delegate after it was read, CompareExchange fails and
            // the loop combines onto the newer delegate instead of overwriting it.
            add { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
            remove { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
        }

        /// <summary>
        /// Every setter calls this only after the field holds the new value. With no subscribers it
        /// returns without creating event args.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (!(_propertyChanged == null))
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
