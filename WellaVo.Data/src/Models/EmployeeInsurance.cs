/*
 * Records an employee's insurance period, with registration and cancellation dates, as an entity
 * that reports its own changes. Setters store a value only when it differs from the backing field,
 * then raise PropertyChanged with the property name. The event's delegate field is updated with a
 * compare-and-swap loop and read by OnPropertyChanged. The database assigns Id on insert and
 * computes ModifyUser and ModifyDate, so those values are not written from here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;

namespace WellaVo.Data.Models
{
    public class EmployeeInsurance : EntityBase, INotifyPropertyChanged
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public Int32 Id
        {
            get { return _id; }
            set
            {
                // Returning early on an equal value means listeners see no change when the same
                // key is assigned again.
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
        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                // Under Nullable.Equals, setting FromDate from null to null is no change, while
                // setting it from null to a date is one.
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
        public DateTime? RegistrationDate
        {
            get { return _registrationDate; }
            set
            {
                if (Nullable.Equals(_registrationDate, value))
                    return;
                _registrationDate = value;
                OnPropertyChanged("RegistrationDate");
            }
        }
        public DateTime? CancellationDate
        {
            get { return _cancellationDate; }
            set
            {
                if (Nullable.Equals(_cancellationDate, value))
                    return;
                _cancellationDate = value;
                OnPropertyChanged("CancellationDate");
            }
        }
        public virtual Employee Employee
        {
            get { return _employee; }
            set
            {
                // object.Equals first checks for the same reference, so reassigning the same
                // Employee instance raises nothing.
                if (Equals(_employee, value))
                    return;
                _employee = value;
                OnPropertyChanged("Employee");
            }
        }
        /// <summary>
        /// Entity Framework omits this computed column when saving and reloads the database's value
        /// afterward.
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
        /// Serializers that honor NonSerialized skip this field, so subscribers are not saved with
        /// the entity.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private int _id;
        private int _employeeId;
        private DateTime? _fromDate;
        private DateTime? _thruDate;
        private DateTime? _registrationDate;
        private DateTime? _cancellationDate;
        private Employee _employee;
        private String _modifyUser;
        private DateTime? _modifyDate;



        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Retries until CompareExchange confirms no other thread replaced the delegate between
            // the read and the swap, so concurrent subscriptions are not lost.
            add { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
            // Mirrors add with Delegate.Remove, under the same retry rule.
            remove { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
        }

        /// <summary>
        /// Each setter calls this after its field is updated, so a handler that reads the property
        /// sees the new value.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (!(_propertyChanged == null))
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
