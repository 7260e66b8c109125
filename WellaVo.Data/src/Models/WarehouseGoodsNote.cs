/*
 * A warehouse goods note: a client and a supplier company, receiving and delivering employees, a
 * status, a note type, a date, an order number and its lines, each property raising
 * PropertyChanged only on a real change. The note also writes itself into WarehouseLedger through
 * the context it is given. Booked adds one ledger entry per line unless the note already has
 * entries, and Cancel flags every saved entry of the note. Both only change what the context
 * tracks, so nothing reaches the database until the caller runs SaveChanges on that same context.
 * Booked reads the lines as they stand when it runs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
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
        private Employee _receiver;
        private Category _status;
        private int _statusId;
        private Company _supplier;
        private int _supplierId;
        private Employee _deliverer;
        private Warehouse _warehouse;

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
        /// Client with ClientId, Status with StatusId and Supplier with SupplierId pair up by
        /// Entity Framework's convention of navigation name plus key name, which keeps the two
        /// links to Company apart. Their ids are non-nullable ints, so these links are required.
        /// </summary>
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

        /// <summary>
        /// Date is optional; for a note without a date, Booked stamps its entries with the current
        /// local time.
        /// </summary>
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

        /// <summary>
        /// Lines is left out of JSON, so a serialized note carries no lines; Booked walks this
        /// collection.
        /// </summary>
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

        /// <summary>
        /// NoteType holds the id of a Category row, not an operation number: Booked looks up that
        /// category and reads its No as the operation.
        /// </summary>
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

        /// <summary>
        /// Receiver, Deliverer and Warehouse have no id property in this class, so Entity Framework
        /// keeps each of them as an independent association whose key column it manages itself.
        /// </summary>
        [JsonIgnore]
        public virtual Employee Receiver
        {
            get { return this._receiver; }
            set
            {
                if (Equals(this._receiver, value))
                    return;
                this._receiver = value;
                this.OnPropertyChanged(nameof(Receiver));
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

        [JsonIgnore]
        public virtual Employee Deliverer
        {
            get { return this._deliverer; }
            set
            {
                if (Equals(this._deliverer, value))
                    return;
                this._deliverer = value;
                this.OnPropertyChanged(nameof(Deliverer));
            }
        }

        [JsonIgnore]
        public virtual Warehouse Warehouse
        {
            get { return this._warehouse; }
            set
            {
                if (Equals(this._warehouse, value))
                    return;
                this._warehouse = value;
                this.OnPropertyChanged(nameof(Warehouse));
            }
        }

        /// <summary>
        /// Books the note into the warehouse ledger: one entry for each line, on the debit side for a
        /// receipt and on the credit side for an issue. The note type's number is its warehouse
        /// operation. A note already in the ledger is not booked again, so a booked note can be
        /// saved again (to cancel it, say).
        /// </summary>
        public void Booked(WellaVoDbContext context)
        {
            // This check queries the database, so it sees only saved entries; entries added by an
            // earlier call but not yet saved are not found. Cancelled entries still match, so a
            // cancelled note is never booked again.
            if (context.WarehouseLedger.Any(x => x.GoodsNoteId == this.Id))
            {
                return;
            }

            // Single throws when no category, or more than one, has the id in NoteType, so a note
            // needs a valid type before it is booked.
            var noteType = context.Category.Single(x => x.Id == this.NoteType);
            var operation = (WarehouseOperationEnum)noteType.No;
            // Only GoodsIssue and SalesReceipt count as issues, and any other number books as a
            // receipt. For example, a line with Quantity 5 gives QuantityDebit 0 and
            // QuantityCredit 5 on a GoodsIssue note, and debit 5 with credit 0 on any other
            // operation.
            var isIssue = operation == WarehouseOperationEnum.GoodsIssue || operation == WarehouseOperationEnum.SalesReceipt;
            // The ledger stores the id that CategoryEnums.GetCategory returns for the
            // WarehouseOperation type and this number, not the note type's own id.
            var operationId = CategoryEnums.GetCategory(context, CategoryTypeEnum.WarehouseOperation, noteType.No).Id;
            // Lines must be loaded or set, because a null collection throws here. An empty one
            // adds nothing, so a later call still finds no entries and books whatever lines exist
            // by then.
            foreach (var line in this.Lines)
            {
                // The entry is only added to the context. Setting GoodsNote lets Entity Framework
                // fill GoodsNoteId from the note's generated key when a new note, whose Id is
                // still 0, is saved together with its entries. Item, name, unit, price, quantity
                // and currency are copied from the line.
                context.WarehouseLedger.Add(new WarehouseLedger
                {
                    GoodsNote = this,
                    GoodsNoteId = this.Id,
                    EntryDate = this.Date ?? DateTime.Now,
                    OperationId = operationId,
                    ItemId = line.ItemId,
                    Name = line.Name,
                    MeasureUnitId = line.MeasureUnitId,
                    UnitPrice = line.UnitPrice,
                    QuantityDebit = isIssue ? 0 : line.Quantity,
                    QuantityCredit = isIssue ? line.Quantity : 0,
                    CurrencyId = line.CurrencyId
                });
            }
        }

        /// <summary>
        /// Cancels the note's ledger entries, so its quantities no longer count.
        /// </summary>
        public void Cancel(WellaVoDbContext context)
        {
            // Only saved entries are found. ToList loads every match before any is changed, and
            // with no matches nothing happens. The entries are flagged rather than deleted, so the
            // rows stay in the ledger, and the flag reaches the database at the caller's
            // SaveChanges.
            foreach (var entry in context.WarehouseLedger.Where(x => x.GoodsNoteId == this.Id).ToList())
            {
                entry.Cancelled = true;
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
