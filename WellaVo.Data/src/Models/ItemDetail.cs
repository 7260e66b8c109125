/*
 * Carries an item's code, name, category number, system flag and optional VAT rate as a
 * change-notifying entity. Each setter stores a value only when it differs from the current one
 * and then raises PropertyChanged. The related category object is JsonIgnore, so JSON output keeps
 * CategoryNo and the other plain values but not CategoryItem.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ItemDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Category _categoryItem;
        private bool _isSystem;
        private decimal? _vatRate;
        private string _code;
        private string _name;
        private int _categoryNo;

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

        /// <summary>
        /// Left out of JSON, and the class declares no id property for this relation. Serialized
        /// data therefore holds only CategoryNo, which the code does not link to this object.
        /// </summary>
        [JsonIgnore]
        public virtual Category CategoryItem
        {
            get { return this._categoryItem; }
            set
            {
                if (Equals(this._categoryItem, value))
                    return;
                this._categoryItem = value;
                this.OnPropertyChanged(nameof(CategoryItem));
            }
        }

        public bool IsSystem
        {
            get { return this._isSystem; }
            set
            {
                if (this._isSystem == value)
                    return;
                this._isSystem = value;
                this.OnPropertyChanged(nameof(IsSystem));
            }
        }

        /// <summary>
        /// A plain nullable decimal rather than a related rate object. Equality ignores scale, so
        /// 20.0 set over a stored 20 raises nothing.
        /// </summary>
        public decimal? VatRate
        {
            get { return this._vatRate; }
            set
            {
                if (this._vatRate == value)
                    return;
                this._vatRate = value;
                this.OnPropertyChanged(nameof(VatRate));
            }
        }

        public string Code
        {
            get { return this._code; }
            set
            {
                // The ordinal check is case-sensitive, and null to an empty string counts as a
                // change.
                if (string.Equals(this._code, value, StringComparison.Ordinal))
                    return;
                this._code = value;
                this.OnPropertyChanged(nameof(Code));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public int CategoryNo
        {
            get { return this._categoryNo; }
            set
            {
                if (this._categoryNo == value)
                    return;
                this._categoryNo = value;
                this.OnPropertyChanged(nameof(CategoryNo));
            }
        }

        #region Events

        /// <summary>
        /// Handlers are excluded from serialization through the event's delegate field.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
