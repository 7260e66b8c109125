/*
 * Models one line of a price list: buy and sell prices, optional gross prices, and an optional
 * minimum quantity and rounding step, each with its own measure unit. It also links to an item, a
 * currency and the owning price list. Every link is a pair: a scalar id, which is serialized, and
 * a navigation object, which is excluded from JSON. Setters compare before storing and raise
 * PropertyChanged only on change, and setting an id does not update the matching navigation or the
 * other way round.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class PriceListLine : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// BuyPrice and SellPrice are non-nullable and default to 0, while the gross prices are
        /// nullable, so a line without gross values holds null there rather than 0.
        /// </summary>
        private decimal _buyPrice;
        private Currency _currencyDetail;
        private int _currencyId;
        private decimal? _grossBuyPrice;
        private decimal? _grossSellPrice;
        private Item _itemDetail;
        private int _itemId;
        private int _lineNo;
        private MeasureUnit _minQuantityMeasureUnit;
        private int? _minimumQuantity;
        private PriceList _priceListDetail;
        private int _priceListId;
        private int? _roundingStep;
        private MeasureUnit _roundingStepMeasureUnit;
        private decimal _sellPrice;
        private int? _minQuantityMeasureUnitId;
        private int? _roundingStepMeasureUnitId;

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
        /// Virtual, like the other prices, so a derived type such as an Entity Framework proxy can
        /// override the accessors. Decimal equality compares numeric value, not scale: setting
        /// 10.00 after 10.0 counts as equal, raises nothing and keeps 10.0.
        /// </summary>
        public virtual decimal BuyPrice
        {
            get { return this._buyPrice; }
            set
            {
                if (this._buyPrice == value)
                    return;
                this._buyPrice = value;
                this.OnPropertyChanged(nameof(BuyPrice));
            }
        }

        /// <summary>
        /// The ForeignKey attribute names CurrencyId as the property behind this navigation.
        /// CurrencyId is a non-nullable int, so the currency relationship is required.
        /// </summary>
        [ForeignKey("CurrencyId")]
        [JsonIgnore]
        public virtual Currency CurrencyDetail
        {
            get { return this._currencyDetail; }
            set
            {
                if (Equals(this._currencyDetail, value))
                    return;
                this._currencyDetail = value;
                this.OnPropertyChanged(nameof(CurrencyDetail));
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

        public virtual decimal? GrossBuyPrice
        {
            get { return this._grossBuyPrice; }
            set
            {
                // For nullable decimals, null equals null, null differs from 0, and 5.0 equals
                // 5.00. Moving from null to 0 therefore notifies, but rescaling a value does not.
                if (this._grossBuyPrice == value)
                    return;
                this._grossBuyPrice = value;
                this.OnPropertyChanged(nameof(GrossBuyPrice));
            }
        }

        public virtual decimal? GrossSellPrice
        {
            get { return this._grossSellPrice; }
            set
            {
                if (this._grossSellPrice == value)
                    return;
                this._grossSellPrice = value;
                this.OnPropertyChanged(nameof(GrossSellPrice));
            }
        }

        /// <summary>
        /// Tied to ItemId by the ForeignKey attribute; ItemId is non-nullable, so each line points
        /// at one item.
        /// </summary>
        [ForeignKey("ItemId")]
        [JsonIgnore]
        public virtual Item ItemDetail
        {
            get { return this._itemDetail; }
            set
            {
                if (Equals(this._itemDetail, value))
                    return;
                this._itemDetail = value;
                this.OnPropertyChanged(nameof(ItemDetail));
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

        /// <summary>
        /// LineNo is a plain int with no uniqueness or ordering check here; any sequence among a
        /// list's lines depends on whoever sets it.
        /// </summary>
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
        /// Two navigations here target MeasureUnit, and neither has a ForeignKey attribute. Their
        /// ids, MinQuantityMeasureUnitId and RoundingStepMeasureUnitId, are nullable, so either
        /// unit may be absent.
        /// </summary>
        [JsonIgnore]
        public virtual MeasureUnit MinQuantityMeasureUnit
        {
            get { return this._minQuantityMeasureUnit; }
            set
            {
                if (Equals(this._minQuantityMeasureUnit, value))
                    return;
                this._minQuantityMeasureUnit = value;
                this.OnPropertyChanged(nameof(MinQuantityMeasureUnit));
            }
        }

        /// <summary>
        /// Null means no minimum quantity is stored. Null and 0 are distinct values, and switching
        /// between them raises PropertyChanged.
        /// </summary>
        public int? MinimumQuantity
        {
            get { return this._minimumQuantity; }
            set
            {
                if (this._minimumQuantity == value)
                    return;
                this._minimumQuantity = value;
                this.OnPropertyChanged(nameof(MinimumQuantity));
            }
        }

        /// <summary>
        /// Excluded from JSON like the other navigations, so serializing a line does not follow
        /// this reference back to its PriceList; only PriceListId is written.
        /// </summary>
        [ForeignKey("PriceListId")]
        [JsonIgnore]
        public virtual PriceList PriceListDetail
        {
            get { return this._priceListDetail; }
            set
            {
                if (Equals(this._priceListDetail, value))
                    return;
                this._priceListDetail = value;
                this.OnPropertyChanged(nameof(PriceListDetail));
            }
        }

        public int PriceListId
        {
            get { return this._priceListId; }
            set
            {
                if (this._priceListId == value)
                    return;
                this._priceListId = value;
                this.OnPropertyChanged(nameof(PriceListId));
            }
        }

        /// <summary>
        /// RoundingStep is a nullable whole number. This class applies no rounding itself and does
        /// not check that the step is positive.
        /// </summary>
        public int? RoundingStep
        {
            get { return this._roundingStep; }
            set
            {
                if (this._roundingStep == value)
                    return;
                this._roundingStep = value;
                this.OnPropertyChanged(nameof(RoundingStep));
            }
        }

        [JsonIgnore]
        public virtual MeasureUnit RoundingStepMeasureUnit
        {
            get { return this._roundingStepMeasureUnit; }
            set
            {
                if (Equals(this._roundingStepMeasureUnit, value))
                    return;
                this._roundingStepMeasureUnit = value;
                this.OnPropertyChanged(nameof(RoundingStepMeasureUnit));
            }
        }

        public virtual decimal SellPrice
        {
            get { return this._sellPrice; }
            set
            {
                if (this._sellPrice == value)
                    return;
                this._sellPrice = value;
                this.OnPropertyChanged(nameof(SellPrice));
            }
        }

        public int? MinQuantityMeasureUnitId
        {
            get { return this._minQuantityMeasureUnitId; }
            set
            {
                if (this._minQuantityMeasureUnitId == value)
                    return;
                this._minQuantityMeasureUnitId = value;
                this.OnPropertyChanged(nameof(MinQuantityMeasureUnitId));
            }
        }

        public int? RoundingStepMeasureUnitId
        {
            get { return this._roundingStepMeasureUnitId; }
            set
            {
                if (this._roundingStepMeasureUnitId == value)
                    return;
                this._roundingStepMeasureUnitId = value;
                this.OnPropertyChanged(nameof(RoundingStepMeasureUnitId));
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
