/*
 * Stores one row that pairs an invoice with a subscription by their integer keys, along with a
 * creation timestamp, and reports each change to listeners. Every setter has the same shape:
 * compare the new value with the backing field, return early if they are equal, otherwise store it
 * and call OnPropertyChanged with the property name. Listeners are therefore told only about real
 * changes. JSON output keeps InvoiceId and SubscriptionId but omits the related Invoice and
 * Subscription objects.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class SubscriptionInvoiceLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private DateTime _dateCreated;
        private Invoice _invoice;
        private int _invoiceId;
        private Subscription _subscription;
        private int _subscriptionId;

        /// <summary>
        /// Identity generation means the database assigns Id when the row is inserted, so a new
        /// link normally stays at 0 until it is saved.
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

        public DateTime DateCreated
        {
            get { return this._dateCreated; }
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different Kind (Utc versus Local) counts as no change and the old Kind is kept.
                if (this._dateCreated == value)
                    return;
                this._dateCreated = value;
                this.OnPropertyChanged(nameof(DateCreated));
            }
        }

        [JsonIgnore]
        public virtual Invoice Invoice
        {
            get { return this._invoice; }
            set
            {
                // The static object.Equals accepts null on either side, so clearing the reference
                // or setting it for the first time needs no null check.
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

        /// <summary>
        /// With JsonIgnore the related Subscription is not written to JSON; only SubscriptionId
        /// carries the link there.
        /// </summary>
        [JsonIgnore]
        public virtual Subscription Subscription
        {
            get { return this._subscription; }
            set
            {
                if (Equals(this._subscription, value))
                    return;
                this._subscription = value;
                this.OnPropertyChanged(nameof(Subscription));
            }
        }

        public int SubscriptionId
        {
            get { return this._subscriptionId; }
            set
            {
                if (this._subscriptionId == value)
                    return;
                this._subscriptionId = value;
                this.OnPropertyChanged(nameof(SubscriptionId));
            }
        }

        #region Events

        /// <summary>
        /// The field target puts NonSerialized on the compiler-generated delegate field, so
        /// serializers that honour that attribute skip the list of subscribed handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads PropertyChanged once, so nothing happens when no
            // handler is attached, and there is no null dereference if the last handler is removed
            // between the check and the call.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
