/*
 * Entity for one ledger entry tied to a goods note, an operation category, an optional item and
 * measure unit, and a currency, holding a unit price and separate debit and credit quantities.
 * Each property keeps its value in a private field and raises PropertyChanged through
 * OnPropertyChanged only when the new value differs, so repeated sets of the same value stay
 * silent. Scalar foreign-key ids sit beside virtual navigation properties as separate fields, and
 * setting one never updates the other. ModifyUser and ModifyDate are marked as computed by the
 * database.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
  public class WarehouseLedger : EntityBase, INotifyPropertyChanged
  {
    int _Id;

       /// <summary>
       /// Identity means the database generates this key on insert, so a new entry that has not
       /// been saved still holds 0.
       /// </summary>
       [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
    {
      get { return _Id; }
      set
      {
        // Non-nullable ids compare with != directly; nullable and reference values below go
        // through object.Equals, which treats two nulls as equal.
        if (_Id != value)
        {
          _Id = value;
          OnPropertyChanged("Id");
        }
      }
    }

    int _GoodsNoteId;

       /// <summary>
       /// Required on a non-nullable int is always satisfied, because the value is never null; an
       /// unset GoodsNoteId stays 0 and still validates.
       /// </summary>
       [Required]
        public int GoodsNoteId
    {
      get { return _GoodsNoteId; }
      set
      {
        if (_GoodsNoteId != value)
        {
          _GoodsNoteId = value;
          OnPropertyChanged("GoodsNoteId");
        }
      }
    }

    WarehouseGoodsNote _GoodsNote;

       public virtual WarehouseGoodsNote GoodsNote
    {
      get { return _GoodsNote; }
      set
      {
        // object.Equals on a navigation uses the referenced type's equality, which is by reference
        // unless that type overrides Equals.
        if (!object.Equals(_GoodsNote, value))
        {
          _GoodsNote = value;
          OnPropertyChanged("GoodsNote");
        }
      }
    }

    DateTime _EntryDate;

       [Required]
        public DateTime EntryDate
    {
      get { return _EntryDate; }
      set
      {
        // DateTime equality compares ticks only, so assigning the same instant with a different
        // Kind keeps the old value, including its Kind, and raises no event.
        if (!object.Equals(_EntryDate, value))
        {
          _EntryDate = value;
          OnPropertyChanged("EntryDate");
        }
      }
    }

    int _OperationId;

       [Required]
        public int OperationId
    {
      get { return _OperationId; }
      set
      {
        if (_OperationId != value)
        {
          _OperationId = value;
          OnPropertyChanged("OperationId");
        }
      }
    }

    Category _Operation;

       public virtual Category Operation
    {
      get { return _Operation; }
      set
      {
        if (!object.Equals(_Operation, value))
        {
          _Operation = value;
          OnPropertyChanged("Operation");
        }
      }
    }

    int? _ItemId;

       public int? ItemId
    {
      get { return _ItemId; }
      set
      {
        // Boxed comparison: null to null is no change, while null to 5 or 5 to null stores the
        // value and notifies.
        if (!object.Equals(_ItemId, value))
        {
          _ItemId = value;
          OnPropertyChanged("ItemId");
        }
      }
    }

    Item _Item;

       public virtual Item Item
    {
      get { return _Item; }
      set
      {
        if (!object.Equals(_Item, value))
        {
          _Item = value;
          OnPropertyChanged("Item");
        }
      }
    }

    String _Name;
    
       /// <summary>
       /// Under validation, Required rejects null, empty or whitespace-only names, and MaxLength
       /// caps them at 128 characters.
       /// </summary>
       [MaxLength(128)]
        [Required]
        public String Name
    {
      get { return _Name; }
      set
      {
        // Ordinal comparison is case-sensitive, so changing "box" to "Box" stores the new text and
        // notifies.
        if (!String.Equals(_Name, value, StringComparison.Ordinal))
        {
          _Name = value;
          OnPropertyChanged("Name");
        }
      }
    }

    int? _MeasureUnitId;

       public int? MeasureUnitId
    {
      get { return _MeasureUnitId; }
      set
      {
        if (!object.Equals(_MeasureUnitId, value))
        {
          _MeasureUnitId = value;
          OnPropertyChanged("MeasureUnitId");
        }
      }
    }

    MeasureUnit _MeasureUnit;

       public virtual MeasureUnit MeasureUnit
    {
      get { return _MeasureUnit; }
      set
      {
        if (!object.Equals(_MeasureUnit, value))
        {
          _MeasureUnit = value;
          OnPropertyChanged("MeasureUnit");
        }
      }
    }

    decimal _UnitPrice;

       [Required]
        public decimal UnitPrice
    {
      get { return _UnitPrice; }
      set
      {
        // Decimal equality is by value, not by scale: with 2.5 stored, assigning 2.50 counts as
        // equal, so 2.5 and its scale are kept and no event fires.
        if (!object.Equals(_UnitPrice, value))
        {
          _UnitPrice = value;
          OnPropertyChanged("UnitPrice");
        }
      }
    }

    /// <summary>
    /// Debit and credit quantities are two independent fields; neither setter reads or changes the
    /// other.
    /// </summary>
    decimal _QuantityDebit;

       [Required]
        public decimal QuantityDebit
    {
      get { return _QuantityDebit; }
      set
      {
        if (!object.Equals(_QuantityDebit, value))
        {
          _QuantityDebit = value;
          OnPropertyChanged("QuantityDebit");
        }
      }
    }

    decimal _QuantityCredit;

       [Required]
        public decimal QuantityCredit
    {
      get { return _QuantityCredit; }
      set
      {
        if (!object.Equals(_QuantityCredit, value))
        {
          _QuantityCredit = value;
          OnPropertyChanged("QuantityCredit");
        }
      }
    }

    int _CurrencyId;

       [Required]
        public int CurrencyId
    {
      get { return _CurrencyId; }
      set
      {
        if (_CurrencyId != value)
        {
          _CurrencyId = value;
          OnPropertyChanged("CurrencyId");
        }
      }
    }

    bool _Cancelled;

       public bool Cancelled
    {
      get { return _Cancelled; }
      set
      {
        // Setting this flag changes only this field; quantities and prices are left as they are.
        if (_Cancelled != value)
        {
          _Cancelled = value;
          OnPropertyChanged("Cancelled");
        }
      }
    }

    Currency _Currency;

       public virtual Currency Currency
    {
      get { return _Currency; }
      set
      {
        if (!object.Equals(_Currency, value))
        {
          _Currency = value;
          OnPropertyChanged("Currency");
        }
      }
    }

    String _ModifyUser;
    
       /// <summary>
       /// Computed means a store that honours the attribute fills this value on insert and update
       /// and does not write a value assigned here.
       /// </summary>
       [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public String ModifyUser
    {
      get { return _ModifyUser; }
      set
      {
        if (!String.Equals(_ModifyUser, value, StringComparison.Ordinal))
        {
          _ModifyUser = value;
          OnPropertyChanged("ModifyUser");
        }
      }
    }

    DateTime? _ModifyDate;

       [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
    {
      get { return _ModifyDate; }
      set
      {
        if (!object.Equals(_ModifyDate, value))
        {
          _ModifyDate = value;
          OnPropertyChanged("ModifyDate");
        }
      }
    }

    /// <summary>
    /// The field: target puts NonSerialized on the event's delegate field, so serializers that
    /// honour it skip the subscriber list.
    /// </summary>
    [field: NonSerializedAttribute]
       public event PropertyChangedEventHandler PropertyChanged;

       public WarehouseLedger()
    {}

       /// <summary>
       /// Virtual, so a subclass can intercept or extend every notification raised by the setters
       /// above.
       /// </summary>
       public virtual void OnPropertyChanged(String propertyName)
    {
      // Copying the delegate to a local first means that a handler removed between the null check
      // and the call cannot cause a NullReferenceException.
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
