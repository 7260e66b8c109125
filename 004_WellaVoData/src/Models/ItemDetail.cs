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

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
