/*
 * Holds a flat vehicle record: id, category id, active flag, code, VIN, and brand and model names
 * as plain strings rather than references to other records. Every setter follows the same pattern
 * as in Vehicle. It returns when the value is unchanged, stores it, then raises PropertyChanged
 * with the property's name.
 */
namespace WellaVo.Data.Models
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using DataAnnotationsExtensions;

    public class VehicleActiveNoPlate : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// Key marks Id as the identifier, but with no DatabaseGenerated option. No property here
        /// carries validation attributes, so nothing bounds the length of Code, VIN or the names.
        /// </summary>
        [Key]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private int _categoryId;
        public int CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId == value) return;
                _categoryId = value;
                OnPropertyChanged("CategoryId");
            }
        }

        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value) return;
                _isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        private string _code;
        public string Code
        {
            get { return _code; }
            set
            {
                // Ordinal, case-sensitive and null-tolerant comparison: "x1" to "X1" raises a
                // notification, while null to null does not.
                if (string.Equals(_code, value)) return;
                _code = value;
                OnPropertyChanged("Code");
            }
        }

        private string _vin;
        public string VIN
        {
            get { return _vin; }
            set
            {
                if (string.Equals(_vin, value)) return;
                _vin = value;
                OnPropertyChanged("VIN");
            }
        }

        private string _brandName;
        /// <summary>
        /// Brand and model are kept as text, so reading them needs no related object to be loaded.
        /// </summary>
        public string BrandName
        {
            get { return _brandName; }
            set
            {
                if (string.Equals(_brandName, value)) return;
                _brandName = value;
                OnPropertyChanged("BrandName");
            }
        }

        private string _modelName;
        public string ModelName
        {
            get { return _modelName; }
            set
            {
                if (string.Equals(_modelName, value)) return;
                _modelName = value;
                OnPropertyChanged("ModelName");
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the same copy-then-invoke step as Vehicle, so an unsubscribe that happens between
        /// the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
