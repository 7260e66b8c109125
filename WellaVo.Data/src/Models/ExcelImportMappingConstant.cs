/*
 * A data model for one constant used when mapping spreadsheet columns during import. It has a
 * database key, a name, a display name, a type id and a required flag, plus audit fields that the
 * database fills in. Two more properties exist only in memory. Every setter compares the new value
 * with the stored field and returns early when they match, so PropertyChanged fires only on a real
 * change. Subscriptions are stored in one delegate field that is updated with a compare-and-swap
 * loop instead of a lock.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataAnnotationsExtensions;

namespace WellaVo.Data.Models
{
    public class ExcelImportMappingConstant : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Identity means the database assigns Id on insert, so a new instance keeps 0 until it is
        /// saved and the key is read back.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id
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
        private int _id;

        /// <summary>
        /// The comparison is ordinal, so "Code" and "code" count as different and raise the event,
        /// while null replaced by null raises nothing.
        /// </summary>
        [Required]
        public string ConstantName
        {
            get { return _constantName; }
            set
            {
                if (string.Equals(_constantName, value, StringComparison.Ordinal))
                    return;

                _constantName = value;
                OnPropertyChanged("ConstantName");
            }
        }
        private string _constantName;

        [Required]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (string.Equals(_displayName, value, StringComparison.Ordinal))
                    return;

                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
        private string _displayName;

        /// <summary>
        /// Min(1) makes validation reject 0 and negative values, so the default 0 of a new instance
        /// fails until a type is assigned.
        /// </summary>
        [Required]
        [Min(1)]
        public int TypeId
        {
            get { return _typeId; }
            set
            {
                if (_typeId == value)
                    return;

                _typeId = value;
                OnPropertyChanged("TypeId");
            }
        }
        private int _typeId;

        public bool IsRequired
        {
            get { return _isRequired; }
            set
            {
                if (_isRequired == value)
                    return;

                _isRequired = value;
                OnPropertyChanged("IsRequired");
            }
        }
        private bool _isRequired;

        /// <summary>
        /// Computed means Entity Framework leaves this column out of inserts and updates and reads
        /// the database value back after saving, so values set here are not written.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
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
        private string _modifyUser;

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                    return ;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        private DateTime? _modifyDate;

        /// <summary>
        /// NotMapped keeps this out of the table, so it holds only what code sets during the
        /// current session.
        /// </summary>
        [NotMapped]
        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                if (string.Equals(_displayText, value, StringComparison.Ordinal))
                    return;

                _displayText = value;
                OnPropertyChanged("DisplayText");
            }
        }
        private string _displayText;

        /// <summary>
        /// Also unmapped; Nullable.Equals treats two nulls as equal, so clearing an already null
        /// value raises no event.
        /// </summary>
        [NotMapped]
        public int? MaxLenght
        {
            get { return _maxLenght; }
            set
            {
                if (Nullable.Equals(_maxLenght, value))
                    return ;
                _maxLenght = value;
                OnPropertyChanged("MaxLenght");
            }
        }
        private int? _maxLenght;

        #endregion

        #region Constructor

        public ExcelImportMappingConstant()
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// NonSerialized keeps subscribers out of formatter-based serialization of the instance.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Reads the current delegate, builds a combined one, and stores it only if the field
            // still holds what was read; if another thread changed it first, the loop retries with
            // the value CompareExchange returned, so no subscription is lost.
            add
            {
                var handler = _propertyChanged;
                PropertyChangedEventHandler oldHandler;

                do
                {
                    oldHandler = handler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {
                var handler = _propertyChanged;
                PropertyChangedEventHandler oldHandler;
                
                do
                {
                    oldHandler = handler;
                    var newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newHandler, oldHandler);
                }
                while (handler != oldHandler);
            }
        }

        /// <summary>
        /// Copying the field to a local first means a handler removed on another thread after the
        /// null check cannot make the call fail on null.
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
