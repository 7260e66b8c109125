/*
 * A data model for a tag type with a number and a name of up to 250 characters. Two instances are
 * equal when they share the same Id, and the hash code follows that rule. Audit fields are filled
 * in by the database and left out of JSON. Setters raise PropertyChanged only when the value
 * changes, and subscriptions use a compare-and-swap loop.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class TagType : EntityBase, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Each backing field is declared just above its property here; behaviour matches the other
        /// models.
        /// </summary>
        private int _id;
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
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

        private int _no;
        /// <summary>
        /// Required has no effect on an int, which always has a value, so validation does not
        /// reject the default 0.
        /// </summary>
        [Required]
        public int No
        {
            get { return _no; }
            set
            {
                if (_no == value)
                {
                    return;
                }

                _no = value;
                OnPropertyChanged("No");
            }
        }

        private string _name;
        /// <summary>
        /// MaxLength(250) limits the stored column and validation to 250 characters; the comparison
        /// below is ordinal and case-sensitive.
        /// </summary>
        [Required]
        [MaxLength(250)]
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private string _modifyUser;
        /// <summary>
        /// Left out of JSON and written only by the database; values set in code are replaced after
        /// a save.
        /// </summary>
        [JsonIgnore]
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

        private DateTime? _modifyDate;
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [JsonIgnore]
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
        /// Equality depends only on Id: two separate TagType objects with Id 3 are equal whatever
        /// their names. Two unsaved instances both still at 0 are also equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            var other = obj as TagType;
            if (other == null) return false;
            if (Id == other.Id) return true;
            return false;
        }

        /// <summary>
        /// Uses the same Id as Equals, so equal instances hash alike. Id must not change while the
        /// instance is in a hash-based collection, because its bucket came from the old Id.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region Constructor

        public TagType() { }

        #endregion

        #region INotifyPropertyChanged Members

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Combines the new handler and publishes it only if the field is unchanged since it
            // was read, retrying otherwise.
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
        /// Takes a local copy so an unsubscribe on another thread cannot null the delegate between
        /// the check and the call.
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
