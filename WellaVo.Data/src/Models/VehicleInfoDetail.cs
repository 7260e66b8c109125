/*
 * Holds descriptive text for a vehicle (brand, model, a code and the VIN) under an identity key,
 * raising PropertyChanged when a setter receives a different string. All string checks are
 * ordinal, so case-only or whitespace-only edits count as changes. Null and the empty string are
 * also treated as different values.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleInfoDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _brandName;
        private string _code;
        private string _modelName;
        private string _vIN;

        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return this._id; }
            set
            {
                if (this._id == value)
                    return;
                this._id = value;
                this.OnPropertyChanged(nameof(Id));
            }
        }

        public string BrandName
        {
            get { return this._brandName; }
            set
            {
                if (string.Equals(this._brandName, value, StringComparison.Ordinal))
                    return;
                this._brandName = value;
                this.OnPropertyChanged(nameof(BrandName));
            }
        }

        /// <summary>
        /// Compared like the other strings. Setting "" over null raises the event, because ordinal
        /// equality treats them as different.
        /// </summary>
        public string Code
        {
            get { return this._code; }
            set
            {
                if (string.Equals(this._code, value, StringComparison.Ordinal))
                    return;
                this._code = value;
                this.OnPropertyChanged(nameof(Code));
            }
        }

        public string ModelName
        {
            get { return this._modelName; }
            set
            {
                if (string.Equals(this._modelName, value, StringComparison.Ordinal))
                    return;
                this._modelName = value;
                this.OnPropertyChanged(nameof(ModelName));
            }
        }

        public string VIN
        {
            get { return this._vIN; }
            set
            {
                // Stored exactly as given: the setter does not trim, upper-case or validate the
                // value. A trailing space therefore makes it differ from the same text without
                // one.
                if (string.Equals(this._vIN, value, StringComparison.Ordinal))
                    return;
                this._vIN = value;
                this.OnPropertyChanged(nameof(VIN));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only after the setter has written the new string, so handlers read the updated
        /// value.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
