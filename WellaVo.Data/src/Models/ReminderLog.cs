/*
 * Records one reminder entry for an invoice: when it was entered, whether it was sent and whether
 * it is valid. The InvoiceId scalar is what gets serialized. The Invoice navigation is excluded
 * from JSON and lives in a separate field, so assigning one does not change the other. Each setter
 * raises PropertyChanged only when the value actually differs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ReminderLog : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// EntryTime is non-nullable, so a log never given a time holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        private DateTime _entryTime;
        private Invoice _invoice;
        private int _invoiceId;
        private bool _isSent;
        private bool _isValid;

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

        public DateTime EntryTime
        {
            get { return this._entryTime; }
            set
            {
                // DateTime comparison uses ticks alone, so assigning the same instant with a
                // different Kind counts as no change and the stored Kind is kept.
                if (this._entryTime == value)
                    return;
                this._entryTime = value;
                this.OnPropertyChanged(nameof(EntryTime));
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

        /// <summary>
        /// Both flags start false. Setting false on a fresh entry raises nothing; only a move to
        /// true notifies listeners.
        /// </summary>
        public bool IsSent
        {
            get { return this._isSent; }
            set
            {
                if (this._isSent == value)
                    return;
                this._isSent = value;
                this.OnPropertyChanged(nameof(IsSent));
            }
        }

        public bool IsValid
        {
            get { return this._isValid; }
            set
            {
                if (this._isValid == value)
                    return;
                this._isValid = value;
                this.OnPropertyChanged(nameof(IsValid));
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
