/*
 * Describes a stock item as an entity that reports its own edits. Every setter compares the
 * incoming value with its private field and, only when they differ, stores it and raises
 * PropertyChanged through OnPropertyChanged. The related Supplier, VatRate and MeasureUnit objects
 * are paired with numeric ids. Since those objects and WarehouseLinks are JsonIgnore, JSON output
 * carries only the ids. UniqueIdentifier is kept out of the database mapping but is still
 * serialized. Stock quantities, dates and flags are stored as given, with no range or cross-field
 * check.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Item : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _barCode;
        private string _bookKeeperNo;
        private int _categoryId;
        private string _code;
        private string _description;
        private DateTime? _eolDate;
        private string _externalCode;
        private decimal? _fillUpTo;
        private decimal? _inStock;
        private DateTime? _introductionDate;
        private string _invoiceNotes;
        private bool _isActive;
        private bool _isReserved;
        private bool _isSystem;
        private MeasureUnit _measureUnit;
        private int? _measureUnitId;
        private decimal? _minimumStock;
        private string _name;
        private Guid? _resourceGuid;
        private Company _supplier;
        private int _supplierId;
        private string _uniqueIdentifier;
        private VatRate _vatRate;
        private int _vatRateId;
        private ObservableCollection<ItemWarehouseCellLink> _warehouseLinks;

        /// <summary>
        /// Identity key: the database assigns the number on insert, so a new item holds 0 until it
        /// is saved.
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

        public string BarCode
        {
            get { return this._barCode; }
            set
            {
                // The ordinal comparison is case-sensitive. Changing "abc" to "ABC" stores the
                // value and raises the event, null to null is silent, and null to an empty string
                // raises.
                if (string.Equals(this._barCode, value, StringComparison.Ordinal))
                    return;
                this._barCode = value;
                this.OnPropertyChanged(nameof(BarCode));
            }
        }

        public string BookKeeperNo
        {
            get { return this._bookKeeperNo; }
            set
            {
                if (string.Equals(this._bookKeeperNo, value, StringComparison.Ordinal))
                    return;
                this._bookKeeperNo = value;
                this.OnPropertyChanged(nameof(BookKeeperNo));
            }
        }

        public int CategoryId
        {
            get { return this._categoryId; }
            set
            {
                if (this._categoryId == value)
                    return;
                this._categoryId = value;
                this.OnPropertyChanged(nameof(CategoryId));
            }
        }

        public string Code
        {
            get { return this._code; }
            set
            {
                if (string.Equals(this._code, value, StringComparison.Ordinal))
                    return;
                this._code = value;
                this.OnPropertyChanged(nameof(Code));
            }
        }

        public string Description
        {
            get { return this._description; }
            set
            {
                if (string.Equals(this._description, value, StringComparison.Ordinal))
                    return;
                this._description = value;
                this.OnPropertyChanged(nameof(Description));
            }
        }

        public DateTime? EolDate
        {
            get { return this._eolDate; }
            set
            {
                // Lifted DateTime? equality makes null to null silent and null to a date a change.
                // Two dates with the same ticks but a different Kind count as equal, so the old
                // Kind stays.
                if (this._eolDate == value)
                    return;
                this._eolDate = value;
                this.OnPropertyChanged(nameof(EolDate));
            }
        }

        public string ExternalCode
        {
            get { return this._externalCode; }
            set
            {
                if (string.Equals(this._externalCode, value, StringComparison.Ordinal))
                    return;
                this._externalCode = value;
                this.OnPropertyChanged(nameof(ExternalCode));
            }
        }

        /// <summary>
        /// Nullable decimal equality ignores scale, so setting 5.00 over a stored 5.0 raises
        /// nothing and keeps 5.0. Null against null is silent, while null against 0 raises.
        /// </summary>
        public decimal? FillUpTo
        {
            get { return this._fillUpTo; }
            set
            {
                if (this._fillUpTo == value)
                    return;
                this._fillUpTo = value;
                this.OnPropertyChanged(nameof(FillUpTo));
            }
        }

        /// <summary>
        /// Stock figures are plain nullable decimals. No setter checks InStock against MinimumStock
        /// or FillUpTo, and negative values are stored as given.
        /// </summary>
        public decimal? InStock
        {
            get { return this._inStock; }
            set
            {
                if (this._inStock == value)
                    return;
                this._inStock = value;
                this.OnPropertyChanged(nameof(InStock));
            }
        }

        public DateTime? IntroductionDate
        {
            get { return this._introductionDate; }
            set
            {
                if (this._introductionDate == value)
                    return;
                this._introductionDate = value;
                this.OnPropertyChanged(nameof(IntroductionDate));
            }
        }

        public string InvoiceNotes
        {
            get { return this._invoiceNotes; }
            set
            {
                if (string.Equals(this._invoiceNotes, value, StringComparison.Ordinal))
                    return;
                this._invoiceNotes = value;
                this.OnPropertyChanged(nameof(InvoiceNotes));
            }
        }

        public bool IsActive
        {
            get { return this._isActive; }
            set
            {
                if (this._isActive == value)
                    return;
                this._isActive = value;
                this.OnPropertyChanged(nameof(IsActive));
            }
        }

        public bool IsReserved
        {
            get { return this._isReserved; }
            set
            {
                if (this._isReserved == value)
                    return;
                this._isReserved = value;
                this.OnPropertyChanged(nameof(IsReserved));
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

        /// <summary>
        /// JsonIgnore keeps the related unit out of JSON, so MeasureUnitId is its only trace there.
        /// Being virtual, the property can be overridden by a subclass.
        /// </summary>
        [JsonIgnore]
        public virtual MeasureUnit MeasureUnit
        {
            get { return this._measureUnit; }
            set
            {
                // The static object.Equals counts two nulls or the same reference as equal and
                // otherwise lets the stored object's Equals decide. Whatever equality MeasureUnit
                // defines therefore controls whether this setter fires.
                if (Equals(this._measureUnit, value))
                    return;
                this._measureUnit = value;
                this.OnPropertyChanged(nameof(MeasureUnit));
            }
        }

        /// <summary>
        /// Nullable, so an item can carry no measure unit. SupplierId and VatRateId are plain ints
        /// and read 0 until they are set.
        /// </summary>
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

        public decimal? MinimumStock
        {
            get { return this._minimumStock; }
            set
            {
                if (this._minimumStock == value)
                    return;
                this._minimumStock = value;
                this.OnPropertyChanged(nameof(MinimumStock));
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
        /// Guid? equality compares the values, so assigning a new Guid equal to the stored one
        /// raises nothing.
        /// </summary>
        public Guid? ResourceGuid
        {
            get { return this._resourceGuid; }
            set
            {
                if (this._resourceGuid == value)
                    return;
                this._resourceGuid = value;
                this.OnPropertyChanged(nameof(ResourceGuid));
            }
        }

        /// <summary>
        /// Like MeasureUnit, the supplier object is left out of JSON and only SupplierId is
        /// written.
        /// </summary>
        [JsonIgnore]
        public virtual Company Supplier
        {
            get { return this._supplier; }
            set
            {
                if (Equals(this._supplier, value))
                    return;
                this._supplier = value;
                this.OnPropertyChanged(nameof(Supplier));
            }
        }

        public int SupplierId
        {
            get { return this._supplierId; }
            set
            {
                if (this._supplierId == value)
                    return;
                this._supplierId = value;
                this.OnPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary>
        /// NotMapped keeps this value out of the database mapping, so it lives only in memory and
        /// is empty on an item loaded from storage. It has no JsonIgnore, so it still appears in
        /// JSON output.
        /// </summary>
        [NotMapped]
        public string UniqueIdentifier
        {
            get { return this._uniqueIdentifier; }
            set
            {
                if (string.Equals(this._uniqueIdentifier, value, StringComparison.Ordinal))
                    return;
                this._uniqueIdentifier = value;
                this.OnPropertyChanged(nameof(UniqueIdentifier));
            }
        }

        /// <summary>
        /// The VAT rate object is skipped in JSON, and VatRateId carries the reference.
        /// </summary>
        [JsonIgnore]
        public virtual VatRate VatRate
        {
            get { return this._vatRate; }
            set
            {
                if (Equals(this._vatRate, value))
                    return;
                this._vatRate = value;
                this.OnPropertyChanged(nameof(VatRate));
            }
        }

        public int VatRateId
        {
            get { return this._vatRateId; }
            set
            {
                if (this._vatRateId == value)
                    return;
                this._vatRateId = value;
                this.OnPropertyChanged(nameof(VatRateId));
            }
        }

        /// <summary>
        /// Only replacing the collection instance raises PropertyChanged here. Adding or removing
        /// links inside the collection raises its own CollectionChanged instead. JsonIgnore keeps
        /// the links out of JSON.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<ItemWarehouseCellLink> WarehouseLinks
        {
            get { return this._warehouseLinks; }
            set
            {
                // ObservableCollection does not override Equals, so assigning a new collection
                // that holds the same links still counts as a change.
                if (Equals(this._warehouseLinks, value))
                    return;
                this._warehouseLinks = value;
                this.OnPropertyChanged(nameof(WarehouseLinks));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized applies to the event's delegate field, so handlers are not written when a
        /// formatter that honours that attribute serializes the item.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so outside code and subclasses can raise a notification under any
        /// name. With no subscribers, the null-conditional call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
