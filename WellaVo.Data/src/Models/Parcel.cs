/*
 * Holds one parcel record: quantity, cargo marks, note, two optional dates, a sequence number, and
 * links to a contract position and an optional transport, each kept both as an object and as a key
 * number. Every setter compares the new value with its field and returns quietly on a match.
 * Otherwise it stores the value first, so handlers read the new state, and then calls
 * OnPropertyChanged. A link's object and its key are separate fields, so setting Position leaves
 * PositionId untouched, and the reverse.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Parcel : EntityBase, INotifyPropertyChanged
    {
        private string _note;
        private string _cargoMarks;
        private int _id;
        private decimal _cargoQty;
        private DateTime? _loadingDate;
        private int _no;
        private ContractPosition _position;
        private int _positionId;
        private Transport _transport;
        private int? _transportId;
        private DateTime? _unloadingDate;

        /// <summary>
        /// DatabaseGenerated Identity marks the key as produced by the database on insert; writing
        /// the same number again raises no event.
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

        public decimal CargoQty
        {
            get { return this._cargoQty; }
            set
            {
                // Decimal equality ignores scale, so setting 1.00m while the field holds 1.0m
                // counts as no change: no event fires and the field keeps 1.0m.
                if (this._cargoQty == value)
                    return;
                this._cargoQty = value;
                this.OnPropertyChanged(nameof(CargoQty));
            }
        }

        public DateTime? LoadingDate
        {
            get { return this._loadingDate; }
            set
            {
                // Lifted nullable comparison: null to null is unchanged, while null to a date, or
                // a date to null, raises the event.
                if (this._loadingDate == value)
                    return;
                this._loadingDate = value;
                this.OnPropertyChanged(nameof(LoadingDate));
            }
        }

        public int No
        {
            get { return this._no; }
            set
            {
                if (this._no == value)
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        /// <summary>
        /// JsonIgnore keeps the linked position out of Newtonsoft JSON, so serialized parcels carry
        /// this link only through PositionId.
        /// </summary>
        [JsonIgnore]
        public virtual ContractPosition Position
        {
            get { return this._position; }
            set
            {
                // The static Equals treats two nulls as equal and otherwise defers to the stored
                // object's Equals, which is reference equality unless ContractPosition overrides
                // it.
                if (Equals(this._position, value))
                    return;
                this._position = value;
                this.OnPropertyChanged(nameof(Position));
            }
        }

        public int PositionId
        {
            get { return this._positionId; }
            set
            {
                if (this._positionId == value)
                    return;
                this._positionId = value;
                this.OnPropertyChanged(nameof(PositionId));
            }
        }

        [JsonIgnore]
        public virtual Transport Transport
        {
            get { return this._transport; }
            set
            {
                if (Equals(this._transport, value))
                    return;
                this._transport = value;
                this.OnPropertyChanged(nameof(Transport));
            }
        }

        /// <summary>
        /// Nullable, so a parcel may have no transport, whereas PositionId is a plain int that
        /// stays 0 until set.
        /// </summary>
        public int? TransportId
        {
            get { return this._transportId; }
            set
            {
                if (this._transportId == value)
                    return;
                this._transportId = value;
                this.OnPropertyChanged(nameof(TransportId));
            }
        }

        public DateTime? UnloadingDate
        {
            get { return this._unloadingDate; }
            set
            {
                if (this._unloadingDate == value)
                    return;
                this._unloadingDate = value;
                this.OnPropertyChanged(nameof(UnloadingDate));
            }
        }

        public string Note
        {
            get { return this._note; }
            set
            {
                // Ordinal comparison is case-sensitive, and null differs from an empty string, so
                // replacing null with "" raises a change.
                if (string.Equals(this._note, value, StringComparison.Ordinal))
                    return;
                this._note = value;
                this.OnPropertyChanged(nameof(Note));
            }
        }

        public string CargoMarks
        {
            get { return this._cargoMarks; }
            set
            {
                if (string.Equals(this._cargoMarks, value, StringComparison.Ordinal))
                    return;
                this._cargoMarks = value;
                this.OnPropertyChanged(nameof(CargoMarks));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so callers can raise a notification by hand and subclasses can hook
        /// every change; ?. reads the handler once and does nothing with no subscribers.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
