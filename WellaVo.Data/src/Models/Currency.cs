/*
 * Describes a currency record with a required 3-character code and numeric code and a name, plus
 * an optional exponent, validity range and replacement code. Each setter returns early when the
 * value is unchanged; otherwise it stores the value and raises PropertyChanged with the property's
 * name. Only Id, Code, Num and Name reach JSON. The other properties carry JsonIgnore, so
 * Newtonsoft neither writes nor reads them, and they keep their null defaults on a deserialized
 * instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{

    public class Currency : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _code;
        private string _num;
        private int? _exponent;
        private string _name;
        private DateTime? _fromDate;
        private DateTime? _thruDate;
        private string _replacedBy;
        private string _modifyUser;
        private DateTime? _modifyDate;

        /// <summary>
        /// Applies to the delegate field behind the event, keeping subscribers out of binary
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region public properties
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
        [Required]
        [MaxLength(3)]
        public string Code
        {
            get { return _code; }
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                    return;
                _code = value;
                OnPropertyChanged("Code");
            }
        }
        /// <summary>
        /// Num is a string capped at 3 characters rather than a number, so leading zeros such as
        /// "008" survive. The setter compares it ordinally like any other text.
        /// </summary>
        [Required]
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

        [JsonIgnore]
        public int? Exponent
        {
            get { return _exponent; }
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus any value, including
                // 0, as different. Changing an Exponent of 0 to null therefore stores the change
                // and raises the event.
                if (Nullable.Equals(_exponent, value))
                    return;
                _exponent = value;
                OnPropertyChanged("Exponent");
            }
        }
        [Required]
        [MaxLength(100)]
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
        /// <summary>
        /// FromDate and ThruDate are independent: nothing here requires FromDate to precede
        /// ThruDate or either to be set.
        /// </summary>
        [JsonIgnore]
        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                if (Nullable.Equals(_fromDate, value))
                    return;
                _fromDate = value;
                OnPropertyChanged("FromDate");
            }
        }
        [JsonIgnore]
        public DateTime? ThruDate
        {
            get { return _thruDate; }
            set
            {
                if (Nullable.Equals(_thruDate, value))
                    return;
                _thruDate = value;
                OnPropertyChanged("ThruDate");
            }
        }
        /// <summary>
        /// ReplacedBy shares Code's 3-character limit but is optional, and nothing in this class
        /// ties it to another Currency instance.
        /// </summary>
        [JsonIgnore]
        [MaxLength(3)]
        public string ReplacedBy
        {
            get { return _replacedBy; }
            set
            {
                if (string.Equals(_replacedBy, value, StringComparison.Ordinal))
                    return;
                _replacedBy = value;
                OnPropertyChanged("ReplacedBy");
            }
        }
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

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached. The local copy makes
        /// the null check and the call see the same delegate.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
