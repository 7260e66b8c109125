/*
 * Holds one amount assigned to an incoming invoice. The invoice is referenced both by the integer
 * IncomingInvoiceId and by the IncomingInvoice navigation reference. Each setter compares the new
 * value with the current one and raises PropertyChanged only when it differs. UniqueIdentifier
 * exists only in memory and is not mapped to a stored column.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class IncomingInvoiceCostCenter : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private decimal _amount;
        private IncomingInvoice _incomingInvoice;
        private int _incomingInvoiceId;
        // Stored and new cost centres alike get one, so unsaved cost centres (all with Id 0) are told apart.
        private string _uniqueIdentifier = Guid.NewGuid().ToString();

        /// <summary>
        /// Identity: the database assigns this key when the row is inserted, so no value needs to
        /// be set for a new instance.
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

        public decimal Amount
        {
            get { return this._amount; }
            set
            {
                if (this._amount == value)
                    return;
                this._amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }

        /// <summary>
        /// JsonIgnore keeps the invoice object out of Newtonsoft.Json output, so serialized cost
        /// centres carry the link only as IncomingInvoiceId.
        /// </summary>
        [JsonIgnore]
        public virtual IncomingInvoice IncomingInvoice
        {
            get { return this._incomingInvoice; }
            set
            {
                // object.Equals returns true for the same reference and false when only one side
                // is null, and otherwise calls the invoice's own Equals.
                if (Equals(this._incomingInvoice, value))
                    return;
                this._incomingInvoice = value;
                this.OnPropertyChanged(nameof(IncomingInvoice));
            }
        }

        public int IncomingInvoiceId
        {
            get { return this._incomingInvoiceId; }
            set
            {
                if (this._incomingInvoiceId == value)
                    return;
                this._incomingInvoiceId = value;
                this.OnPropertyChanged(nameof(IncomingInvoiceId));
            }
        }

        [NotMapped]
        public string UniqueIdentifier
        {
            get { return this._uniqueIdentifier; }
            set
            {
                if (string.Equals(this._uniqueIdentifier, value, StringComparison.Ordinal))
                    return;
                this._uniqueIdentifier = value;
                this.OnPropertyChanged(nameof(UniqueIdentifier));
            }
        }

        #region Events

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing field, so subscribers are
        /// skipped by formatters that honour that attribute.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional Invoke reads the event once, so losing the last subscriber
            // between the check and the call causes no null dereference.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
