/*
 * Models one line of a StockTakeSheet: counted and on-hand quantities, a unit price, a line
 * number, a code and a name. It has optional item and measure unit ids and a required sheet id.
 * LineItem, MeasureUnit and StockSheet are virtual navigation objects stored apart from ItemId,
 * MeasureUnitId and StockTakeSheetId. Setting an id neither loads nor clears the matching object,
 * and the reverse also holds. ForeignKey attributes bind two of the links, and JsonIgnore keeps
 * all three objects out of Newtonsoft output. Every setter stores and notifies only on a real
 * change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class StockTakeSheetLine : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _code;
        private decimal _countedQty;
        private int? _itemId;
        private Item _lineItem;
        private int _lineNo;
        private MeasureUnit _measureUnit;
        private int? _measureUnitId;
        private string _name;
        private decimal _onhandQty;
        private StockTakeSheet _stockSheet;
        private int _stockTakeSheetId;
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

        public string Code
        {
            get { return this._code; }
            set
            {
                // The ordinal comparison treats case as significant and null as equal only to
                // null.
                if (string.Equals(this._code, value, StringComparison.Ordinal))
                    return;
                this._code = value;
                this.OnPropertyChanged(nameof(Code));
            }
        }

        /// <summary>
        /// Decimal equality ignores scale. With 12m stored, assigning 12.0m returns early and fires
        /// nothing. No range check is made, so a negative count is stored as given.
        /// </summary>
        public decimal CountedQty
        {
            get { return this._countedQty; }
            set
            {
                if (this._countedQty == value)
                    return;
                this._countedQty = value;
                this.OnPropertyChanged(nameof(CountedQty));
            }
        }

        /// <summary>
        /// Lifted == treats null and 0 as different, so clearing ItemId to null after 0 raises the
        /// event.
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
        /// The ForeignKey attribute names the property on this class that holds the key for
        /// LineItem. Because ItemId is int?, EF treats the link as optional, so a line can exist
        /// without an item.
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

        /// <summary>
        /// This has no ForeignKey attribute, unlike LineItem and StockSheet. Its pairing with
        /// MeasureUnitId rests on EF's convention of navigation name plus key name.
        /// </summary>
        [JsonIgnore]
        public virtual MeasureUnit MeasureUnit
        {
            get { return this._measureUnit; }
            set
            {
                if (Equals(this._measureUnit, value))
                    return;
                this._measureUnit = value;
                this.OnPropertyChanged(nameof(MeasureUnit));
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
        /// OnhandQty and CountedQty are independent fields. Neither setter reads or updates the
        /// other.
        /// </summary>
        public decimal OnhandQty
        {
            get { return this._onhandQty; }
            set
            {
                if (this._onhandQty == value)
                    return;
                this._onhandQty = value;
                this.OnPropertyChanged(nameof(OnhandQty));
            }
        }

        /// <summary>
        /// StockSheet is named differently from its type, so the attribute binds it to
        /// StockTakeSheetId. That id is a plain int, so EF treats the sheet as required.
        /// </summary>
        [ForeignKey("StockTakeSheetId")]
        [JsonIgnore]
        public virtual StockTakeSheet StockSheet
        {
            get { return this._stockSheet; }
            set
            {
                if (Equals(this._stockSheet, value))
                    return;
                this._stockSheet = value;
                this.OnPropertyChanged(nameof(StockSheet));
            }
        }

        /// <summary>
        /// This reads 0 until assigned, and setting StockSheet does not fill it.
        /// </summary>
        public int StockTakeSheetId
        {
            get { return this._stockTakeSheetId; }
            set
            {
                if (this._stockTakeSheetId == value)
                    return;
                this._stockTakeSheetId = value;
                this.OnPropertyChanged(nameof(StockTakeSheetId));
            }
        }

        /// <summary>
        /// UnitPrice follows the same decimal rule: 2.50m replacing 2.5m is not a change.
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

        /// <summary>
        /// This keeps event subscribers out of binary serialization of the line.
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
