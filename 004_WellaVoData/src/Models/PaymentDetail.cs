using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class PaymentDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _accepted;
        private int? _debitorId;
        private DateTime? _documentDate;
        private bool _incoming;
        private bool _internal;
        private bool _outgoing;
        private int _paymentId;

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

        public string Accepted
        {
            get { return this._accepted; }
            set
            {
                if (string.Equals(this._accepted, value, StringComparison.Ordinal))
                    return;
                this._accepted = value;
                this.OnPropertyChanged(nameof(Accepted));
            }
        }

        public int? DebitorId
        {
            get { return this._debitorId; }
            set
            {
                if (this._debitorId == value)
                    return;
                this._debitorId = value;
                this.OnPropertyChanged(nameof(DebitorId));
            }
        }

        public DateTime? DocumentDate
        {
            get { return this._documentDate; }
            set
            {
                if (this._documentDate == value)
                    return;
                this._documentDate = value;
                this.OnPropertyChanged(nameof(DocumentDate));
            }
        }

        public bool Incoming
        {
            get { return this._incoming; }
            set
            {
                if (this._incoming == value)
                    return;
                this._incoming = value;
                this.OnPropertyChanged(nameof(Incoming));
            }
        }

        public bool Internal
        {
            get { return this._internal; }
            set
            {
                if (this._internal == value)
                    return;
                this._internal = value;
                this.OnPropertyChanged(nameof(Internal));
            }
        }

        public bool Outgoing
        {
            get { return this._outgoing; }
            set
            {
                if (this._outgoing == value)
                    return;
                this._outgoing = value;
                this.OnPropertyChanged(nameof(Outgoing));
            }
        }

        public int PaymentId
        {
            get { return this._paymentId; }
            set
            {
                if (this._paymentId == value)
                    return;
                this._paymentId = value;
                this.OnPropertyChanged(nameof(PaymentId));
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
