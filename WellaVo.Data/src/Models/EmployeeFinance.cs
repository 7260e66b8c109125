/*
 * Holds one bank record for an employee, BIC and IBAN, valid over an optional FromDate to ThruDate
 * span, linked both by EmployeeId and by a JSON-ignored Employee reference. The id and the
 * reference are independent fields, so setting one does not update the other, and nothing here
 * checks that FromDate precedes ThruDate. Setters store and notify only when the value changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class EmployeeFinance : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _bic;
        private Employee _employee;
        private int _employeeId;
        private DateTime? _fromDate;
        private string _iban;
        private DateTime? _thruDate;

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

        public string Bic
        {
            get { return this._bic; }
            set
            {
                if (string.Equals(this._bic, value, StringComparison.Ordinal))
                    return;
                this._bic = value;
                this.OnPropertyChanged(nameof(Bic));
            }
        }

        /// <summary>
        /// Excluded from JSON, so serialized output carries the employee link through EmployeeId
        /// alone.
        /// </summary>
        [JsonIgnore]
        public virtual Employee Employee
        {
            get { return this._employee; }
            set
            {
                // Static Equals: null against null is unchanged, null against an instance is a
                // change, and two instances are compared by Employee's own Equals.
                if (Equals(this._employee, value))
                    return;
                this._employee = value;
                this.OnPropertyChanged(nameof(Employee));
            }
        }

        public int EmployeeId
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

        public DateTime? FromDate
        {
            get { return this._fromDate; }
            set
            {
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public string Iban
        {
            get { return this._iban; }
            set
            {
                // Ordinal and exact: an IBAN written with spaces and the same IBAN without them
                // are different strings and raise the event; no format check is made.
                if (string.Equals(this._iban, value, StringComparison.Ordinal))
                    return;
                this._iban = value;
                this.OnPropertyChanged(nameof(Iban));
            }
        }

        /// <summary>
        /// Both dates are nullable, so an open span can leave either end null; assigning null over
        /// null raises nothing.
        /// </summary>
        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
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
