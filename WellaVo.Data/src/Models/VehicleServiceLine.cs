/*
 * Stores one line of work under a vehicle service record: the employee, an optional customer, a
 * description, an optional time window, and the hours and kilometres involved. Every setter
 * compares the new value with the stored one and returns on equality. Otherwise it writes the
 * field before raising PropertyChanged with the property name. The Customer and Employee
 * references are excluded from JSON, so only CustomerId and EmployeeId are serialized alongside
 * the text fields. VehicleServiceId ties the line to its parent by id alone, with no reference
 * property.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleServiceLine : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _customer;
        /// <summary>
        /// CustomerId is nullable while EmployeeId is a plain int with 0 as its unset value.
        /// CustomerText is a separate string that no setter fills from Customer.
        /// </summary>
        private int? _customerId;
        private string _customerText;
        private string _description;
        private Employee _employee;
        private int _employeeId;
        private DateTime? _from;
        private double? _hours;
        private double? _kilometers;
        private DateTime? _to;
        private int _vehicleServiceId;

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
        public virtual Company Customer
        {
            get { return this._customer; }
            set
            {
                // object.Equals returns early for the same reference or two nulls, otherwise it
                // defers to the current customer's Equals; CustomerId is not touched.
                if (Equals(this._customer, value))
                    return;
                this._customer = value;
                this.OnPropertyChanged(nameof(Customer));
            }
        }

        public int? CustomerId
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

        public string CustomerText
        {
            get { return this._customerText; }
            set
            {
                if (string.Equals(this._customerText, value, StringComparison.Ordinal))
                    return;
                this._customerText = value;
                this.OnPropertyChanged(nameof(CustomerText));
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

        [JsonIgnore]
        public virtual Employee Employee
        {
            get { return this._employee; }
            set
            {
                // Same guard as Customer; setting Employee leaves EmployeeId as it was, so both
                // must be set for the reference and the id to agree.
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

        /// <summary>
        /// From and To are independent nullable times; neither setter checks the other, and
        /// changing from null to a date, or from a date to null, raises an event.
        /// </summary>
        public DateTime? From
        {
            get { return this._from; }
            set
            {
                if (this._from == value)
                    return;
                this._from = value;
                this.OnPropertyChanged(nameof(From));
            }
        }

        public double? Hours
        {
            get { return this._hours; }
            set
            {
                // Lifted double equality: NaN is never equal to itself, so storing NaN raises an
                // event every time; null and 0.0 also count as different.
                if (this._hours == value)
                    return;
                this._hours = value;
                this.OnPropertyChanged(nameof(Hours));
            }
        }

        public double? Kilometers
        {
            get { return this._kilometers; }
            set
            {
                if (this._kilometers == value)
                    return;
                this._kilometers = value;
                this.OnPropertyChanged(nameof(Kilometers));
            }
        }

        public DateTime? To
        {
            get { return this._to; }
            set
            {
                if (this._to == value)
                    return;
                this._to = value;
                this.OnPropertyChanged(nameof(To));
            }
        }

        public int VehicleServiceId
        {
            get { return this._vehicleServiceId; }
            set
            {
                if (this._vehicleServiceId == value)
                    return;
                this._vehicleServiceId = value;
                this.OnPropertyChanged(nameof(VehicleServiceId));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously in subscription order after the field write, so an exception
        /// from a handler propagates out of the setter with the new value already stored.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
