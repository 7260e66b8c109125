/*
 * Models one order line with item, unit, quantity, prices, discount and VAT, raising
 * PropertyChanged from each setter only on a real change. The Calculate methods derive Amount,
 * VatAmount and GrossPrice from UnitPrice, DiscountPct and VatRate, and stop at once when
 * Calculatable is false. The three-argument Calculate first fills an unset discount from a tag
 * lookup or from company finance settings. It then takes the bottom-up path for goods under the
 * bottom-up discount type and the plain path otherwise.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataAnnotationsExtensions;

namespace WellaVo.Data.Models
{
    public class OrderLine : SalesDocumentBase, INotifyPropertyChanged
    {
        private int _id;
        private int _orderId;
        private Order _order;
        private int _lineNo;
        private int? _itemId;
        private Item _sellItem;
        private int? _measureUnitId;
        private MeasureUnit _measureUnit;
        private decimal _quantity;
        private decimal _unitPrice;
        private decimal _discountPct;
        private decimal? _vatAmount;
        private decimal? _vatRate;
        private decimal? _grossPrice;
        private decimal _amount;
        private string _name;
        private string _modifyUser;
        private DateTime? _modifyDate;
        private bool _calculatable;
        private string _notes;

        public OrderLine()
        {
            // Fields start false, and with Calculatable false every Calculate call returns without
            // work, so new lines default to calculating.
            Calculatable = true;
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Required]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Required on a non-nullable int never fails, so an OrderId of 0 still validates.
        /// </summary>
        [Required]
        public int OrderId
        {
            get
            {
                return _orderId;
            }

            set
            {
                if (_orderId == value)
                { return; }

                _orderId = value;
                OnPropertyChanged("OrderId");
            }
        }

        public virtual Order Order
        {
            get
            {
                return _order;
            }

            set
            {
                if (Equals(_order, value))
                { return; }

                _order = value;
                OnPropertyChanged("Order");
            }
        }
        /// <summary>
        /// Set by callers; nothing in this class numbers the lines.
        /// </summary>
        public int LineNo
        {
            get { return _lineNo; }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_lineNo == value)
                    return;
                _lineNo = value;
                OnPropertyChanged("LineNo");
            }
        }

        public int? ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                if (_itemId == value)
                { return; }

                _itemId = value;
                OnPropertyChanged("ItemId");
            }
        }

        public virtual Item SellItem
        {
            get
            {
                return _sellItem;
            }
            set
            {
                if (Equals(_sellItem, value))
                { return; }

                _sellItem = value;
                OnPropertyChanged("SellItem");
            }
        }
        public int? MeasureUnitId
        {
            get
            {
                return _measureUnitId;
            }

            set
            {
                if (_measureUnitId == value)
                { return; }

                _measureUnitId = value;
                OnPropertyChanged("MeasureUnitId");
            }
        }

        public virtual MeasureUnit MeasureUnit
        {
            get
            {
                return _measureUnit;
            }

            set
            {
                if (Equals(_measureUnit, value))
                { return; }

                _measureUnit = value;
                OnPropertyChanged("MeasureUnit");
            }
        }

        /// <summary>
        /// Min(0) affects validation only; the setter itself accepts negative values.
        /// </summary>
        [Min(0)]
        public virtual decimal Quantity
        {
            get { return _quantity; }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_quantity.Equals(value))
                    return;
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        [Min(0)]
        public virtual decimal UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_unitPrice.Equals(value))
                    return;
                _unitPrice = value;
                OnPropertyChanged("UnitPrice");
              
            }
        }

        [Min(0)]
        public virtual decimal DiscountPct
        {
            get { return _discountPct; }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_discountPct.Equals(value))
                    return;
                _discountPct = value;
                OnPropertyChanged("DiscountPct");
            }
        }
        public decimal? VatAmount
        {
            get { return _vatAmount; }
            set
            {
                if (_vatAmount == value)
                    return;
                _vatAmount = value;
                OnPropertyChanged("VatAmount");
            }
        }

        public virtual decimal? VatRate
        {
            get { return _vatRate; }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_vatRate == value)
                    return;
                _vatRate = value;
                OnPropertyChanged("VatRate");
            }
        }
        public decimal? GrossPrice
        {
            get { return _grossPrice; }
            set
            {
                //if the value being assigned is equal to the value the property currently stores, 
                //then return without updating anything because there's nothing to do.
                if (_grossPrice == value)
                    return;
                _grossPrice = value;
                OnPropertyChanged("GrossPrice");
            }
        }
        [Min(0)]
        public virtual decimal Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                // object.Equals boxes both decimals and compares them by value, so 85 and
                // 85.000000 count as equal and raise nothing.
                if (Equals(_amount, value))
                {
                    return;
                }

                _amount = value;
                OnPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Validation rejects a null or empty name and anything over 128 characters.
        /// </summary>
        [Required]
        [MaxLength(128)]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Computed: Entity Framework does not write these and reads the stored values back after
        /// saving.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (_modifyDate == value)
                    return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        /// <summary>
        /// Not mapped, so a line loaded from the database gets this value from the constructor.
        /// </summary>
        [NotMapped]
        public bool Calculatable
        {
            get
            {
                return _calculatable;
            }
            set
            {
                if (_calculatable == value)
                {
                    return;
                }

                _calculatable = value;
                OnPropertyChanged("Calculatable");
            }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                if (string.Equals(_notes, value, StringComparison.Ordinal))
                {
                    return;
                }

                _notes = value;
                OnPropertyChanged("Notes");
            }
        }

        public void Calculate()
        {
            // Quantity plays no part in this calculation; every result is a per-unit value.
            if (!Calculatable)
                return;

            // Example: UnitPrice 100 and DiscountPct 15 give Amount 85, and VatRate 20 then gives
            // VatAmount 17 and GrossPrice 102. A null VatRate gives VatAmount 0 and GrossPrice
            // equal to Amount.
            Amount = Math.Round(UnitPrice * (1M - DiscountPct / 100), 6, MidpointRounding.AwayFromZero);
            // The order matters: VAT is taken from the Amount just rounded and assigned, not from
            // UnitPrice.
            VatAmount = Math.Round(Amount * (VatRate ?? 0) / 100, 6, MidpointRounding.AwayFromZero);
            var vat = VatAmount ?? 0;
            GrossPrice = Math.Round(Amount + vat, 6, MidpointRounding.AwayFromZero);
        }

        public void CalculateBottomUp()
        {
            if (!Calculatable)
                return;

            // A DiscountPct of zero or below gives a discount of 0.
            var discount = DiscountPct > 0 ?  UnitPrice * (DiscountPct / 100) : 0;

            Amount = Math.Round(UnitPrice + discount, 6, MidpointRounding.AwayFromZero);
            // VatAmount and GrossPrice follow from the new Amount in the same two steps as in
            // Calculate.
            VatAmount = Math.Round(Amount * (VatRate ?? 0) / 100, 6, MidpointRounding.AwayFromZero);
            var vat = VatAmount ?? 0;
            GrossPrice = Math.Round(Amount + vat, 6, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// companyId and context serve only the tag discount lookup. A null finance skips both the
        /// finance discount and the bottom-up path.
        /// </summary>
        public void Calculate(int companyId, CompanyFinance finance, WellaVoDbContext context)
        {
            decimal? bonusDiscount = null;
            if (finance?.Discount != null)
            {
                bonusDiscount = Convert.ToDecimal(finance.Discount.Value);
            }

            decimal? discount = null;
            // Without an item there is no tag lookup, so only the finance discount can apply.
            if (ItemId != null)
            {
                discount = GetDiscountForTag(ItemId, context, companyId);
            }

            // A DiscountPct of 0 counts as unset and is filled, with the tag discount taking
            // priority over the finance discount, while any nonzero percentage already on the line
            // is kept. Example: DiscountPct 0, tag 10 and finance 5 give 10; DiscountPct 3 stays
            // 3. A tag discount of exactly 0 still takes this branch, so the finance discount is
            // then not applied.
            if (discount != null && DiscountPct == 0)
            {
                // The discount is assigned even when Calculatable is false; only the amount
                // calculation is skipped.
                DiscountPct = discount.Value;
            }
            else if (bonusDiscount != null && DiscountPct == 0)
            {
                DiscountPct = bonusDiscount.Value;
            }

            // SellItem must be loaded: when it is null the category test fails and the plain
            // Calculate runs.
            if (SellItem?.CategoryId == EnumConstants.Goods.Id && finance != null && finance.DiscountTypeId != null &&
                finance.DiscountTypeId.Value == EnumConstants.ButtomUpDiscountType.Id)
            {
                // Returning here keeps the plain Calculate below from overwriting the bottom-up
                // result.
                CalculateBottomUp();
                return;
            }

            Calculate();
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The attribute targets the event's backing delegate field, keeping subscribers out of
        /// binary serialization.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler is removed between them.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
