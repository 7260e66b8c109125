/*
 * Entity row for a cash-desk receipt bound to an Invoice, with an optional Date, CompanyAddress
 * and Employee and a nullable DocuwareDocumentId. Each setter stores a value only when it differs
 * and then raises PropertyChanged with the member's name. The Invoice reference and InvoiceId are
 * stored separately, while CompanyAddress and Employee have no id property in this class. The
 * three navigation members and DocuwareDocumentId are marked JsonIgnore, so of the members
 * declared here only Id, Date and InvoiceId reach JSON.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CashDeskReceipt : EntityBase, IDocuWareDocument, INotifyPropertyChanged
    {
        private int? _docuwareDocumentId;
        private int _id;
        private CompanyAddress _companyAddress;
        private DateTime? _date;
        private Employee _employee;
        private Invoice _invoice;
        private int _invoiceId;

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
        public virtual CompanyAddress CompanyAddress
        {
            get { return this._companyAddress; }
            set
            {
                if (Equals(this._companyAddress, value))
                    return;
                this._companyAddress = value;
                this.OnPropertyChanged(nameof(CompanyAddress));
            }
        }

        public DateTime? Date
        {
            get { return this._date; }
            set
            {
                // This is a nullable comparison: null against null counts as unchanged, while null
                // against a date, or a date against null, counts as a change.
                if (this._date == value)
                    return;
                this._date = value;
                this.OnPropertyChanged(nameof(Date));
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
        /// This is kept out of JSON, so a receipt read back from JSON has DocuwareDocumentId null
        /// until it is set again.
        /// </summary>
        [field: NonSerialized]
        [JsonIgnore]
        public int? DocuwareDocumentId
        {
            get { return this._docuwareDocumentId; }
            set
            {
                if (this._docuwareDocumentId == value)
                    return;
                this._docuwareDocumentId = value;
                this.OnPropertyChanged(nameof(DocuwareDocumentId));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised only when a handler is attached; with none, the call does nothing.
        /// Setters call this after assigning the field, so handlers read the new value.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
