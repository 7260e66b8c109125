/*
 * Entity for a time slot that may belong to an employee and a company, bounded by FromDate and
 * ToDate, with a required status type, a customer-bookable flag, a recurrence flag and the slot's
 * calendar text. Each setter stores into its backing field and raises PropertyChanged through
 * OnPropertyChanged only when the value actually changes. Because EmployeeId and CompanyId are
 * nullable, a slot can have neither owner, and ids are set independently of their navigation
 * properties. ModifyUser and ModifyDate are left to the database to compute.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
  public class WorkTime : EntityBase, INotifyPropertyChanged
  {
    int _Id;

       /// <summary>
       /// No generation option is declared on this key.
       /// </summary>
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

    int? _EmployeeId;

       public int? EmployeeId
    {
      get { return _EmployeeId; }
      set
      {
        // Null means no employee; null to null is treated as no change and raises nothing.
        if (!object.Equals(_EmployeeId, value))
        {
          _EmployeeId = value;
          OnPropertyChanged("EmployeeId");
        }
      }
    }

    Employee _Employee;

       public virtual Employee Employee
    {
      get { return _Employee; }
      set
      {
        if (!object.Equals(_Employee, value))
        {
          _Employee = value;
          OnPropertyChanged("Employee");
        }
      }
    }

    int? _CompanyId;

       public int? CompanyId
    {
      get { return _CompanyId; }
      set
      {
        // Null means no company; a change between null and an id notifies like any other change.
        if (!object.Equals(_CompanyId, value))
        {
          _CompanyId = value;
          OnPropertyChanged("CompanyId");
        }
      }
    }

    Company _Company;

       public virtual Company Company
    {
      get { return _Company; }
      set
      {
        if (!object.Equals(_Company, value))
        {
          _Company = value;
          OnPropertyChanged("Company");
        }
      }
    }

    DateTime _FromDate;

       [Required]
        public DateTime FromDate
    {
      get { return _FromDate; }
      set
      {
        // DateTime equality compares ticks only, so re-assigning the same instant with a different
        // Kind keeps the stored value and its Kind.
        if (!object.Equals(_FromDate, value))
        {
          _FromDate = value;
          OnPropertyChanged("FromDate");
        }
      }
    }

    DateTime _ToDate;

       [Required]
        public DateTime ToDate
    {
      get { return _ToDate; }
      set
      {
        // ToDate is set on its own; this setter does not read or adjust FromDate.
        if (!object.Equals(_ToDate, value))
        {
          _ToDate = value;
          OnPropertyChanged("ToDate");
        }
      }
    }

    int _StatusTypeId;

       /// <summary>
       /// Required on a non-nullable int always passes validation, so an unset StatusTypeId of 0 is
       /// accepted.
       /// </summary>
       [Required]
    public int StatusTypeId
    {
      get { return _StatusTypeId; }
      set
      {
        if (_StatusTypeId != value)
        {
          _StatusTypeId = value;
          OnPropertyChanged("StatusTypeId");
        }
      }
    }

    CustomStatus _StatusType;

       public virtual CustomStatus StatusType
    {
      get { return _StatusType; }
      set
      {
        if (!object.Equals(_StatusType, value))
        {
          _StatusType = value;
          OnPropertyChanged("StatusType");
        }
      }
    }

    Boolean _BookableFromCustomer;

       /// <summary>
       /// Defaults to false on a new instance; the setter only notifies on a real flip.
       /// </summary>
       public Boolean BookableFromCustomer
    {
      get { return _BookableFromCustomer; }
      set
      {
        if (_BookableFromCustomer != value)
        {
          _BookableFromCustomer = value;
          OnPropertyChanged("BookableFromCustomer");
        }
      }
    }

    private Boolean _HasRecurrence;

    /// <summary>
    /// True if the time slot is repeated x times in the future.
    /// </summary>
    public Boolean HasRecurrence
    {
      get { return _HasRecurrence; }
      set
      {
        if (_HasRecurrence != value)
        {
          _HasRecurrence = value;
          OnPropertyChanged("HasRecurrence");
        }
      }
    }

    /// <summary>
    /// With Required and no MaxLength, validation rejects null, empty or whitespace-only text but
    /// sets no upper length.
    /// </summary>
    String _ICalFileContent;

    /// <summary>
    /// Content of a .ics file which represents the information in the object.
    /// </summary>
       [Required]
        public String ICalFileContent
    {
      get { return _ICalFileContent; }
      set
      {
        // Ordinal comparison means even a change in line endings alone counts as a new value and
        // notifies.
        if (!String.Equals(_ICalFileContent, value, StringComparison.Ordinal))
        {
          _ICalFileContent = value;
          OnPropertyChanged("ICalFileContent");
        }
      }
    }

    String _Note;

       /// <summary>
       /// Optional, so null passes validation, while text longer than 500 characters fails it.
       /// </summary>
       [MaxLength(500)]
        public String Note
    {
      get { return _Note; }
      set
      {
        if (!String.Equals(_Note, value, StringComparison.Ordinal))
        {
          _Note = value;
          OnPropertyChanged("Note");
        }
      }
    }

    String _ModifyUser;

       /// <summary>
       /// Computed means a store that honours the attribute fills this value on insert and update
       /// and does not write a value assigned here.
       /// </summary>
       [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
       [MaxLength(128)]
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
    /// The field: target keeps the subscriber list out of any serializer that honours
    /// NonSerialized.
    /// </summary>
    [field: NonSerializedAttribute]
       public event PropertyChangedEventHandler PropertyChanged;

       public WorkTime()
    {}

       public virtual void OnPropertyChanged(String propertyName)
    {
      // The local copy guards against a handler being removed between the null check and the call.
      var handler = PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
