/*
 * Carries a database name and a user name together with two user counts, a Mapped number, an
 * availability flag and a message, as a change-notifying object with an integer key. Every setter
 * compares the new value with its backing field and raises PropertyChanged only on a real change.
 * Integers and the bool use ==, and strings use ordinal comparison. Unlike most models here, it
 * does not derive from EntityBase and has no navigation properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace WellaVo.Data.Models
{
    public class AppUserMapping : INotifyPropertyChanged
    {

        private int _Id;

        [Key()]
        public int Id
        {
            get => _Id;
            set
            {
                // The early return keeps repeated assignments of the same key from notifying bound
                // listeners.
                if (_Id == value)
                {
                    return;
                }

                _Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }


        private string _DatabaseName;
        public string DatabaseName
        {
            get => _DatabaseName;
            set
            {
                if (string.Equals(_DatabaseName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _DatabaseName = value;
                OnPropertyChanged(nameof(DatabaseName));
            }
        }


        private string _UserName;
        public string UserName
        {
            get => _UserName;
            set
            {
                if (string.Equals(_UserName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }


        private int _Mapped;
        public int Mapped
        {
            get => _Mapped;
            set
            {
                if (_Mapped == value)
                {
                    return;
                }

                _Mapped = value;
                OnPropertyChanged(nameof(Mapped));
            }
        }


        /// <summary>
        /// Each count is stored on its own, and neither setter reads the other value.
        /// </summary>
        private int _MaxUsersCount;
        public int MaxUsersCount
        {
            get => _MaxUsersCount;
            set
            {
                if (_MaxUsersCount == value)
                {
                    return;
                }

                _MaxUsersCount = value;
                OnPropertyChanged(nameof(MaxUsersCount));
            }
        }


        private int _CurrentUsersCount;
        public int CurrentUsersCount
        {
            get => _CurrentUsersCount;
            set
            {
                if (_CurrentUsersCount == value)
                {
                    return;
                }

                _CurrentUsersCount = value;
                OnPropertyChanged(nameof(CurrentUsersCount));
            }
        }


        /// <summary>
        /// A new instance starts with IsDbAvailable false, and both counts and Mapped at 0, until
        /// something assigns them.
        /// </summary>
        private bool _IsDbAvailable;
        public bool IsDbAvailable
        {
            get => _IsDbAvailable;
            set
            {
                if (_IsDbAvailable == value)
                {
                    return;
                }

                _IsDbAvailable = value;
                OnPropertyChanged(nameof(IsDbAvailable));
            }
        }


        private string _Message;
        public string Message
        {
            get => _Message;
            set
            {
                // Ordinal comparison treats messages that differ only in case as different, so
                // such an update notifies listeners.
                if (string.Equals(_Message, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
        #region INotifyPropertyChanged Members
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can intercept notifications. With no subscribers the call does
        /// nothing, and the local copy guards against the handler list emptying between the check
        /// and the invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
