/*
 * Records a contract with a number, a date, a note and links to client, client contact, creator,
 * dispatcher, payer and a status, and notifies listeners of each property that actually changes.
 * Every setter follows one pattern: compare with the stored value, return if equal, otherwise
 * store and call OnPropertyChanged. Only ClientContact and Creator have a matching Id property
 * here. The other references are held as objects only, and every reference in this class is left
 * out of JSON.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Contract : EntityBase, INotifyPropertyChanged
    {
        private Category _status;
        private string _note;
        private int _id;
        /// <summary>
        /// Client and Payer are both of type Company but live in separate fields, so one company
        /// can fill both roles or two different ones can.
        /// </summary>
        private Company _client;
        private CompanyContact _clientContact;
        private int _clientContactId;
        private Employee _creator;
        private int _creatorId;
        private DateTime _date;
        private Employee _dispatcher;
        private string _no;
        private Company _payer;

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
        public virtual Company Client
        {
            get { return this._client; }
            set
            {
                if (Equals(this._client, value))
                    return;
                this._client = value;
                this.OnPropertyChanged(nameof(Client));
            }
        }

        [JsonIgnore]
        public virtual CompanyContact ClientContact
        {
            get { return this._clientContact; }
            set
            {
                if (Equals(this._clientContact, value))
                    return;
                this._clientContact = value;
                this.OnPropertyChanged(nameof(ClientContact));
            }
        }

        /// <summary>
        /// ClientContactId is a plain int, so a contract whose contact was never set holds 0 rather
        /// than null.
        /// </summary>
        public int ClientContactId
        {
            get { return this._clientContactId; }
            set
            {
                if (this._clientContactId == value)
                    return;
                this._clientContactId = value;
                this.OnPropertyChanged(nameof(ClientContactId));
            }
        }

        [JsonIgnore]
        public virtual Employee Creator
        {
            get { return this._creator; }
            set
            {
                if (Equals(this._creator, value))
                    return;
                this._creator = value;
                this.OnPropertyChanged(nameof(Creator));
            }
        }

        public int CreatorId
        {
            get { return this._creatorId; }
            set
            {
                if (this._creatorId == value)
                    return;
                this._creatorId = value;
                this.OnPropertyChanged(nameof(CreatorId));
            }
        }

        public DateTime Date
        {
            get { return this._date; }
            set
            {
                // Date compares by ticks alone, so writing the same instant with a different
                // DateTimeKind raises nothing and the old Kind stays.
                if (this._date == value)
                    return;
                this._date = value;
                this.OnPropertyChanged(nameof(Date));
            }
        }

        [JsonIgnore]
        public virtual Employee Dispatcher
        {
            get { return this._dispatcher; }
            set
            {
                if (Equals(this._dispatcher, value))
                    return;
                this._dispatcher = value;
                this.OnPropertyChanged(nameof(Dispatcher));
            }
        }

        /// <summary>
        /// No is text compared ordinally, so "C-01" and "c-01" count as different numbers and
        /// switching between them raises the event.
        /// </summary>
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
        /// Status is typed Category and has no Id property of its own here; since JSON skips it, a
        /// serialised contract carries no status.
        /// </summary>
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

        [JsonIgnore]
        public virtual Company Payer
        {
            get { return this._payer; }
            set
            {
                if (Equals(this._payer, value))
                    return;
                this._payer = value;
                this.OnPropertyChanged(nameof(Payer));
            }
        }

        public string Note
        {
            get { return this._note; }
            set
            {
                if (string.Equals(this._note, value, StringComparison.Ordinal))
                    return;
                this._note = value;
                this.OnPropertyChanged(nameof(Note));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Each property name passed in reaches subscribers unchanged, so bindings match on the
            // exact names produced by nameof in the setters.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
