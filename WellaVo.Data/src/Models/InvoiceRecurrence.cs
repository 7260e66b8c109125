/*
 * Holds one recurrence schedule tied to an invoice as a data-bound entity. Each property keeps its
 * value in a private field and raises PropertyChanged through OnPropertyChanged only when the new
 * value differs from the stored one. The Invoice and Status objects sit beside the plain InvoiceId
 * and StatusId numbers. Because those objects carry JsonIgnore, only the numbers reach JSON
 * output. No setter validates a value or checks it against another.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class InvoiceRecurrence : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _currentEventNumber;
        private Invoice _invoice;
        private int _invoiceId;
        private int _numberOfRecurrence;
        private int _occurancePeriod;
        private DateTime _startDate;
        private Category _status;
        private int _statusId;

        /// <summary>
        /// Key with Identity leaves the number to the database on insert. A new object holds 0, and
        /// assigning 0 again raises no event.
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

        /// <summary>
        /// No rule ties this count to NumberOfRecurrence or OccurancePeriod, so any int, negatives
        /// included, is stored.
        /// </summary>
        public int CurrentEventNumber
        {
            get { return this._currentEventNumber; }
            set
            {
                if (this._currentEventNumber == value)
                    return;
                this._currentEventNumber = value;
                this.OnPropertyChanged(nameof(CurrentEventNumber));
            }
        }

        /// <summary>
        /// Newtonsoft.Json skips this property, so serialized output carries only InvoiceId. Being
        /// virtual, it can be overridden by a subclass.
        /// </summary>
        [JsonIgnore]
        public virtual Invoice Invoice
        {
            get { return this._invoice; }
            set
            {
                // The static object.Equals treats two nulls as equal and otherwise defers to the
                // stored invoice's Equals, so assigning the same instance again is silent.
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

        public int NumberOfRecurrence
        {
            get { return this._numberOfRecurrence; }
            set
            {
                if (this._numberOfRecurrence == value)
                    return;
                this._numberOfRecurrence = value;
                this.OnPropertyChanged(nameof(NumberOfRecurrence));
            }
        }

        public int OccurancePeriod
        {
            get { return this._occurancePeriod; }
            set
            {
                if (this._occurancePeriod == value)
                    return;
                this._occurancePeriod = value;
                this.OnPropertyChanged(nameof(OccurancePeriod));
            }
        }

        public DateTime StartDate
        {
            get { return this._startDate; }
            set
            {
                // DateTime equality compares ticks and ignores Kind. Replacing a Local value with
                // a Utc value of the same ticks therefore keeps the old value and its Kind.
                if (this._startDate == value)
                    return;
                this._startDate = value;
                this.OnPropertyChanged(nameof(StartDate));
            }
        }

        [JsonIgnore]
        public virtual Category Status
        {
            get { return this._status; }
            set
            {
                if (Equals(this._status, value))
                    return;
                this._status = value;
                this.OnPropertyChanged(nameof(Status));
            }
        }

        public int StatusId
        {
            get { return this._statusId; }
            set
            {
                if (this._statusId == value)
                    return;
                this._statusId = value;
                this.OnPropertyChanged(nameof(StatusId));
            }
        }

        #region Events

        /// <summary>
        /// The field: target puts NonSerialized on the event's delegate field, so subscribers are
        /// left out when a formatter that honours that attribute serializes the entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the handler once and does nothing when there are no
            // subscribers. The name passed in is not checked against real properties.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
