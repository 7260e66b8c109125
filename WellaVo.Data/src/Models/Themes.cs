/*
 * A data model for a saved theme: a user-facing name, the name of the base theme, a current flag
 * and a string of palette changes. Equality and hashing use only Id. Audit fields come from the
 * database. Each setter raises PropertyChanged only when the value actually changes, and event
 * subscriptions are updated without locks through a compare-and-swap retry loop.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    public class Themes : EntityBase, INotifyPropertyChanged
    {
        #region Properties

        private int _id;
        /// <summary>
        /// Key marks Id as the primary key; it is the only value used by Equals and GetHashCode
        /// below.
        /// </summary>
        [Key]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private string _userThemeName;
        /// <summary>
        /// Both name properties are required and limited to 100 characters; they are compared
        /// ordinally, so case changes raise the event.
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string UserThemeName
        {
            get { return _userThemeName; }
            set
            {
                if (string.Equals(_userThemeName, value, StringComparison.Ordinal))
                    return;

                _userThemeName = value;
                OnPropertyChanged("UserThemeName");
            }
        }

        private string _themeName;
        [Required]
        [MaxLength(100)]
        public string ThemeName
        {
            get { return _themeName; }
            set
            {
                if (string.Equals(_themeName, value, StringComparison.Ordinal))
                    return;

                _themeName = value;
                OnPropertyChanged("ThemeName");
            }
        }

        /// <summary>
        /// The setter only stores the flag and notifies; this class does not clear IsCurrent on
        /// other Themes instances.
        /// </summary>
        private bool _isCurrent;
        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                if (_isCurrent == value)
                {
                    return;
                }

                _isCurrent = value;
                OnPropertyChanged("IsCurrent");
            }
        }

        private string _colorPaletteChanges;
        /// <summary>
        /// Stored as one string with no length limit in this class; any character difference,
        /// including whitespace, counts as a change.
        /// </summary>
        public string ColorPaletteChanges
        {
            get { return _colorPaletteChanges; }
            set
            {
                if (string.Equals(_colorPaletteChanges, value, StringComparison.Ordinal))
                    return;

                _colorPaletteChanges = value;
                OnPropertyChanged("ColorPaletteChanges");
            }
        }

        private string _modifyUser;
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;

                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        private DateTime? _modifyDate;
        /// <summary>
        /// Nullable.Equals compares both presence and value, so null to a date or one date to
        /// another raises the event, while null to null does not.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value)) return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns false for null or non-Themes objects and true for the same reference or a
        /// matching Id, so a copy loaded separately with Id 4 equals the original with Id 4.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            var other = obj as Themes;
            if (other == null) return false;
            if (Id == other.Id) return true;
            return false;
        }

        /// <summary>
        /// Consistent with Equals, since both use Id alone; an instance should keep its Id while
        /// stored in a dictionary or set.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region Constructor

        public Themes() { }

        #endregion

        #region INotifyPropertyChanged Members

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Loops until CompareExchange swaps in the combined delegate against an unchanged
            // field, so racing subscribers all end up attached.
            add
            {
                PropertyChangedEventHandler handler = _propertyChanged;
                PropertyChangedEventHandler oldHandler;
                do
                {
                    oldHandler = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            remove
            {
                PropertyChangedEventHandler handler = _propertyChanged;
                PropertyChangedEventHandler oldHandler;
                do
                {
                    oldHandler = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }
        /// <summary>
        /// Subclasses can override this, and every setter above calls it with its property name
        /// after storing the new value.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = _propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
