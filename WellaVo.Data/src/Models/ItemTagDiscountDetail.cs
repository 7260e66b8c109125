/*
 * Records a discount value for a pair of company and item ids, with no related objects. It is an
 * entity whose setters raise PropertyChanged only on a real change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ItemTagDiscountDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _companyId;
        private decimal _discount;
        private int _itemId;

        /// <summary>
        /// Assigned by the database on insert, and 0 until then.
        /// </summary>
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

        /// <summary>
        /// Non-nullable, so a new record holds 0 until set. Decimal equality ignores scale, so
        /// 10.50 set over 10.5 is silent. No range is enforced.
        /// </summary>
        public decimal Discount
        {
            get { return this._discount; }
            set
            {
                if (this._discount == value)
                    return;
                this._discount = value;
                this.OnPropertyChanged(nameof(Discount));
            }
        }

        /// <summary>
        /// The class holds ids only, with no related objects to load or serialize.
        /// </summary>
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
            // The call is skipped when there are no subscribers.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
