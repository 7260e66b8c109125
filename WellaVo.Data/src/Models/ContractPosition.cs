/*
 * Describes one line of a contract: a quantity with its unit, a position number, a loading point
 * and an unloading point, a note and a collection of parcels, tied to its contract by ContractId
 * and the Contract reference. Each setter skips values equal to the stored one and otherwise
 * stores the value and raises PropertyChanged. LoadingPoint and UnloadingPoint share the
 * LoadingPoint type but have separate fields and Ids, so one place can serve as both ends.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ContractPosition : EntityBase, INotifyPropertyChanged
    {
        private string _note;
        private int _id;
        private decimal _cargoQty;
        private MeasureUnit _cargoUnit;
        private Contract _contract;
        private int _contractId;
        private LoadingPoint _loadingPoint;
        private int _loadingPointId;
        private int _no;
        private ObservableCollection<Parcel> _parcels;
        private LoadingPoint _unloadingPoint;
        private int _unloadingPointId;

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
                // Decimal equality ignores scale, so changing a stored 2.5 to 2.50 counts as no
                // change and the stored value keeps its single decimal place.
                if (this._cargoQty == value)
                    return;
                this._cargoQty = value;
                this.OnPropertyChanged(nameof(CargoQty));
            }
        }

        /// <summary>
        /// CargoUnit has no Id property here and is skipped by JSON, so a serialised position
        /// carries CargoQty without its unit.
        /// </summary>
        [JsonIgnore]
        public virtual MeasureUnit CargoUnit
        {
            get { return this._cargoUnit; }
            set
            {
                if (Equals(this._cargoUnit, value))
                    return;
                this._cargoUnit = value;
                this.OnPropertyChanged(nameof(CargoUnit));
            }
        }

        [JsonIgnore]
        public virtual Contract Contract
        {
            get { return this._contract; }
            set
            {
                if (Equals(this._contract, value))
                    return;
                this._contract = value;
                this.OnPropertyChanged(nameof(Contract));
            }
        }

        public int ContractId
        {
            get { return this._contractId; }
            set
            {
                if (this._contractId == value)
                    return;
                this._contractId = value;
                this.OnPropertyChanged(nameof(ContractId));
            }
        }

        [JsonIgnore]
        public virtual LoadingPoint LoadingPoint
        {
            get { return this._loadingPoint; }
            set
            {
                if (Equals(this._loadingPoint, value))
                    return;
                this._loadingPoint = value;
                this.OnPropertyChanged(nameof(LoadingPoint));
            }
        }

        public int LoadingPointId
        {
            get { return this._loadingPointId; }
            set
            {
                if (this._loadingPointId == value)
                    return;
                this._loadingPointId = value;
                this.OnPropertyChanged(nameof(LoadingPointId));
            }
        }

        public int No
        {
            get { return this._no; }
            set
            {
                // No is an int kept apart from the database Id; the setter accepts any value,
                // including 0 or a negative number.
                if (this._no == value)
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        /// <summary>
        /// The field starts null until assigned. This setter reacts only to swapping the whole
        /// collection: adding or removing parcels raises the collection's own CollectionChanged,
        /// not PropertyChanged. Two distinct collections holding the same parcels count as
        /// different, so assigning a copy raises the event.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<Parcel> Parcels
        {
            get { return this._parcels; }
            set
            {
                if (Equals(this._parcels, value))
                    return;
                this._parcels = value;
                this.OnPropertyChanged(nameof(Parcels));
            }
        }

        [JsonIgnore]
        public virtual LoadingPoint UnloadingPoint
        {
            get { return this._unloadingPoint; }
            set
            {
                if (Equals(this._unloadingPoint, value))
                    return;
                this._unloadingPoint = value;
                this.OnPropertyChanged(nameof(UnloadingPoint));
            }
        }

        public int UnloadingPointId
        {
            get { return this._unloadingPointId; }
            set
            {
                // UnloadingPointId is compared independently of LoadingPointId, so both may hold
                // the same value.
                if (this._unloadingPointId == value)
                    return;
                this._unloadingPointId = value;
                this.OnPropertyChanged(nameof(UnloadingPointId));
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
            // Listeners receive this instance as sender, so a handler shared across several
            // positions can tell which one changed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
