/*
 * Models a sheet header with a key, a number, a date, a cancelled flag and an entered-by text. It
 * links to an employee, a warehouse and a collection of StockTakeSheetLine rows. Each link is held
 * twice, as an id field and as a virtual navigation object. These are separate fields, and setting
 * one never updates the other, so callers keep them in step. Navigation members carry JsonIgnore,
 * so Newtonsoft writes only scalar values and ids. Every setter raises PropertyChanged only when
 * its value actually changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class StockTakeSheet : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _cancelled;
        private DateTime? _date;
        private Employee _employee;
        private int? _employeeId;
        private string _enteredBy;
        private string _no;
        private ObservableCollection<StockTakeSheetLine> _stockTakeSheetLines;
        private Warehouse _warehouse;
        private int _warehouseId;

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

        public bool Cancelled
        {
            get { return this._cancelled; }
            set
            {
                if (this._cancelled == value)
                    return;
                this._cancelled = value;
                this.OnPropertyChanged(nameof(Cancelled));
            }
        }

        /// <summary>
        /// Nullable DateTime == compares ticks only and ignores Kind. A Utc value with the same
        /// ticks as the stored Local one returns early, and the old Kind stays. Null to a date
        /// raises Date.
        /// </summary>
        public DateTime? Date
        {
            get { return this._date; }
            set
            {
                if (this._date == value)
                    return;
                this._date = value;
                this.OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// JsonIgnore leaves the employee object out of Newtonsoft output; only EmployeeId is
        /// written.
        /// </summary>
        [JsonIgnore]
        public virtual Employee Employee
        {
            get { return this._employee; }
            set
            {
                // The static Equals returns true when both are null or are the same reference, and
                // otherwise defers to Employee's own Equals. Being virtual lets a proxy subclass
                // override this property, which EF lazy loading relies on.
                if (Equals(this._employee, value))
                    return;
                this._employee = value;
                this.OnPropertyChanged(nameof(Employee));
            }
        }

        /// <summary>
        /// EmployeeId is nullable, so a sheet may have no employee. WarehouseId below is a plain
        /// int that reads 0 until set.
        /// </summary>
        public int? EmployeeId
        {
            get { return this._employeeId; }
            set
            {
                if (this._employeeId == value)
                    return;
                this._employeeId = value;
                this.OnPropertyChanged(nameof(EmployeeId));
            }
        }

        public string EnteredBy
        {
            get { return this._enteredBy; }
            set
            {
                if (string.Equals(this._enteredBy, value, StringComparison.Ordinal))
                    return;
                this._enteredBy = value;
                this.OnPropertyChanged(nameof(EnteredBy));
            }
        }

        public string No
        {
            get { return this._no; }
            set
            {
                if (string.Equals(this._no, value, StringComparison.Ordinal))
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        /// <summary>
        /// Serializing this collection would reach each StockTakeSheetLine, whose StockSheet points
        /// back to this sheet. Ignoring both ends stops Newtonsoft from walking that loop, which it
        /// rejects by default.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<StockTakeSheetLine> StockTakeSheetLines
        {
            get { return this._stockTakeSheetLines; }
            set
            {
                // ObservableCollection does not override Equals, so this compares references. Only
                // assigning a different collection instance raises StockTakeSheetLines. Adding or
                // removing lines raises the collection's own CollectionChanged, not this object's
                // PropertyChanged.
                if (Equals(this._stockTakeSheetLines, value))
                    return;
                this._stockTakeSheetLines = value;
                this.OnPropertyChanged(nameof(StockTakeSheetLines));
            }
        }

        [JsonIgnore]
        public virtual Warehouse Warehouse
        {
            get { return this._warehouse; }
            set
            {
                // Assigning a Warehouse does not set WarehouseId, so a new link needs both set.
                if (Equals(this._warehouse, value))
                    return;
                this._warehouse = value;
                this.OnPropertyChanged(nameof(Warehouse));
            }
        }

        public int WarehouseId
        {
            get { return this._warehouseId; }
            set
            {
                if (this._warehouseId == value)
                    return;
                this._warehouseId = value;
                this.OnPropertyChanged(nameof(WarehouseId));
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
