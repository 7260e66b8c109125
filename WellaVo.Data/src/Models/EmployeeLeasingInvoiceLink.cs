/*
 * Holds one database row that ties an EmployeeLeasing record to an Invoice and stores the invoice
 * date for that pairing. Each property writes its own private field and raises PropertyChanged
 * only when the new value differs from the stored one, so bound views refresh without echoing
 * assignments that change nothing. The two navigation properties are left out of JSON while their
 * integer ids are serialized. Setting a navigation does not touch its id, nor the reverse, so this
 * class does not keep the pairs in step. Nothing here stops two links from naming the same leasing
 * and invoice.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class EmployeeLeasingInvoiceLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private EmployeeLeasing _employeeLeasing;
        private int _employeeLeasingId;
        private Invoice _invoice;
        private DateTime _invoiceDate;
        private int _invoiceId;

        /// <summary>
        /// The database assigns Id on insert, so a new link carries 0 until it is saved.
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

        [JsonIgnore]
        public virtual EmployeeLeasing EmployeeLeasing
        {
            get { return this._employeeLeasing; }
            set
            {
                // object.Equals copes with null on either side, so assigning null over an already
                // null navigation raises nothing.
                if (Equals(this._employeeLeasing, value))
                    return;
                this._employeeLeasing = value;
                this.OnPropertyChanged(nameof(EmployeeLeasing));
            }
        }

        public int EmployeeLeasingId
        {
            get { return this._employeeLeasingId; }
            set
            {
                if (this._employeeLeasingId == value)
                    return;
                this._employeeLeasingId = value;
                this.OnPropertyChanged(nameof(EmployeeLeasingId));
            }
        }

        [JsonIgnore]
        public virtual Invoice Invoice
        {
            get { return this._invoice; }
            set
            {
                if (Equals(this._invoice, value))
                    return;
                this._invoice = value;
                this.OnPropertyChanged(nameof(Invoice));
            }
        }

        public DateTime InvoiceDate
        {
            get { return this._invoiceDate; }
            set
            {
                // DateTime == compares ticks only, so assigning the same instant with a different
                // Kind is skipped and the stored Kind stays.
                if (this._invoiceDate == value)
                    return;
                this._invoiceDate = value;
                this.OnPropertyChanged(nameof(InvoiceDate));
            }
        }

        public int InvoiceId
        {
            get { return this._invoiceId; }
            set
            {
                if (this._invoiceId == value)
                    return;
                this._invoiceId = value;
                this.OnPropertyChanged(nameof(InvoiceId));
            }
        }

        #region Events

        /// <summary>
        /// The attribute lands on the event's backing delegate field, keeping subscribers out of
        /// binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
