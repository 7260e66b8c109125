/*
 * Stores a user-link record as a change-notifying entity. Each setter compares the new value with
 * its backing field and raises PropertyChanged with the property's name only when they differ:
 * strings compare ordinally, references use static Equals, and value types use ==. Validation
 * attributes require Username and a CompanyId of at least 1 and cap DocuWareUserName at 256
 * characters. The audit fields ModifyUser and ModifyDate are left to the database to fill.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataAnnotationsExtensions;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Ties a login Username to a Company and, optionally, an Employee. It also holds per-user
    /// flags for mobile use, the WellaVo app, user creation and a DocuWare account. Setters notify
    /// only on an actual change.
    /// </summary>
    public class DbUserLink : EntityBase, System.ComponentModel.INotifyPropertyChanged
    {
        private int _id;
        private string _userName;
        private int _companyId;
        private Company _company;
        private int? _employeeId;
        private Employee _employee;
        private bool _isMobileUser;
        private bool _isWellaVoAppUser;
        private bool _canCreateUsers;
        private bool _hasDocuWareAccount;
        private string _docuWareUserName;
        private string _modifyUser;
        private DateTime? _modifyDate;

        #region Properties

        [Key]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Required; the setter compares ordinally, so names that differ only in case count as
        /// different.
        /// </summary>
        [Required]
        public string Username
        {
            get { return _userName; }
            set
            {
                if (string.Equals(_userName, value, StringComparison.Ordinal)) return;
                _userName = value;
                OnPropertyChanged("Username");
            }
        }

        /// <summary>
        /// Min(1) makes the default 0 fail validation, so a positive company id must be assigned
        /// before the link validates.
        /// </summary>
        [Required, Min(1)]
        public int CompanyId
        {
            get { return _companyId; }
            set
            {
                if (_companyId == value) return;
                _companyId = value;
                OnPropertyChanged("CompanyId");
            }
        }

        /// <summary>
        /// The navigation counterpart of CompanyId. Assigning the same instance again raises no
        /// notification.
        /// </summary>
        public virtual Company Company
        {
            get { return _company; }
            set
            {
                if (Equals(_company, value)) return;
                _company = value;
                OnPropertyChanged("Company");
            }
        }

        /// <summary>
        /// Nullable, so a link can exist without any Employee.
        /// </summary>
        public int? EmployeeId
        {
            get { return _employeeId; }
            set
            {
                if (_employeeId == value) return;
                _employeeId = value;
                OnPropertyChanged("EmployeeId");
            }
        }

        public virtual Employee Employee
        {
            get { return _employee; }
            set
            {
                if (Equals(_employee, value)) return;
                _employee = value;
                OnPropertyChanged("Employee");
            }
        }

        /// <summary>
        /// A bool defaults to false, so all four flags start off on a new link until they are set.
        /// </summary>
        public bool IsMobileUser
        {
            get { return _isMobileUser; }
            set
            {
                if (_isMobileUser == value) return;
                _isMobileUser = value;
                OnPropertyChanged("IsMobileUser");
            }
        }

        public bool IsWellaVoAppUser
        {
            get { return _isWellaVoAppUser; }
            set
            {
                if (_isWellaVoAppUser == value) return;
                _isWellaVoAppUser = value;
                OnPropertyChanged("IsWellaVoAppUser");
            }
        }

        public bool CanCreateUsers
        {
            get { return _canCreateUsers; }
            set
            {
                if (_canCreateUsers == value) return;
                _canCreateUsers = value;
                OnPropertyChanged("CanCreateUsers");
            }
        }

        public bool HasDocuWareAccount
        {
            get { return _hasDocuWareAccount; }
            set
            {
                if (_hasDocuWareAccount == value) return;
                _hasDocuWareAccount = value;
                OnPropertyChanged("HasDocuWareAccount");
            }
        }

        /// <summary>
        /// Capped at 256 characters at validation. No code in this class ties it to
        /// HasDocuWareAccount.
        /// </summary>
        [MaxLength(256)]
        public string DocuWareUserName
        {
            get { return _docuWareUserName; }
            set
            {
                if (string.Equals(_docuWareUserName, value, StringComparison.Ordinal)) return;
                _docuWareUserName = value;
                OnPropertyChanged("DocuWareUserName");
            }
        }

        /// <summary>
        /// Computed: the database supplies this value, and Entity Framework leaves it out of
        /// inserts and updates.
        /// </summary>
        [MaxLength(128), DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get => _modifyUser;
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _modifyDate;
            set
            {
                if (_modifyDate == value)
                    return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        #endregion

        #region PropertyChange

        /// <summary>
        /// The backing field is excluded from binary serialization, so subscribers are not carried
        /// along with the object.
        /// </summary>
        [field: NonSerializedAttribute()] public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event with the property's name, and does nothing when no handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
