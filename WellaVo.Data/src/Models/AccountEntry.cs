/*
 * One operation booked on an account: its amount, operation code and date, and a transaction
 * number. The account is linked through the Account navigation and the AccountId value. Because
 * Account is ignored by Json.NET, a serialized entry carries only AccountId. Every setter raises
 * PropertyChanged with the property's name only when the new value differs, so repeated
 * assignments of the same value stay silent.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class AccountEntry : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Account _account;
        private int _accountId;
        private decimal _amount;
        private string _operCode;
        private DateTime _operDate;
        private string _transNo;

        /// <summary>
        /// The database generates Id on insert, so entries created in code hold 0 until saved.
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
        /// Omitted from JSON, which keeps an entry from embedding its whole account. Marked virtual
        /// so Entity Framework can load it lazily through a proxy.
        /// </summary>
        [JsonIgnore]
        public virtual Account Account
        {
            get { return this._account; }
            set
            {
                if (Equals(this._account, value))
                    return;
                this._account = value;
                this.OnPropertyChanged(nameof(Account));
            }
        }

        /// <summary>
        /// Set on its own, this changes only the id; the Account reference is not touched here.
        /// </summary>
        public int AccountId
        {
            get { return this._accountId; }
            set
            {
                if (this._accountId == value)
                    return;
                this._accountId = value;
                this.OnPropertyChanged(nameof(AccountId));
            }
        }

        public decimal Amount
        {
            get { return this._amount; }
            set
            {
                // Compared by numeric value, so 5m and 5.00m are equal and the scale already
                // stored stays.
                if (this._amount == value)
                    return;
                this._amount = value;
                this.OnPropertyChanged(nameof(Amount));
            }
        }

        public string OperCode
        {
            get { return this._operCode; }
            set
            {
                // An ordinal, case-sensitive comparison: "a1" to "A1" is a change, and null to ""
                // is also a change.
                if (string.Equals(this._operCode, value, StringComparison.Ordinal))
                    return;
                this._operCode = value;
                this.OnPropertyChanged(nameof(OperCode));
            }
        }

        public DateTime OperDate
        {
            get { return this._operDate; }
            set
            {
                // Only ticks are compared, so a change of Kind alone raises no event.
                if (this._operDate == value)
                    return;
                this._operDate = value;
                this.OnPropertyChanged(nameof(OperDate));
            }
        }

        public string TransNo
        {
            get { return this._transNo; }
            set
            {
                if (string.Equals(this._transNo, value, StringComparison.Ordinal))
                    return;
                this._transNo = value;
                this.OnPropertyChanged(nameof(TransNo));
            }
        }

        #region Events

        /// <summary>
        /// Binary serialization of an entry skips its listeners, because the attribute sits on the
        /// event's backing field.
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
