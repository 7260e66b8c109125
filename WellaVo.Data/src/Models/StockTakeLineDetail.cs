/*
 * Models one detail row with a key, a code and a name, an optional item id, a measure unit id, a
 * warehouse id and two decimal quantities. It tells listeners when any of these changes. It holds
 * only id values and no navigation objects, and no member carries JsonIgnore, so Newtonsoft writes
 * every property. Each setter writes its field only when the value differs, then raises
 * PropertyChanged with that property's name through OnPropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class StockTakeLineDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _code;
        private int? _itemId;
        private int _measureUnitId;
        private string _name;
        private decimal _quantityCredit;
        private decimal _quantityDebit;
        private int _warehouseId;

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

        public string Code
        {
            get { return this._code; }
            set
            {
                // The comparison is ordinal and case-sensitive, so "box" to "Box" raises Code, but
                // null to null is not a change.
                if (string.Equals(this._code, value, StringComparison.Ordinal))
                    return;
                this._code = value;
                this.OnPropertyChanged(nameof(Code));
            }
        }

        /// <summary>
        /// ItemId is nullable and uses the lifted == operator, so null to null is no change.
        /// Assigning 0 to an unset id stores 0 and raises ItemId.
        /// </summary>
        public int? ItemId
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

        /// <summary>
        /// MeasureUnitId and WarehouseId are plain ints, so they read 0 until assigned and cannot
        /// hold "none".
        /// </summary>
        public int MeasureUnitId
        {
            get { return this._measureUnitId; }
            set
            {
                if (this._measureUnitId == value)
                    return;
                this._measureUnitId = value;
                this.OnPropertyChanged(nameof(MeasureUnitId));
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

        public decimal QuantityCredit
        {
            get { return this._quantityCredit; }
            set
            {
                // Decimal == compares numeric value and ignores scale. With 5m stored, assigning
                // 5.00m returns here, so the field keeps 5m and still prints as "5".
                if (this._quantityCredit == value)
                    return;
                this._quantityCredit = value;
                this.OnPropertyChanged(nameof(QuantityCredit));
            }
        }

        /// <summary>
        /// The same scale rule applies here. Neither quantity is checked for sign or range, so
        /// negative values are stored as given.
        /// </summary>
        public decimal QuantityDebit
        {
            get { return this._quantityDebit; }
            set
            {
                if (this._quantityDebit == value)
                    return;
                this._quantityDebit = value;
                this.OnPropertyChanged(nameof(QuantityDebit));
            }
        }

        public int WarehouseId
        {
            get { return this._warehouseId; }
            set
            {
                if (this._warehouseId == value)
                    return;
                this._warehouseId = value;
                this.OnPropertyChanged(nameof(WarehouseId));
            }
        }

        #region Events

        /// <summary>
        /// This keeps the subscriber list out of binary serialization of the row.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
