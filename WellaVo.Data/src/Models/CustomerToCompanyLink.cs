/*
 * Ties a customer company to a company for a period that starts at FromDate and may end at
 * ThruDate, with an optional employee. Customer and Company are both of type Company and each has
 * its own Id, so the link connects two records of the same type. Setters ignore unchanged values
 * and otherwise store the value and raise PropertyChanged. References are skipped by JSON, leaving
 * the Ids and dates.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CustomerToCompanyLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _company;
        private int _companyId;
        /// <summary>
        /// Customer is a separate field of the same type as Company; the setters do not stop both
        /// from holding the same instance.
        /// </summary>
        private Company _customer;
        private int _customerId;
        private Employee _employee;
        /// <summary>
        /// EmployeeId is nullable, so a link can exist with no employee, while CompanyId and
        /// CustomerId hold 0 when unset.
        /// </summary>
        private int? _employeeId;
        private DateTime _fromDate;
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

        [JsonIgnore]
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
                if (Equals(this._company, value))
                    return;
                this._company = value;
                this.OnPropertyChanged(nameof(Company));
            }
        }

        public int CompanyId
        {
            get { return this._companyId; }
            set
            {
                if (this._companyId == value)
                    return;
                this._companyId = value;
                this.OnPropertyChanged(nameof(CompanyId));
            }
        }

        [JsonIgnore]
        public virtual Company Customer
        {
            get { return this._customer; }
            set
            {
                if (Equals(this._customer, value))
                    return;
                this._customer = value;
                this.OnPropertyChanged(nameof(Customer));
            }
        }

        public int CustomerId
        {
            get { return this._customerId; }
            set
            {
                if (this._customerId == value)
                    return;
                this._customerId = value;
                this.OnPropertyChanged(nameof(CustomerId));
            }
        }

        [JsonIgnore]
        public virtual Employee Employee
        {
            get { return this._employee; }
            set
            {
                if (Equals(this._employee, value))
                    return;
                this._employee = value;
                this.OnPropertyChanged(nameof(Employee));
            }
        }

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

        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                // Compared by ticks alone, so the same instant given with another DateTimeKind is
                // treated as unchanged.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // Null to a date raises the event; the setter does not compare ThruDate with
                // FromDate, so an end before the start is stored as given.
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
            // Invoked only after the field is written, so a handler that reads the property sees
            // the new value.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
