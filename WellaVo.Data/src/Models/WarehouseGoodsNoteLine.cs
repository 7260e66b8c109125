/*
 * One line of a warehouse goods note: its position, an optional item and measure unit, a free-text
 * name, a quantity, a unit price, a currency and the id of its note. WarehouseGoodsNote.Booked
 * copies the item, name, unit, price, quantity and currency of each line into a ledger entry, so
 * these values decide what the ledger records. Setters raise PropertyChanged only on a real
 * change. The decimals compare by value, so setting 1.00 over 1.0 counts as equal and neither
 * notifies nor stores the new scale.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class WarehouseGoodsNoteLine : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Currency _currencyDetails;
        private int _currencyId;
        private WarehouseGoodsNote _goodsNote;
        private int _goodsNoteId;
        private int? _itemId;
        private Item _lineItem;
        private MeasureUnit _lineMeasureUnit;
        private int _lineNo;
        private int? _measureUnitId;
        private string _name;
        private decimal _quantity;
        private decimal _unitPrice;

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
        /// ForeignKey names CurrencyId as the key of this link, because the name CurrencyDetails
        /// does not follow the navigation-plus-Id convention. CurrencyId is a non-nullable int, so
        /// the link is required.
        /// </summary>
        [ForeignKey("CurrencyId")]
        [JsonIgnore]
        public virtual Currency CurrencyDetails
        {
            get { return this._currencyDetails; }
            set
            {
                if (Equals(this._currencyDetails, value))
                    return;
                this._currencyDetails = value;
                this.OnPropertyChanged(nameof(CurrencyDetails));
            }
        }

        public int CurrencyId
        {
            get { return this._currencyId; }
            set
            {
                if (this._currencyId == value)
                    return;
                this._currencyId = value;
                this.OnPropertyChanged(nameof(CurrencyId));
            }
        }

        /// <summary>
        /// GoodsNote pairs with GoodsNoteId by convention, without an attribute. JsonIgnore keeps a
        /// serialized line from carrying its note, whose lines would lead back to the line.
        /// </summary>
        [JsonIgnore]
        public virtual WarehouseGoodsNote GoodsNote
        {
            get { return this._goodsNote; }
            set
            {
                if (Equals(this._goodsNote, value))
                    return;
                this._goodsNote = value;
                this.OnPropertyChanged(nameof(GoodsNote));
            }
        }

        public int GoodsNoteId
        {
            get { return this._goodsNoteId; }
            set
            {
                if (this._goodsNoteId == value)
                    return;
                this._goodsNoteId = value;
                this.OnPropertyChanged(nameof(GoodsNoteId));
            }
        }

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
        /// ItemId is nullable, so a line may name no item at all; Booked then copies a null ItemId
        /// into the ledger.
        /// </summary>
        [ForeignKey("ItemId")]
        [JsonIgnore]
        public virtual Item LineItem
        {
            get { return this._lineItem; }
            set
            {
                if (Equals(this._lineItem, value))
                    return;
                this._lineItem = value;
                this.OnPropertyChanged(nameof(LineItem));
            }
        }

        /// <summary>
        /// MeasureUnitId is nullable as well, so the unit is optional, and the attribute is needed
        /// because LineMeasureUnit does not follow the naming convention.
        /// </summary>
        [ForeignKey("MeasureUnitId")]
        [JsonIgnore]
        public virtual MeasureUnit LineMeasureUnit
        {
            get { return this._lineMeasureUnit; }
            set
            {
                if (Equals(this._lineMeasureUnit, value))
                    return;
                this._lineMeasureUnit = value;
                this.OnPropertyChanged(nameof(LineMeasureUnit));
            }
        }

        public int LineNo
        {
            get { return this._lineNo; }
            set
            {
                if (this._lineNo == value)
                    return;
                this._lineNo = value;
                this.OnPropertyChanged(nameof(LineNo));
            }
        }

        public int? MeasureUnitId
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

        /// <summary>
        /// Booked puts this value unchanged into either the debit or the credit column, chosen by
        /// the note's operation, so its sign stays as entered.
        /// </summary>
        public decimal Quantity
        {
            get { return this._quantity; }
            set
            {
                if (this._quantity == value)
                    return;
                this._quantity = value;
                this.OnPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// The unit price is copied into the ledger entry as it is; nothing in these classes
        /// multiplies it by the quantity.
        /// </summary>
        public decimal UnitPrice
        {
            get { return this._unitPrice; }
            set
            {
                if (this._unitPrice == value)
                    return;
                this._unitPrice = value;
                this.OnPropertyChanged(nameof(UnitPrice));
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
