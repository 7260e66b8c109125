/*
 * Holds one invoice line: its keys, item, unit, prices, discount, VAT and audit fields, each
 * raising PropertyChanged only when its value really changes. The calculation methods turn
 * UnitPrice, DiscountPct and VatRate into the per-unit Amount, VatAmount and GrossPrice, rounded
 * to six decimals. The overload that takes company finance first fills in a discount, but only
 * while DiscountPct is zero, and then picks between the standard and bottom-up calculation. Both
 * calculations do nothing while Calculatable is false. TotalNetSum is derived from Amount and
 * Quantity, so the setters of those two also announce it.
 */
using DataAnnotationsExtensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Implements INotifyPropertyChanged itself, through its own PropertyChanged event and
    /// OnPropertyChanged, which every setter below calls.
    /// </summary>
    public class InvoiceLine : SalesDocumentBase, INotifyPropertyChanged
    {
        public InvoiceLine()
            : base()
        {
            // The bool field defaults to false, so without this line both calculation methods
            // would return at once for every new line.
            Calculatable = true;
        }

        /// <summary>
        /// The database generates the key on insert, so a new line keeps Id 0 until it is saved.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Required]
        [Key]
        public int Id
        {
            get { return id; }
            set
            {
                // Each setter compares before it assigns, so writing the value already held raises
                // no notification; the other properties follow the same pattern.
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(nameof(Id));
                }
            }
        }
        private int id;

        [Required]
        public int InvoiceId
        {
            get { return invoiceId; }
            set
            {
                if (invoiceId != value)
                {
                    invoiceId = value;
                    OnPropertyChanged(nameof(InvoiceId));
                }
            }
        }
        private int invoiceId;

        /// <summary>
        /// Left out of JSON, so serializing a line does not pull in its parent invoice.
        /// </summary>
        [JsonIgnore]
        public virtual Invoice Invoice
        {
            get { return invoice; }
            set
            {
                // Object.Equals handles a null on either side, so setting null over null raises
                // nothing.
                if (!Object.Equals(invoice, value))
                {
                    invoice = value;
                    OnPropertyChanged(nameof(Invoice));
                }
            }
        }
        private Invoice invoice;

        public int LineNo
        {
            get { return lineNo; }
            set
            {
                if (lineNo != value)
                {
                    lineNo = value;
                    OnPropertyChanged(nameof(LineNo));
                }
            }
        }
        private int lineNo;

        public int? ItemId
        {
            get { return itemId; }
            set
            {
                if (!Object.Equals(itemId, value))
                {
                    itemId = value;
                    OnPropertyChanged(nameof(ItemId));
                }
            }
        }
        private int? itemId;

        [JsonIgnore]
        public virtual Item SellItem
        {
            get { return sellItem; }
            set
            {
                if (!Object.Equals(sellItem, value))
                {
                    sellItem = value;
                    OnPropertyChanged(nameof(SellItem));
                }
            }
        }
        private Item sellItem;

        public int? MeasureUnitId
        {
            get { return measureUnitId; }
            set
            {
                if (!Object.Equals(measureUnitId, value))
                {
                    measureUnitId = value;
                    OnPropertyChanged(nameof(MeasureUnitId));
                }
            }
        }
        private int? measureUnitId;

        public string Notes
        {
            get { return notes; }
            set
            {
                // string.Equals here is ordinal and case-sensitive, so a change of letter case
                // counts as a change.
                if (!string.Equals(notes, value))
                {
                    notes = value;
                    OnPropertyChanged(nameof(Notes));
                }
            }
        }
        private string notes;


        [JsonIgnore]
        public virtual MeasureUnit MeasureUnit
        {
            get { return measureUnit; }
            set
            {
                if (!Object.Equals(measureUnit, value))
                {
                    measureUnit = value;
                    OnPropertyChanged(nameof(MeasureUnit));
                }
            }
        }
        private MeasureUnit measureUnit;

        /// <summary>
        /// Min(0) is only checked when the model is validated; the setter itself accepts negative
        /// values.
        /// </summary>
        [Min(0)]
        public virtual decimal Quantity
        {
            get { return quantity; }
            set
            {
                if (!EqualityComparer<decimal>.Default.Equals(quantity, value))
                {
                    quantity = value;
                    // TotalNetSum has no setter of its own, so bindings to it only refresh through
                    // this notification and the one in Amount.
                    OnPropertyChanged(nameof(TotalNetSum));
                    OnPropertyChanged(nameof(Quantity));
                }
            }
        }
        private decimal quantity;

        public virtual decimal UnitPrice
        {
            get { return unitPrice; }
            set
            {
                if (!EqualityComparer<decimal>.Default.Equals(unitPrice, value))
                {
                    unitPrice = value;
                    OnPropertyChanged(nameof(UnitPrice));
                }
            }
        }
        private decimal unitPrice;


        public virtual decimal DiscountPct
        {
            get { return discountPct; }
            set
            {
                if (!EqualityComparer<decimal>.Default.Equals(discountPct, value))
                {
                    discountPct = value;
                    OnPropertyChanged(nameof(DiscountPct));
                }
            }
        }
        private decimal discountPct;

        /// <summary>
        /// Set by the calculation as VAT on one unit's Amount, not on the whole quantity.
        /// </summary>
        public decimal? VatAmount
        {
            get { return vatAmount; }
            set
            {
                if (!Object.Equals(vatAmount, value))
                {
                    vatAmount = value;
                    OnPropertyChanged(nameof(VatAmount));
                }
            }
        }
        private decimal? vatAmount;

        public virtual decimal? VatRate
        {
            get { return vatRate; }
            set
            {
                if (!Object.Equals(vatRate, value))
                {
                    vatRate = value;
                    OnPropertyChanged(nameof(VatRate));
                }
            }
        }
        private decimal? vatRate;

        /// <summary>
        /// Net price of one unit after discount, written by the calculation methods rather than
        /// entered directly.
        /// </summary>
        public virtual decimal Amount
        {
            get { return amount; }
            set
            {
                if (!EqualityComparer<decimal>.Default.Equals(amount, value))
                {
                    amount = value;
                    OnPropertyChanged(nameof(TotalNetSum));
                    OnPropertyChanged(nameof(Amount));
                }
            }
        }
        private decimal amount;

        [MaxLength(128)]
        [Required]
        public virtual string Name
        {
            get { return name; }
            set
            {
                if (!String.Equals(name, value))
                {
                    name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }
        private string name;

        [JsonIgnore]
        public bool IsLeasingAdditionalCost
        {
            get { return isLeasingAdditionalCost; }
            set
            {
                if (isLeasingAdditionalCost != value)
                {
                    isLeasingAdditionalCost = value;
                    OnPropertyChanged(nameof(IsLeasingAdditionalCost));
                }
            }
        }
        private bool isLeasingAdditionalCost;

        [JsonIgnore]
        public int? ServiceRenderedId
        {
            get { return serviceRenderedId; }
            set
            {
                if (!object.Equals(serviceRenderedId, value))
                {
                    serviceRenderedId = value;
                    OnPropertyChanged(nameof(ServiceRenderedId));
                }
            }
        }
        private int? serviceRenderedId;

        [JsonIgnore]
        public virtual ServiceRendered ServiceRendered
        {
            get { return serviceRendered; }
            set
            {
                if (!Object.Equals(serviceRendered, value))
                {
                    serviceRendered = value;
                    OnPropertyChanged(nameof(ServiceRendered));
                }
            }
        }
        private ServiceRendered serviceRendered;

        /// <summary>
        /// Computed by the database, so Entity Framework leaves it out of inserts and updates and
        /// reads the stored value back after saving.
        /// </summary>
        [MaxLength(128)]
        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return modifyUser; }
            set
            {
                if (!String.Equals(modifyUser, value))
                {
                    modifyUser = value;
                    OnPropertyChanged(nameof(ModifyUser));
                }
            }
        }
        private string modifyUser;

        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return modifyDate; }
            set
            {
                if (!Object.Equals(modifyDate, value))
                {
                    modifyDate = value;
                    OnPropertyChanged(nameof(ModifyDate));
                }
            }
        }
        private DateTime? modifyDate;

        /// <summary>
        /// Neither stored nor serialized, so after a reload or deserialization it holds only what
        /// the constructor set, which is true.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool Calculatable
        {
            get { return calculatable; }
            set
            {
                if(calculatable != value)
                {
                    calculatable = value;
                    OnPropertyChanged(nameof(Calculatable));
                }
            }
        }
        private bool calculatable;

        /// <summary>
        /// Per-unit price including VAT, equal to Amount plus VatAmount after a calculation.
        /// </summary>
        public decimal? GrossPrice
        {
            get { return grossPrice; }
            set
            {
                if (!Object.Equals(grossPrice, value))
                {
                    grossPrice = value;
                    OnPropertyChanged(nameof(GrossPrice));
                }
            }
        }
        private decimal? grossPrice;

        [NotMapped]
        [JsonIgnore]
        public decimal TotalNetSum { get { return this.Amount * this.Quantity; } }

        /// <summary>
        /// Standard calculation that subtracts the discount. For example, UnitPrice 100,
        /// DiscountPct 10 and VatRate 20 give Amount 90, VatAmount 18 and GrossPrice 108.
        /// </summary>
        public void Calculate()
        {
            if (!Calculatable)
            {
                return;
            }

            // DiscountPct is a percentage, so it is divided by 100 before being taken from one; a
            // DiscountPct of 100 gives Amount 0.
            Amount = Math.Round(UnitPrice * (Decimal.One- ( DiscountPct/(new decimal(100)))), 6, MidpointRounding.AwayFromZero);

            // A null VatRate counts as zero, so VatAmount becomes 0 rather than null and
            // GrossPrice equals Amount.
            VatAmount = Math.Round(this.Amount * (VatRate.GetValueOrDefault()) / (new decimal(100)), 6, MidpointRounding.AwayFromZero);
            decimal tempVatAmount = VatAmount.HasValue ? VatAmount.Value : Decimal.Zero;

            GrossPrice = Math.Round(Amount + tempVatAmount, 6, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Bottom-up calculation that adds the discount share to the unit price. For example,
        /// UnitPrice 100, DiscountPct 10 and VatRate 20 give a share of 10, Amount 110, VatAmount
        /// 22 and GrossPrice 132.
        /// </summary>
        public void CalculateBottomUp()
        {
            if (!Calculatable)
            {
                return;
            }

            // A zero or negative DiscountPct gives a share of zero, so Amount is simply UnitPrice
            // rounded.
            decimal lineDis = this.DiscountPct > decimal.Zero ? (this.UnitPrice * (this.DiscountPct / (new decimal(100)))) : decimal.Zero;

            Amount = Math.Round(UnitPrice + lineDis, 6, MidpointRounding.AwayFromZero);

            VatAmount = Math.Round(this.Amount * (VatRate.GetValueOrDefault()) / (new decimal(100)), 6, MidpointRounding.AwayFromZero);
            decimal tempVatAmount = VatAmount.HasValue ? VatAmount.Value : Decimal.Zero;

            GrossPrice = Math.Round(Amount + tempVatAmount, 6, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// companyId and context are used only for the tag discount lookup. A nonzero DiscountPct
        /// is always kept; otherwise the tag discount wins over the company discount. For example,
        /// with DiscountPct 0, a tag discount of 5 and a company discount of 10, DiscountPct
        /// becomes 5. The discount is assigned even when Calculatable is false, although the
        /// calculation that follows then does nothing.
        /// </summary>
        public void Calculate(int companyId, CompanyFinance finance, WellaVoDbContext context)
        {
            decimal? companyDiscount = null;
            if(finance != null && finance.Discount.HasValue)
            {
                // Convert.ToDecimal turns the finance discount value into a decimal, whatever
                // numeric type that property has.
                companyDiscount = Convert.ToDecimal(finance.Discount.Value);
            }
            decimal? tagItemDiscount = null;
            // Without an ItemId no tag lookup is made, so only the company discount can apply.
            if (ItemId != null)
            {
                tagItemDiscount = GetDiscountForTag(ItemId, context, companyId);
            }
            if (tagItemDiscount != null && DiscountPct == decimal.Zero)
            {
                DiscountPct = tagItemDiscount.Value;
            }
            else if (companyDiscount != null && DiscountPct == decimal.Zero)
            {
                DiscountPct = companyDiscount.Value;
            }
 
            // The bottom-up path needs all of these: a non-null SellItem in the Goods category, a
            // non-null finance, and a finance discount type equal to ButtomUpDiscountType. A null
            // SellItem, for example on a line with no item, takes the standard path.
            if ( SellItem!=null && SellItem.CategoryId == EnumConstants.Goods.Id && finance != null && finance.DiscountTypeId!=null && finance.DiscountTypeId.Value== EnumConstants.ButtomUpDiscountType.Id)
            {
                CalculateBottomUp();
            }
            else
            {
                Calculate();
            }
        }

        /// <summary>
        /// Returns a one-line text of the main fields, with "null" for empty nullable ids and the
        /// VAT rate. VatAmount and GrossPrice are not included, a null Name or Notes shows as empty
        /// text, and the result ends with ", ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder strRet = new StringBuilder(string.Empty);
            strRet.Append("Id:" + Id.ToString() + ", ");
            strRet.Append("InvoiceId:" + InvoiceId.ToString() + ", ");
            strRet.Append("LineNo:" + LineNo.ToString() + ", ");
            strRet.Append("ItemId:" + (ItemId != null ? ItemId.Value.ToString() : "null") + ", ");
            strRet.Append("MeasureUnitId:" + (MeasureUnitId != null ? MeasureUnitId.Value.ToString() : "null") + ", ");
            strRet.Append("Quantity:" + Quantity.ToString() + ", ");
            strRet.Append("UnitPrice:" + UnitPrice.ToString() + ", ");
            strRet.Append("DiscountPct:" + DiscountPct.ToString() + ", ");
            strRet.Append("VatRate:" + (VatRate != null ? VatRate.Value.ToString() : "null") + ", ");
            strRet.Append("Amount:" + Amount.ToString() + ", ");
            strRet.Append("Name:" + Name + ", ");
            strRet.Append("ServiceRenderedId:" + (ServiceRenderedId != null ? ServiceRenderedId.Value.ToString() : "null") + ", ");
            strRet.Append("Notes:" + Notes + ", ");
            return strRet.ToString();
        }

        /// <summary>
        /// The attribute applies to the event's backing field, so the subscriber list is skipped by
        /// serializers that honor NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a derived class can override it to react to any property change. The handler
        /// is copied to a local first, so a subscriber removed on another thread between the null
        /// check and the call cannot leave a null to invoke.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
