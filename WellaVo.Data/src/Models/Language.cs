/*
 * Holds one language row with a short code and a name, mapped by Entity Framework and serialized
 * to JSON. Each setter stores a new value only when it differs from the current one and then
 * raises PropertyChanged through OnPropertyChanged, so bound views update only on real changes.
 * The audit fields ModifyUser and ModifyDate are filled by the database and left out of JSON.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// A Language.
    /// </summary>
    public class Language : EntityBase, INotifyPropertyChanged
    {
        private int _Id;

        [Key]
        public int Id
        {
            get => _Id;
            set
            {
                // Equal values return early, so assigning the current value fires no
                // PropertyChanged.
                if (_Id == value)
                    return;
                _Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private string _Code;

        [Required]
        [MaxLength(5)]
        public string Code
        {
            get => _Code;
            set
            {
                // Ordinal comparison counts any case or character difference as a change, so "en"
                // to "EN" raises the event, while two nulls count as equal.
                if (string.Equals(_Code, value, StringComparison.Ordinal))
                    return;
                _Code = value;
                OnPropertyChanged(nameof(Code));
            }
        }

        private string _Name;

        [Required]
        [MaxLength(100)]
        public string Name
        {
            get => _Name;
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                    return;
                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private string _ModifyUser;

        /// <summary>
        /// Computed tells Entity Framework that the database produces this value on insert and
        /// update, and it is read back after a save.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        [JsonIgnore]
        public string ModifyUser
        {
            get => _ModifyUser;
            set
            {
                if (string.Equals(_ModifyUser, value, StringComparison.Ordinal))
                    return;
                _ModifyUser = value;
                OnPropertyChanged(nameof(ModifyUser));
            }
        }

        private DateTime? _ModifyDate;

        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (Nullable.Equals(_ModifyDate, value))
                    return;
                _ModifyDate = value;
                OnPropertyChanged(nameof(ModifyDate));
            }
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members
    }
}
