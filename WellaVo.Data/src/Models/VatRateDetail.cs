/*
 * Holds a flattened VAT rate row: validity dates, code, value, notes, the country name as text,
 * CountryId and an optional Country navigation object. It carries no validation attributes beyond
 * Key, and its setters raise PropertyChanged only on a real change. Equality and hashing use Id
 * alone, so two instances with the same Id count as one in collections and comparisons.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;

namespace WellaVo.Data.Models
{
    #region VatRateDetail

    public class VatRateDetail : EntityBase, INotifyPropertyChanged
    {
    
        #region Primitive Properties
    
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
    
        public string Code
        {
            get { return _Code; }
            set
            {
                if (_Code != value)
                {
                    _Code = value;
                    OnPropertyChanged("Code");
                }
            }
        }
        private string _Code;
    
        public Nullable<decimal> Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    _Value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        private Nullable<decimal> _Value;
    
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
    
        /// <summary>
        /// Country is plain text stored apart from CountryId and CountryItem; setting any one of
        /// the three leaves the other two as they were.
        /// </summary>
        public string Country
        {
            get { return _Country; }
            set
            {
                if (_Country != value)
                {
                    _Country = value;
                    OnPropertyChanged("Country");
                }
            }
        }
        private string _Country;
    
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

        #endregion

    
        #region Navigation Properties
    
        public virtual Country CountryItem
        {
            get { return _CountryItem; }
            set
            {
                // Because object.Equals defers to the stored Country's Equals, a replacement that
                // the stored instance considers equal is discarded and raises nothing.
                if (!object.Equals(_CountryItem, value))
                {
                    _CountryItem = value;
                    OnPropertyChanged("CountryItem");
                }
            }
        }
        private Country _CountryItem;

        #endregion

        /// <summary>
        /// Two objects are equal when they are the same reference, or when the other is a
        /// VatRateDetail (or subclass instance) with the same Id. Two unsaved rows that both hold
        /// Id 0 therefore compare equal, and a HashSet keeps only one of them.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            // == here is reference equality, since VatRateDetail declares no operator overload.
            if(this == obj)
                return true;
            VatRateDetail entity = obj as VatRateDetail;
            if(entity == null)
                return false;
            if(this.Id == entity.Id)
                return true;
            return false;
        }
        /// <summary>
        /// An int hashes to itself, which matches Equals on Id. If Id changes while the instance
        /// sits in a hash set or as a dictionary key, it stays filed under the old hash and can no
        /// longer be found.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// Keeps subscribers out of binary serialization, so a deserialized copy has no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a concurrent unsubscribe cannot make the
        /// invoked delegate null after the check.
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

    #endregion

}
