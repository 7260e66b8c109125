/*
 * Represents a stored record tying one payment to an amount and date, with optional links to an
 * invoice and a credit note by id and navigation object. Each property setter compares the
 * incoming value with its backing field and raises PropertyChanged with the property name only
 * when they differ, so bound listeners hear about real changes only. ModifyUser and ModifyDate are
 * marked as database-computed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
public class PaymentLink : EntityBase, INotifyPropertyChanged
{
    [Key]
    public int Id
    {
        get
        {
            return _id;
        }
        set
        { if(_id!=value)
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }
    }

    /// <summary>
    /// Backing field read and written only through Id, so every change passes through the
    /// notification check.
    /// </summary>
    private int _id;

    public int PaymentId
    {
        get
        {
            return _paymentId;
        }
        set
        { if(_paymentId!=value)
            {
                _paymentId = value;
                OnPropertyChanged("PaymentId");
            }
        }
    }

    private int _paymentId;

    /// <summary>
    /// Being virtual, this navigation property can be overridden by a derived proxy type.
    /// </summary>
    public virtual Payment Payment
    {
        get
        {
            return _payment;
        }
        set
        { if(!object.Equals(_payment, value))
            {
                _payment = value;
                OnPropertyChanged("Payment");
            }
        }
    }

    private Payment _payment;

    public int? InvoiceId
    {
        get
        {
            return _invoiceId;
        }
        // Lifted nullable comparison: null versus 5 counts as a change, null versus null does not.
        set
        { if(_invoiceId!=value
)
            {
                _invoiceId = value;
                OnPropertyChanged("InvoiceId");
            }
        }
    }

    private int? _invoiceId;

    public virtual Invoice Invoice
    {
        get
        {
            return _invoice;
        }
        set
        { if(!object.Equals(_invoice, value))
            {
                _invoice = value;
                OnPropertyChanged("Invoice");
            }
        }
    }

    private Invoice _invoice;

    public int? CreditNoteId
    {
        get
        {
            return _creditNoteId;
        }
        set
        { if(_creditNoteId!=value
)
            {
                _creditNoteId = value;
                OnPropertyChanged("CreditNoteId");
            }
        }
    }

    private int? _creditNoteId;

    public virtual CreditNote CreditNote
    {
        get
        {
            return _creditNote;
        }
        set
        { if(!object.Equals(_creditNote, value))
            {
                _creditNote = value;
                OnPropertyChanged("CreditNote");
            }
        }
    }

	private CreditNote _creditNote;

    public decimal Amount
    {
        get
        {
            return _amount;
        }
        set
        { if(!EqualityComparer<decimal>.Default.Equals(_amount, value))
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }
    }

    private decimal _amount;

    public DateTime Date
    {
        get
        {
            return _date;
        }
        set
        { if(!EqualityComparer<DateTime>.Default.Equals(_date, value))
            {
                _date = value;
                OnPropertyChanged("Date");
            }
        }
    }

    private DateTime _date;

    /// <summary>
    /// Computed columns are left out of inserts and updates and their values are read back from the
    /// database after saving.
    /// </summary>
    [MaxLength(128)]
    [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
    public string ModifyUser
    {
        get
        {
            return _modifyUser;
        }
        set
        { if(!string.Equals(_modifyUser, value, StringComparison.Ordinal))
            {
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }
    }

	private string _modifyUser;

    [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
    public DateTime? ModifyDate
    {
        get
        {
            return _modifyDate;
        }
        set
        { if(!Nullable.Equals(_modifyDate, value))
            {
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
    }

	private DateTime? _modifyDate;

    /// <summary>
    /// The backing delegate field is excluded from serialization, so subscribers are not serialized
    /// with the entity.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    public virtual void OnPropertyChanged(string propertyName)
   {
      // Copying the delegate first means a subscriber removed after the null check cannot cause a
      // null invocation.
      PropertyChangedEventHandler eventHandler = this.PropertyChanged;
      if (eventHandler != null)
      {
         eventHandler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
}
}
