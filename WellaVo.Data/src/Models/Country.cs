/*
 * Describes a country record with a required code and name, optional alternative names and two
 * flags, mapped through data annotations and serialized to JSON with Newtonsoft. Every setter
 * skips work when the new value equals the stored one; otherwise it updates the field and raises
 * PropertyChanged with the property's name. Properties marked JsonIgnore (IsFavorite,
 * EuMembership, ModifyUser and ModifyDate) are left out of JSON output and ignored on input. A
 * country rebuilt from JSON therefore keeps their defaults: false for the flags and null for the
 * modify fields.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Country : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _code;
        private string _num;
        private string _name;
        private string _bgName;
        private string _deName;
        private string _iVR;
        private bool _isFavorite;
        private bool _euMembership;
        private string _modifyUser;
        private DateTime? _modifyDate;

        /// <summary>
        /// Applies to the delegate field behind the event, keeping subscribers out of binary
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region public properties

        #region key values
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
        #endregion
        #region database field values
        /// <summary>
        /// Code is limited to 2 characters and required. These attributes are checked only by
        /// whatever validates or maps the entity, not by the setter, which accepts any string
        /// including null.
        /// </summary>
        [MaxLength(2)]
        [Required]
        public string Code
        {
            get { return _code; }
            set
            {
                // Ordinal comparison means a change of letter case alone, for example "de" to
                // "DE", counts as a change, is stored and raises the event.
                if (string.Equals(_code, value, StringComparison.Ordinal))
                    return;
                _code = value;
                OnPropertyChanged("Code");
            }
        }
        [MaxLength(3)]
        public string Num
        {
            get { return _num; }
            set
            {
                if (string.Equals(_num, value, StringComparison.Ordinal))
                    return;
                _num = value;
                OnPropertyChanged("Num");
            }
        }
        [MaxLength(100)]
        [Required]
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
        [MaxLength(100)]
        public string BgName
        {
            get { return _bgName; }
            set
            {
                if (string.Equals(_bgName, value, StringComparison.Ordinal))
                    return;
                _bgName = value;
                OnPropertyChanged("BgName");
            }
        }
        [MaxLength(100)]
        public string DeName
        {
            get { return _deName; }
            set
            {
                if (string.Equals(_deName, value, StringComparison.Ordinal))
                    return;
                _deName = value;
                OnPropertyChanged("DeName");
            }
        }
        /// <summary>
        /// IVR carries no length or required attribute, so any string, including null, passes both
        /// the setter and the annotations.
        /// </summary>
        public string IVR
        {
            get { return _iVR; }
            set
            {
                if (string.Equals(_iVR, value, StringComparison.Ordinal))
                    return;
                _iVR = value;
                OnPropertyChanged("IVR");
            }
        }
        [JsonIgnore]
        public bool IsFavorite
        {
            get { return _isFavorite; }
            set
            {
                if (_isFavorite == value)
                    return;
                _isFavorite = value;
                OnPropertyChanged("IsFavorite");
            }
        }
        [JsonIgnore]
        public bool EuMembership
        {
            get { return _euMembership; }
            set
            {
                if (_euMembership == value)
                    return;
                _euMembership = value;
                OnPropertyChanged("EuMembership");
            }
        }
        /// <summary>
        /// Computed marks the column as filled by the database, so values assigned here are not the
        /// source of the stored value. JsonIgnore also keeps this audit field out of JSON.
        /// </summary>
        [JsonIgnore]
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

        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                    return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Virtual, so a derived type can change how notifications are raised. The local copy
        /// guards against the event being emptied between the check and the invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }

}
