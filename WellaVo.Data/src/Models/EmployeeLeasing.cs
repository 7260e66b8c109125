/*
 * Holds one leasing agreement for an employee with a company, running from FromDate to ThruDate,
 * together with its invoicing settings and its lines in an observable collection. The invoicing
 * side spreads over several independent values: invoice, next, forced and display-next dates, a
 * status id, a payment method id, flags for monthly invoicing, monthly delivery, invoicing before
 * and completion, plus an optional quantity and a line text. No setter derives one value from
 * another; each only stores its value and raises PropertyChanged when it differs, and nothing here
 * keeps them consistent.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class EmployeeLeasing : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _company;
        private bool _completed;
        private DateTime? _displayNextInvoiceDate;
        private Employee _employee;
        private int _employeeId;
        /// <summary>
        /// Lines sit in an ObservableCollection, which raises its own CollectionChanged when items
        /// are added or removed; this type's PropertyChanged fires only when the whole collection
        /// reference is replaced.
        /// </summary>
        private ObservableCollection<EmployeeLeasingLine> _employeeLeasingLine;
        private DateTime? _forcedInvoiceDate;
        private DateTime _fromDate;
        private bool _invoiceBefore;
        private DateTime? _invoiceDate;
        private int _invoiceStatusId;
        private bool _isMonthlyInvoice;
        private string _lineTextMessage;
        private bool _monthlyDelivery;
        private DateTime? _nextInvoiceDate;
        private int _paymentMethodId;
        private double? _quantity;
        private DateTime _thruDate;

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

        /// <summary>
        /// Company is held only as a JSON-ignored reference with no id field beside it, so
        /// serialized output carries no company link.
        /// </summary>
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

        public bool Completed
        {
            get { return this._completed; }
            set
            {
                if (this._completed == value)
                    return;
                this._completed = value;
                this.OnPropertyChanged(nameof(Completed));
            }
        }

        public DateTime? DisplayNextInvoiceDate
        {
            get { return this._displayNextInvoiceDate; }
            set
            {
                if (this._displayNextInvoiceDate == value)
                    return;
                this._displayNextInvoiceDate = value;
                this.OnPropertyChanged(nameof(DisplayNextInvoiceDate));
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
        /// ObservableCollection compares by reference under Equals, so assigning a different
        /// collection holding the same items still counts as a change.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<EmployeeLeasingLine> EmployeeLeasingLine
        {
            get { return this._employeeLeasingLine; }
            set
            {
                if (Equals(this._employeeLeasingLine, value))
                    return;
                this._employeeLeasingLine = value;
                this.OnPropertyChanged(nameof(EmployeeLeasingLine));
            }
        }

        /// <summary>
        /// ForcedInvoiceDate, InvoiceDate, NextInvoiceDate and DisplayNextInvoiceDate are four
        /// separate nullable fields; setting one leaves the others untouched.
        /// </summary>
        public DateTime? ForcedInvoiceDate
        {
            get { return this._forcedInvoiceDate; }
            set
            {
                if (this._forcedInvoiceDate == value)
                    return;
                this._forcedInvoiceDate = value;
                this.OnPropertyChanged(nameof(ForcedInvoiceDate));
            }
        }

        /// <summary>
        /// FromDate and ThruDate are non-nullable, so an unset agreement reads DateTime.MinValue
        /// for both; no check keeps ThruDate on or after FromDate.
        /// </summary>
        public DateTime FromDate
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

        public bool InvoiceBefore
        {
            get { return this._invoiceBefore; }
            set
            {
                if (this._invoiceBefore == value)
                    return;
                this._invoiceBefore = value;
                this.OnPropertyChanged(nameof(InvoiceBefore));
            }
        }

        public DateTime? InvoiceDate
        {
            get { return this._invoiceDate; }
            set
            {
                if (this._invoiceDate == value)
                    return;
                this._invoiceDate = value;
                this.OnPropertyChanged(nameof(InvoiceDate));
            }
        }

        /// <summary>
        /// Status and payment method are bare ints, so 0 is the unset value and any int is
        /// accepted.
        /// </summary>
        public int InvoiceStatusId
        {
            get { return this._invoiceStatusId; }
            set
            {
                if (this._invoiceStatusId == value)
                    return;
                this._invoiceStatusId = value;
                this.OnPropertyChanged(nameof(InvoiceStatusId));
            }
        }

        /// <summary>
        /// IsMonthlyInvoice, MonthlyDelivery, InvoiceBefore and Completed are independent flags;
        /// setting one does not clear or set another.
        /// </summary>
        public bool IsMonthlyInvoice
        {
            get { return this._isMonthlyInvoice; }
            set
            {
                if (this._isMonthlyInvoice == value)
                    return;
                this._isMonthlyInvoice = value;
                this.OnPropertyChanged(nameof(IsMonthlyInvoice));
            }
        }

        public string LineTextMessage
        {
            get { return this._lineTextMessage; }
            set
            {
                // Case-sensitive ordinal check, so "Text" to "text" raises the event.
                if (string.Equals(this._lineTextMessage, value, StringComparison.Ordinal))
                    return;
                this._lineTextMessage = value;
                this.OnPropertyChanged(nameof(LineTextMessage));
            }
        }

        public bool MonthlyDelivery
        {
            get { return this._monthlyDelivery; }
            set
            {
                if (this._monthlyDelivery == value)
                    return;
                this._monthlyDelivery = value;
                this.OnPropertyChanged(nameof(MonthlyDelivery));
            }
        }

        public DateTime? NextInvoiceDate
        {
            get { return this._nextInvoiceDate; }
            set
            {
                if (this._nextInvoiceDate == value)
                    return;
                this._nextInvoiceDate = value;
                this.OnPropertyChanged(nameof(NextInvoiceDate));
            }
        }

        public int PaymentMethodId
        {
            get { return this._paymentMethodId; }
            set
            {
                if (this._paymentMethodId == value)
                    return;
                this._paymentMethodId = value;
                this.OnPropertyChanged(nameof(PaymentMethodId));
            }
        }

        /// <summary>
        /// Lifted comparison on double?: null to 0 is a change, 2.5 to 2.5 is not, and NaN to NaN
        /// is a change each time because NaN never equals itself.
        /// </summary>
        public double? Quantity
        {
            get { return this._quantity; }
            set
            {
                if (this._quantity == value)
                    return;
                this._quantity = value;
                this.OnPropertyChanged(nameof(Quantity));
            }
        }

        public DateTime ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // DateTime equality ignores Kind, so replacing a Local ThruDate with a Utc value
                // of the same ticks raises nothing and keeps the old Kind.
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized on the event's field keeps subscriber delegates out of formatter-based
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises synchronously, so a handler that throws propagates out of the calling setter
        /// after the new value has already been stored.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
