using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class WarehouseGoodsNote : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _client;
        private int _clientId;
        private DateTime? _date;
        private ObservableCollection<WarehouseGoodsNoteLine> _lines;
        private int _noteType;
        private string _orderNumber;
        private string _receiver;
        private string _status;
        private int _statusId;
        private Company _supplier;
        private int _supplierId;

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

        public int ClientId
        {
            get { return this._clientId; }
            set
            {
                if (this._clientId == value)
                    return;
                this._clientId = value;
                this.OnPropertyChanged(nameof(ClientId));
            }
        }

        public DateTime? Date
        {
            get { return this._date; }
            set
            {
                if (this._date == value)
                    return;
                this._date = value;
                this.OnPropertyChanged(nameof(Date));
            }
        }

        [JsonIgnore]
        public virtual ObservableCollection<WarehouseGoodsNoteLine> Lines
        {
            get { return this._lines; }
            set
            {
                if (Equals(this._lines, value))
                    return;
                this._lines = value;
                this.OnPropertyChanged(nameof(Lines));
            }
        }

        public int NoteType
        {
            get { return this._noteType; }
            set
            {
                if (this._noteType == value)
                    return;
                this._noteType = value;
                this.OnPropertyChanged(nameof(NoteType));
            }
        }

        public string OrderNumber
        {
            get { return this._orderNumber; }
            set
            {
                if (string.Equals(this._orderNumber, value, StringComparison.Ordinal))
                    return;
                this._orderNumber = value;
                this.OnPropertyChanged(nameof(OrderNumber));
            }
        }

        public string Receiver
        {
            get { return this._receiver; }
            set
            {
                if (string.Equals(this._receiver, value, StringComparison.Ordinal))
                    return;
                this._receiver = value;
                this.OnPropertyChanged(nameof(Receiver));
            }
        }

        public string Status
        {
            get { return this._status; }
            set
            {
                if (string.Equals(this._status, value, StringComparison.Ordinal))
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

        [JsonIgnore]
        public virtual Company Supplier
        {
            get { return this._supplier; }
            set
            {
                if (Equals(this._supplier, value))
                    return;
                this._supplier = value;
                this.OnPropertyChanged(nameof(Supplier));
            }
        }

        public int SupplierId
        {
            get { return this._supplierId; }
            set
            {
                if (this._supplierId == value)
                    return;
                this._supplierId = value;
                this.OnPropertyChanged(nameof(SupplierId));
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
