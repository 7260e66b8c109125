/*
 * Defines one dated address of an employee as an Entity Framework entity with change notification.
 * EmployeeId is the foreign key by convention, and Employee is the navigation to the owning
 * record. FromDate and ThruDate bound the period the address applies to. Every setter follows the
 * same pattern: compare with the backing field, return if unchanged, otherwise store the value and
 * raise PropertyChanged. The annotations set validation rules and column sizes. The database
 * generates Id and fills ModifyUser and ModifyDate.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using DataAnnotationsExtensions;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Holds a named postal address with city, zip code, country, email and mobile number.
    /// </summary>
    public class EmployeeAddress : EntityBase, INotifyPropertyChanged
    {
        #region Fields
        private int _id;
        private int _employeeId;
        private Employee _employee;
        private DateTime? _fromDate;
        private DateTime? _thruDate;
        private string _name;
        private string _address;
        private string _city;
        private string _zipcode;
        private string _email;
        private string _mobile;
        private int _countryId;
        private string _modifyUser;
        private DateTime? _modifyDate;
        #endregion

        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get => _id;
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Required never fails on an int, and unlike CountryId there is no Min here, so an
        /// EmployeeId of 0 passes annotation validation.
        /// </summary>
        [Required]
        public int EmployeeId
        {
            get => _employeeId;
            set
            {
                if (_employeeId == value)
                {
                    return;
                }

                _employeeId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// EF marks this as a navigation because it is virtual, so it can be lazy-loaded when
        /// proxies are enabled. This setter does not touch EmployeeId; EF reconciles the key and
        /// the navigation when it detects changes.
        /// </summary>
        public virtual Employee Employee
        {
            get => _employee;
            set
            {
                // The static object.Equals returns true for two nulls and otherwise defers to the
                // Employee instance's Equals.
                if (Equals(_employee, value))
                {
                    return;
                }

                _employee = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both bounds are nullable and set on their own, so an open-ended period is a null
        /// ThruDate.
        /// </summary>
        public DateTime? FromDate
        {
            get => _fromDate;
            set
            {
                if (Nullable.Equals(_fromDate, value))
                {
                    return;
                }

                _fromDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime? ThruDate
        {
            get => _thruDate;
            set
            {
                if (Nullable.Equals(_thruDate, value))
                {
                    return;
                }

                _thruDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This has no custom ErrorMessage, so a missing name gets the framework's default Required
        /// message.
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string Name
        {
            get => _name;
            set
            {
                // The comparison is ordinal and case-sensitive, so a change only in letter case
                // still raises a notification.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(100)]
        [Required(ErrorMessage = "Address")]
        public string Address
        {
            get => _address;
            set
            {
                if (string.Equals(_address, value, StringComparison.Ordinal))
                {
                    return;
                }

                _address = value;
                OnPropertyChanged();
            }
        }

        [Required(ErrorMessage = "Town")]
        [MaxLength(50)]
        public string City
        {
            get => _city;
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal))
                {
                    return;
                }

                _city = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(20)]
        public string Zipcode
        {
            get => _zipcode;
            set
            {
                if (string.Equals(_zipcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                _zipcode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Only the length is constrained here: up to 100 characters, with no format check.
        /// </summary>
        [MaxLength(100)]
        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }

                _email = value;
                OnPropertyChanged();
            }
        }

        [MaxLength(100)]
        public string Mobile
        {
            get => _mobile;
            set
            {
                if (string.Equals(_mobile, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mobile = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Min(1) rejects the default 0, so a country must be picked before validation passes.
        /// </summary>
        [Required]
        [Min(1, ErrorMessage = "Country")]
        public int CountryId
        {
            get => _countryId;
            set
            {
                if (_countryId == value)
                {
                    return;
                }

                _countryId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// As a Computed column, it is excluded from inserts and updates and refreshed from the
        /// database after saving.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get => _modifyUser;
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                {
                    return;
                }

                _modifyUser = value;
                OnPropertyChanged();
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _modifyDate;
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                {
                    return;
                }

                _modifyDate = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// The backing delegate field is marked NonSerialized, so subscribers are left out of
        /// serialized state.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public methods
        /// <summary>
        /// Callers inside a property setter can omit the argument because CallerMemberName supplies
        /// the property name. The local copy guards against the last subscriber detaching mid-call.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
