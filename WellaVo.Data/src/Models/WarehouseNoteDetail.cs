/*
 * Entity holding a warehouse note's order number, date, supplier and client names, who received
 * and who delivered it, a free-text status and an integer note type. Every setter compares the
 * incoming value with its backing field and calls OnPropertyChanged with the property name only
 * when the value really changes. Strings compare ordinally, so an edit that changes only letter
 * case still counts as a change.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
  public class WarehouseNoteDetail : EntityBase, INotifyPropertyChanged
  {
    int _Id;

       /// <summary>
       /// The database generates this key on insert; until the note is saved it stays 0.
       /// </summary>
       [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id
    {
      get { return _Id; }
      set
      {
        if (_Id != value)
        {
          _Id = value;
          OnPropertyChanged("Id");
        }
      }
    }

    String _OrderNumber;

       /// <summary>
       /// Under validation, Required rejects null, empty or whitespace-only order numbers; no
       /// length limit is declared.
       /// </summary>
       [Required]
        public String OrderNumber
    {
      get { return _OrderNumber; }
      set
      {
        if (!String.Equals(_OrderNumber, value, StringComparison.Ordinal))
        {
          _OrderNumber = value;
          OnPropertyChanged("OrderNumber");
        }
      }
    }

    DateTime _Date;

       [Required]
        public DateTime Date
    {
      get { return _Date; }
      set
      {
        if (!object.Equals(_Date, value))
        {
          _Date = value;
          OnPropertyChanged("Date");
        }
      }
    }

    String _SupplierName;

       public String SupplierName
    {
      get { return _SupplierName; }
      set
      {
        // Supplier and client names are optional and have no declared length; clearing a name from
        // text to null counts as a change and notifies.
        if (!String.Equals(_SupplierName, value, StringComparison.Ordinal))
        {
          _SupplierName = value;
          OnPropertyChanged("SupplierName");
        }
      }
    }

    String _ClientName;

       public String ClientName
    {
      get { return _ClientName; }
      set
      {
        if (!String.Equals(_ClientName, value, StringComparison.Ordinal))
        {
          _ClientName = value;
          OnPropertyChanged("ClientName");
        }
      }
    }

    String _ReceivedBy;

       public String ReceivedBy
    {
      get { return _ReceivedBy; }
      set
      {
        if (!String.Equals(_ReceivedBy, value, StringComparison.Ordinal))
        {
          _ReceivedBy = value;
          OnPropertyChanged("ReceivedBy");
        }
      }
    }

    String _DeliveredBy;

       public String DeliveredBy
    {
      get { return _DeliveredBy; }
      set
      {
        if (!String.Equals(_DeliveredBy, value, StringComparison.Ordinal))
        {
          _DeliveredBy = value;
          OnPropertyChanged("DeliveredBy");
        }
      }
    }

    String _Status;

       /// <summary>
       /// Status is free text compared ordinally, so "Open" and "open" are stored as different
       /// values.
       /// </summary>
       public String Status
    {
      get { return _Status; }
      set
      {
        if (!String.Equals(_Status, value, StringComparison.Ordinal))
        {
          _Status = value;
          OnPropertyChanged("Status");
        }
      }
    }

    int _NoteType;

       /// <summary>
       /// An int with no declared range; assigning the value it already holds raises nothing.
       /// </summary>
       public int NoteType
    {
      get { return _NoteType; }
      set
      {
        if (_NoteType != value)
        {
          _NoteType = value;
          OnPropertyChanged("NoteType");
        }
      }
    }

    [field: NonSerializedAttribute]
       public event PropertyChangedEventHandler PropertyChanged;

       public WarehouseNoteDetail()
    {}

       /// <summary>
       /// A subclass can override this to intercept every notification raised by the setters.
       /// </summary>
       public virtual void OnPropertyChanged(String propertyName)
    {
      // The local copy guards against the last handler unsubscribing between the null check and
      // the invocation.
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
