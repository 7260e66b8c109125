/*
 * Holds one user record as an object that data bindings can watch. Each property keeps a private
 * backing field. Its setter stores a new value and raises PropertyChanged only when that value
 * differs from the stored one, so assigning the same value twice notifies listeners once. The
 * foreign-key ids and the navigation objects (CompanyId and Company, EmployeeId and Employee) are
 * separate properties whose setters never update each other. Equality and hashing rest solely on
 * Id.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace WellaVo.Data.Models
{
    public class AppUser : EntityBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Id is the key and the only input to Equals and GetHashCode. It must not change while the
        /// instance sits in a hash-based collection, or later lookups will search the wrong bucket.
        /// </summary>
        private int _Id;
        [Key()]
        public int Id
        {
            get => _Id;
            set
            {
                if (_Id == value)
                {
                    return;
                }
                _Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }


        private string _Name;
        /// <summary>
        /// MinLength(1) and Required are validation metadata only. The setter below still accepts
        /// null or an empty string, and they are rejected only when something runs DataAnnotations
        /// validation over the object.
        /// </summary>
        [MinLength(1)]
        [Required()]
        public string Name
        {
            get => _Name;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "ann" to "Ann" raises the
                // event, while assigning null over null does not.
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }


        private string _Type;
        public string Type
        {
            get => _Type;
            set
            {
                if (string.Equals(_Type, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Type = value;
                OnPropertyChanged(nameof(Type));
            }
        }


        private string _Type_desc;
        public string Type_desc
        {
            get => _Type_desc;
            set
            {
                if (string.Equals(_Type_desc, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Type_desc = value;
                OnPropertyChanged(nameof(Type_desc));
            }
        }


        private DateTime _Create_date;
        public DateTime Create_date
        {
            get => _Create_date;
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different DateTimeKind raises no event.
                if (System.Collections.Generic.EqualityComparer<DateTime>.Default.Equals(_Create_date, value))
                {
                    return;
                }
                _Create_date = value;
                OnPropertyChanged(nameof(Create_date));
            }
        }


        private DateTime _Modify_date;
        public DateTime Modify_date
        {
            get => _Modify_date;
            set
            {
                if (System.Collections.Generic.EqualityComparer<DateTime>.Default.Equals(_Modify_date, value))
                {
                    return;
                }
                _Modify_date = value;
                OnPropertyChanged(nameof(Modify_date));
            }
        }


        private int? _CompanyId;
        public int? CompanyId
        {
            get => _CompanyId;
            set
            {
                if (Nullable.Equals(_CompanyId, value))
                {
                    return;
                }
                _CompanyId = value;
                OnPropertyChanged(nameof(CompanyId));
            }
        }


        private Company _Company;
        /// <summary>
        /// Virtual, so a derived type can override this navigation property. object.Equals treats
        /// two nulls or the same reference as equal and otherwise defers to Company's own Equals,
        /// so whether a different instance notifies depends on that type.
        /// </summary>
        public virtual Company Company
        {
            get => _Company;
            set
            {
                if (object.Equals(_Company, value))
                {
                    return;
                }
                _Company = value;
                OnPropertyChanged(nameof(Company));
            }
        }


        private int? _EmployeeId;
        public int? EmployeeId
        {
            get => _EmployeeId;
            set
            {
                if (Nullable.Equals(_EmployeeId, value))
                {
                    return;
                }
                _EmployeeId = value;
                OnPropertyChanged(nameof(EmployeeId));
            }
        }


        private Employee _Employee;
        public virtual Employee Employee
        {
            get => _Employee;
            set
            {
                if (object.Equals(_Employee, value))
                {
                    return;
                }
                _Employee = value;
                OnPropertyChanged(nameof(Employee));
            }
        }


        private string _Username;
        public string Username
        {
            get => _Username;
            set
            {
                if (string.Equals(_Username, value, StringComparison.Ordinal))
                {
                    return;
                }
                _Username = value;
                OnPropertyChanged(nameof(Username));
            }
        }


        /// <summary>
        /// Two AppUser instances are equal whenever their Id values match, whatever their other
        /// fields hold. For example, two new users both still at Id 0 compare equal. A null or
        /// non-AppUser argument returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            var compareTo = obj as AppUser;
            if (ReferenceEquals(null, compareTo)) return false;
            if (Id == compareTo.Id) return true;
            return false; ;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public AppUser()
        {
        }
        #region INotifyPropertyChanged Members
        /// <summary>
        /// The field: target puts NonSerialized on the event's generated backing field, so
        /// subscribed handlers are left out of binary serialization.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler unsubscribing on another
            // thread between the null check and the call cannot cause a null invocation.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
