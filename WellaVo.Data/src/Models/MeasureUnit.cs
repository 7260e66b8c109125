/*
 * Holds one unit of measure with a code, a name, an optional category link and a system flag,
 * mapped by Entity Framework and partly serialized to JSON. Setters change the backing field and
 * raise PropertyChanged only on a real change. Identity rests on Id alone: Equals and GetHashCode
 * both use it, so collections treat units with the same Id as one unit. Only Id, Name and Code
 * reach JSON; the category link, system flag and audit fields are ignored.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// A MeasureUnit.
    /// </summary>
    public class MeasureUnit : EntityBase, INotifyPropertyChanged
    {
        private int _Id;

        [Key]
        public int Id
        {
            get => _Id;
            set
            {
                if (_Id == value)
                    return;
                _Id = value;
                OnPropertyChanged(nameof(Id));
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
                OnPropertyChanged(nameof(Name));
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
                if (string.Equals(_Code, value, StringComparison.Ordinal))
                    return;
                _Code = value;
                OnPropertyChanged(nameof(Code));
            }
        }

        private int? _CategoryId;

        /// <summary>
        /// CategoryId can be null, so a unit may have no category; setting it does not update the
        /// Category reference, nor does setting Category update it.
        /// </summary>
        [JsonIgnore]
        public Nullable<int> CategoryId
        {
            get => _CategoryId;
            set
            {
                if (Nullable.Equals(_CategoryId, value))
                    return;
                _CategoryId = value;
                OnPropertyChanged(nameof(CategoryId));
            }
        }

        private Category _Category;

        [JsonIgnore]
        public virtual Category Category
        {
            get => _Category;
            set
            {
                // Static object.Equals treats two nulls as equal and one null as different, and
                // otherwise calls the category's own Equals.
                if (Equals(_Category, value))
                    return;
                _Category = value;
                OnPropertyChanged(nameof(Category));
            }
        }

        private bool _IsSystem;

        [JsonIgnore]
        public bool IsSystem
        {
            get => _IsSystem;
            set
            {
                if (_IsSystem == value)
                    return;
                _IsSystem = value;
                OnPropertyChanged(nameof(IsSystem));
            }
        }

        private string _ModifyUser;

        /// <summary>
        /// Database-computed and left out of JSON, as ModifyDate is.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [JsonIgnore]
        [MaxLength(128)]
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

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;

            var other = obj as MeasureUnit;
            if (other == null)
                return false;

            // Only Id decides equality, so two unsaved units that both still have Id 0 compare
            // equal even with different names and codes.
            if (Id == other.Id)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // Hashes Id alone to match Equals; changing Id while the unit is a key in a hash set
            // or dictionary leaves it in the old bucket, so lookups then miss it.
            return Id.GetHashCode();
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy guards against the last handler being removed between the null check
            // and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members
    }
}
