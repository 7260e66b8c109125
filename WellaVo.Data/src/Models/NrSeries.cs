/*
 * Holds a named series with a pattern of up to 25 characters and two flags, AllowManual and
 * DateOrder, mapped by Entity Framework. Each setter stores a new value only when it differs and
 * raises PropertyChanged, with the property name written as a string literal. Id is assigned by
 * the database on insert, and the audit fields are computed there as well.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// A NrSeries.
    /// </summary>
    public class NrSeries : EntityBase, INotifyPropertyChanged
    {
        private int _Id;

        /// <summary>
        /// Identity means the database assigns Id on insert; until the first save it holds whatever
        /// the caller set, 0 by default.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id
        {
            get => _Id;
            set
            {
                if (_Id == value)
                    return;
                _Id = value;
                // These names are string literals rather than nameof, so renaming a property
                // without editing its literal makes listeners receive a name that no longer
                // matches any property.
                OnPropertyChanged("Id");
            }
        }

        private string _Name;

        [Required]
        [MaxLength(128)]
        public string Name
        {
            get => _Name;
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                    return;
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool _AllowManual;

        public bool AllowManual
        {
            get => _AllowManual;
            set
            {
                if (_AllowManual == value)
                    return;
                _AllowManual = value;
                OnPropertyChanged("AllowManual");
            }
        }

        private bool _DateOrder;

        public bool DateOrder
        {
            get => _DateOrder;
            set
            {
                if (_DateOrder == value)
                    return;
                _DateOrder = value;
                OnPropertyChanged("DateOrder");
            }
        }

        private string _Pattern;

        [Required]
        [MaxLength(25)]
        public string Pattern
        {
            get => _Pattern;
            set
            {
                // Ordinal comparison, so a change only in letter case still counts and raises the
                // event.
                if (string.Equals(_Pattern, value, StringComparison.Ordinal))
                    return;
                _Pattern = value;
                OnPropertyChanged("Pattern");
            }
        }

        private string _ModifyUser;

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get => _ModifyUser;
            set
            {
                if (string.Equals(_ModifyUser, value, StringComparison.Ordinal))
                    return;
                _ModifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        private DateTime? _ModifyDate;

        /// <summary>
        /// Computed: the database supplies this value on insert and update, and Entity Framework
        /// reads it back after a save.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (Nullable.Equals(_ModifyDate, value))
                    return;
                _ModifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate first so an unsubscribe between the check and the call cannot
            // leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members
    }
}
