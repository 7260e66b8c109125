/*
 * An account of a company, with its number, balance and date of last operation. The owning company
 * is held both as the Owner navigation and as the OwnerId value. Owner is left out of JSON, so
 * serialized accounts carry only OwnerId. Each setter compares before assigning and raises
 * PropertyChanged only on a real change, so bound views refresh once per edit.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Account : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private decimal _balance;
        private DateTime _dateLastOper;
        private string _no;
        private Company _owner;
        private int _ownerId;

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

        public decimal Balance
        {
            get { return this._balance; }
            set
            {
                // Decimal equality ignores scale: setting 1.00m over 1.0m counts as no change,
                // keeps the stored 1.0m and raises nothing.
                if (this._balance == value)
                    return;
                this._balance = value;
                this.OnPropertyChanged(nameof(Balance));
            }
        }

        public DateTime DateLastOper
        {
            get { return this._dateLastOper; }
            set
            {
                // DateTime equality compares ticks only. A value with the same ticks but a
                // different Kind is treated as unchanged and keeps the old Kind.
                if (this._dateLastOper == value)
                    return;
                this._dateLastOper = value;
                this.OnPropertyChanged(nameof(DateLastOper));
            }
        }

        public string No
        {
            get { return this._no; }
            set
            {
                if (string.Equals(this._no, value, StringComparison.Ordinal))
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        /// <summary>
        /// Json.NET skips this property, so a serialized account holds OwnerId but no nested
        /// company. Being virtual lets Entity Framework override it in a lazy-loading proxy.
        /// </summary>
        [JsonIgnore]
        public virtual Company Owner
        {
            get { return this._owner; }
            set
            {
                // The static Equals tolerates null on either side. Assigning null to an already
                // null owner raises nothing.
                if (Equals(this._owner, value))
                    return;
                this._owner = value;
                this.OnPropertyChanged(nameof(Owner));
            }
        }

        /// <summary>
        /// This class does not keep OwnerId and Owner in step; setting one leaves the other as it
        /// was.
        /// </summary>
        public int OwnerId
        {
            get { return this._ownerId; }
            set
            {
                if (this._ownerId == value)
                    return;
                this._ownerId = value;
                this.OnPropertyChanged(nameof(OwnerId));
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
