/*
 * Holds one credit-note line as a change-notifying entity. It links the line to its credit note,
 * an item, a measure unit and a rendered service, and carries the quantity and pricing inputs.
 * Calculate turns UnitPrice, DiscountPct and VatRate into the per-unit net Amount, VatAmount and
 * GrossPrice, each rounded to six decimals, and TotalNetSum multiplies Amount by Quantity. Every
 * setter returns early when the value is unchanged and otherwise raises PropertyChanged, so bound
 * views refresh only on real changes. Calculate reads whatever inputs are set at that moment, so
 * assign them first; it does nothing while Calculatable is false.
 */
using DataAnnotationsExtensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Derives from SalesDocumentBase and raises PropertyChanged through its own OnPropertyChanged
    /// below.
    /// </summary>
    public class CreditNoteLine : SalesDocumentBase, System.ComponentModel.INotifyPropertyChanged
    {
        private int _id;
        private int _creditNoteId;
        private CreditNote _creditNote;
        private int _lineNo;
        private int? _itemId;
        private Item _sellItem;
        private int? _measureUnitId;
        private MeasureUnit _measureUnit;
        private string _notes;
        private decimal _quantity;
        private decimal _unitPrice;
        private decimal _discountPct;
        private decimal? _vatAmount;
        private decimal? _vatRate;
        private decimal _amount;
        private string _name;
        private string _modifyUser;
        private DateTime? _modifyDate;
        private int? _serviceRenderedId;
        private ServiceRendered _serviceRendered;
        private bool _calculatable;
        private decimal? _grossPrice;

        public CreditNoteLine()
        {
             // Calculation is on for every new instance. Setting Calculatable to false turns
             // Calculate into a no-op, so Amount, VatAmount and GrossPrice keep whatever values
             // were assigned directly.
             Calculatable = true;
        }
        #region Properties

        /// <summary>
        /// Identity means the database assigns the key on insert, so a line that has not been saved
        /// keeps the default 0.
        /// </summary>
        [Key, Required, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                  OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Required on a non-nullable int is met by any value, 0 included. Validation therefore
        /// does not by itself show that a credit note has been set.
        /// </summary>
        [Required]
        public int CreditNoteId
        {
            get { return _creditNoteId; }
            set
            {
                if (_creditNoteId == value) return;
                _creditNoteId = value;
                  OnPropertyChanged("CreditNoteId");
            }
        }

        public virtual CreditNote CreditNote
        {
            get { return _creditNote; }
            set
            {
                // Static object.Equals treats the same instance, null to null, or an Equals
                // override reporting equality as no change, and none of these raises a
                // notification.
                if (Equals(_creditNote, value)) return;
                _creditNote = value;
                  OnPropertyChanged("CreditNote");
            }
        }

        public int LineNo
        {
            get { return _lineNo; }
            set
            {
                if (_lineNo == value) return;
                _lineNo = value;
                  OnPropertyChanged("LineNo");
            }
        }

        public int? ItemId
        {
            get { return _itemId; }
            set
            {
                if (_itemId == value) return;
                _itemId = value;
                 OnPropertyChanged("ItemId");
            }
        }

        public virtual Item SellItem
        {
            get { return _sellItem; }
            set
            {
                if (Equals(_sellItem, value)) return;
                _sellItem = value;
                OnPropertyChanged("SellItem");
            }
        }

        public int? MeasureUnitId
        {
            get { return _measureUnitId; }
            set
            {
                if (_measureUnitId == value) return;
                _measureUnitId = value;
                OnPropertyChanged("MeasureUnitId");
            }
        }

        public virtual MeasureUnit MeasureUnit
        {
            get { return _measureUnit; }
            set
            {
                if (Equals(@_measureUnit, value)) return;
                _measureUnit = value;
                OnPropertyChanged("MeasureUnit");
            }
        }

        
        public string Notes
        {
            get { return _notes; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as a change
                // and notifies.
                if (string.Equals(_notes, value, StringComparison.Ordinal)) return;
                _notes = value;
                OnPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// Min(0) is only checked when the entity is validated. The setter itself accepts negative
        /// values.
        /// </summary>
        [Min(0)]
        public virtual decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity == value) return;
                _quantity = value;
                 // TotalNetSum has no setter and is derived from Quantity, so bindings on it are
                 // told here to read it again.
                 OnPropertyChanged("TotalNetSum");
                 OnPropertyChanged("Quantity");
            }
        }

        [Min(0)]
        public virtual decimal UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                // Changing UnitPrice does not recalculate anything; Amount keeps its old value
                // until Calculate runs.
                if (_unitPrice == value) return;
                _unitPrice = value;
                OnPropertyChanged("UnitPrice");
            }
        }

        /// <summary>
        /// Calculate divides by 100, so 15 means a 15% discount. A value above 100 makes Amount
        /// negative, and the Min(0) rule on Amount then rejects it at validation.
        /// </summary>
        [Min(0)]
        public virtual decimal DiscountPct
        {
            get { return _discountPct; }
            set
            {
                if (_discountPct == value) return;
                _discountPct = value;
                 OnPropertyChanged("DiscountPct");
            }
        }

        public decimal? VatAmount
        {
            get { return _vatAmount; }
            set
            {
                if (_vatAmount == value) return;
                _vatAmount = value;
                OnPropertyChanged("VatAmount");
            }
        }

        /// <summary>
        /// A percentage, such as 20 for 20%. Calculate treats null as 0, so it writes a VatAmount
        /// of 0 rather than null.
        /// </summary>
        public virtual decimal? VatRate
        {
            get   { return _vatRate; }
            set
            {
                if (_vatRate == value) return;
                _vatRate = value;
                OnPropertyChanged("VatRate");
            }
        }

        /// <summary>
        /// After Calculate this is the discounted net price of one unit, not the line total.
        /// TotalNetSum applies Quantity.
        /// </summary>
        [Min(0)]
        public virtual decimal Amount
        {
            get { return _amount; }
            set
            {
                if (_amount == value) return;
                _amount = value;
                OnPropertyChanged("TotalNetSum");
                OnPropertyChanged("Amount");
            }
        }

        [System.ComponentModel.DataAnnotations.Required]
        [MaxLength(128)]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Computed means the database fills this audit column. Entity Framework does not write
        /// values set here and reads the stored value back after saving.
        /// </summary>
        [MaxLength(128), DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get => _modifyUser;
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal)) return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _modifyDate;
            set
            {
                if (_modifyDate == value) return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }

        public int? ServiceRenderedId
        {
            get { return _serviceRenderedId; }
            set
            {
                if (_serviceRenderedId == value) return;
                _serviceRenderedId = value;
                OnPropertyChanged("ServiceRenderedId");
            }
        }

        public virtual ServiceRendered ServiceRendered
        {
            get { return _serviceRendered; }
            set
            {
                if (Equals(_serviceRendered, value)) return;
                _serviceRendered = value;
                OnPropertyChanged("ServiceRendered");
            }
        }

        /// <summary>
        /// NotMapped, so the flag is not stored. Every instance, new or loaded, starts with the
        /// constructor default of true.
        /// </summary>
        [NotMapped]
        public bool Calculatable
        {
            get { return _calculatable; }
            set
            {
                if (_calculatable == value) return;
                _calculatable = value;
                OnPropertyChanged("Calculatable");
            }
        }

        /// <summary>
        /// The per-unit price including VAT, which Calculate writes as Amount plus VatAmount.
        /// </summary>
        public decimal? GrossPrice
        {
            get { return _grossPrice; }
            set
            {
                if (_grossPrice == value) return;
                _grossPrice = value;
                OnPropertyChanged("GrossPrice");
            }
        }

        /// <summary>
        /// Not stored and not rounded. Amount 85 with Quantity 3 gives 255.
        /// </summary>
        [NotMapped]
        public decimal TotalNetSum => Amount * Quantity;

        #region Calculation
        /// <summary>
        /// Worked example: UnitPrice 100, DiscountPct 15 and VatRate 20 give Amount 100 × 0.85 =
        /// 85, VatAmount 85 × 20 / 100 = 17 and GrossPrice 102. Each step rounds to six decimals
        /// with midpoints away from zero, so 0.0000005 becomes 0.000001. Each later step uses the
        /// value already rounded. Quantity is not used here.
        /// </summary>
        public void Calculate()
        {
            if (!Calculatable) return;
            // The order matters: VatAmount is derived from the new Amount, and GrossPrice from
            // both. Each assignment goes through its setter and notifies only when the value
            // changes.
            Amount = Math.Round((UnitPrice) * (1 - (DiscountPct / 100)), 6,
                MidpointRounding.AwayFromZero);
            VatAmount = Math.Round((Amount * (VatRate ?? 0) / 100), 6,
                MidpointRounding.AwayFromZero);

            // Falls back to 0 so that the sum below never adds a null.
            var vatAmt = VatAmount ?? 0;

            GrossPrice = Math.Round((Amount + vatAmt), 6,
                MidpointRounding.AwayFromZero);
        }
        #endregion

        #endregion

        #region PropertyChange
        /// <summary>
        /// The event's backing field is left out of binary serialization, so attached handlers are
        /// not serialized with the entity.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so a derived class can change how notifications are raised. With no handler
        /// attached, it raises nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
