/*
 * Represents a VAT rate for one country: a required code, an optional percentage value, optional
 * validity dates, notes and database-computed audit fields. A read-only DisplayValue is derived
 * from Value and Code. Setters raise PropertyChanged only when the value changes, and the Code and
 * Value setters also raise DisplayValue, because that property has no setter of its own to
 * announce changes. Every property of this class except Id and Code carries JsonIgnore, so
 * Json.NET output built from this class's own members holds just those two.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;
using DataAnnotationsExtensions;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VatRate : WellaVo.Data.EntityBase, INotifyPropertyChanged
    {
    
        #region Primitive Properties
    
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key()]
        public int Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private int _Id;
    
        [JsonIgnore()]
        public System.DateTime? FromDate
        {
            get { return _FromDate; }
            set
            {
                if (_FromDate != value)
                {
                    _FromDate = value;
                    OnPropertyChanged("FromDate");
                }
            }
        }
        private Nullable<System.DateTime> _FromDate;
    
        [JsonIgnore()]
        public System.DateTime? ThruDate
        {
            get { return _ThruDate; }
            set
            {
                if (_ThruDate != value)
                {
                    _ThruDate = value;
                    OnPropertyChanged("ThruDate");
                }
            }
        }
        private Nullable<System.DateTime> _ThruDate;
    
        [Required()]
        public string Code
        {
            get { return _Code; }
            set
            {
                if (this._Code != value)
                {
                    this._Code = value;
                    // DisplayValue is raised after the field is already updated, so a listener
                    // reading it sees the new Code; Code itself is raised next.
                    this.OnPropertyChanged("DisplayValue");
                    OnPropertyChanged("Code");
                }
            }
        }
        private string _Code;
    
        /// <summary>
        /// JsonIgnore means JSON never supplies CountryId, so an instance created by
        /// deserialization keeps 0 and fails Min(1) until CountryId is set.
        /// </summary>
        [Min(1)]
        [JsonIgnore()]
        [Required()]
        public int CountryId
        {
            get { return _CountryId; }
            set
            {
                if (_CountryId != value)
                {
                    _CountryId = value;
                    OnPropertyChanged("CountryId");
                }
            }
        }
        private int _CountryId;
    
        [JsonIgnore()]
        public Nullable<decimal> Value
        {
            get { return _Value; }
            set
            {
                // Decimal equality ignores scale, so changing 19.0 to 19 raises nothing, and
                // DisplayValue keeps showing 19.0 %.
                if (this._Value != value)
                {
                    this._Value = value;
                    this.OnPropertyChanged("DisplayValue");
                    OnPropertyChanged("Value");
                }
            }
        }
        private Nullable<decimal> _Value;
    
        [JsonIgnore()]
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return _ModifyUser; }
            set
            {
                if (_ModifyUser != value)
                {
                    _ModifyUser = value;
                    OnPropertyChanged("ModifyUser");
                }
            }
        }
        private string _ModifyUser;
    
        [JsonIgnore()]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public System.DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    _ModifyDate = value;
                    OnPropertyChanged("ModifyDate");
                }
            }
        }
        private Nullable<System.DateTime> _ModifyDate;
    
        [JsonIgnore()]
        [MaxLength(400)]
        public string Notes
        {
            get { return _Notes; }
            set
            {
                if (_Notes != value)
                {
                    _Notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }
        private string _Notes;

        #endregion

    
        #region Navigation Properties

        /// <summary>
        /// NotMapped gives this derived property no column, and JsonIgnore keeps it out of JSON.
        /// </summary>
        [JsonIgnore()]
        [NotMapped()]
        public string DisplayValue
        {
            get 
            {
                // A null Value falls back to Code, which may itself be null. Otherwise the number
                // is formatted with the current culture and its stored scale, so 7.50 shows as
                // 7.50 %, or as 7,50 % under a culture that uses a decimal comma.
                return Value == null ? Code : string.Format("{0} %", Value.Value);
            }
        }
        

        #endregion

        /// <summary>
        /// Keeps subscribers out of binary serialization, as in the other entities.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is read once into a local so it cannot turn null between the check and the
        /// call.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
    }

}
