/*
 * Links one company to one item by holding both Id values and both related objects. Each setter
 * ignores a value equal to the stored one and otherwise stores it and raises PropertyChanged with
 * the property's name. The references are hidden from JSON, so a serialised link carries the Id
 * values of this class but not the related objects.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyServiceLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _company;
        private int _companyId;
        private Item _item;
        private int _itemId;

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
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
                if (Equals(this._company, value))
                    return;
                this._company = value;
                this.OnPropertyChanged(nameof(Company));
            }
        }

        public int CompanyId
        {
            get { return this._companyId; }
            set
            {
                if (this._companyId == value)
                    return;
                this._companyId = value;
                this.OnPropertyChanged(nameof(CompanyId));
            }
        }

        [JsonIgnore]
        public virtual Item Item
        {
            get { return this._item; }
            set
            {
                // Item and ItemId are stored apart; replacing Item with another instance does not
                // change ItemId, so code that repoints the link must set both.
                if (Equals(this._item, value))
                    return;
                this._item = value;
                this.OnPropertyChanged(nameof(Item));
            }
        }

        public int ItemId
        {
            get { return this._itemId; }
            set
            {
                if (this._itemId == value)
                    return;
                this._itemId = value;
                this.OnPropertyChanged(nameof(ItemId));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers this is a no-op, so setters may run freely before anything binds
            // to the object.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
