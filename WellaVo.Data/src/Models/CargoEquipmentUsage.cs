/*
 * Links a parcel to a piece of cargo equipment, with an optional quantity and an Exchange flag, as
 * a change-notifying entity. Each relation is held twice, as a nullable id and as a virtual
 * navigation object. The two setters are independent: assigning Equipment leaves EquipmentId
 * unchanged and vice versa, so keeping them in step is up to the caller. Every setter returns
 * early on an equal value, so PropertyChanged fires only on real changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace WellaVo.Data.Models
{
    public class CargoEquipmentUsage : EntityBase, INotifyPropertyChanged
    {
        private int _Id;
        [Key()]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get => _Id;
            set
            {
                if (_Id == value)
                {
                    return;
                }
                _Id = value;
                OnPropertyChanged(nameof(Id));
            }
        }


        /// <summary>
        /// Nullable, so a usage row can exist with no parcel. Assigning null over null raises no
        /// event.
        /// </summary>
        private int? _ParcelId;
        public int? ParcelId
        {
            get => _ParcelId;
            set
            {
                if (Nullable.Equals(_ParcelId, value))
                {
                    return;
                }
                _ParcelId = value;
                OnPropertyChanged(nameof(ParcelId));
            }
        }


        private Parcel _Parcel;
        /// <summary>
        /// Virtual, so a derived proxy can override it. When the references differ and neither is
        /// null, object.Equals defers to Parcel's own Equals.
        /// </summary>
        public virtual Parcel Parcel
        {
            get => _Parcel;
            set
            {
                if (object.Equals(_Parcel, value))
                {
                    return;
                }
                _Parcel = value;
                OnPropertyChanged(nameof(Parcel));
            }
        }


        private int? _EquipmentId;
        public int? EquipmentId
        {
            get => _EquipmentId;
            set
            {
                if (Nullable.Equals(_EquipmentId, value))
                {
                    return;
                }
                _EquipmentId = value;
                OnPropertyChanged(nameof(EquipmentId));
            }
        }


        private CargoEquipment _Equipment;
        public virtual CargoEquipment Equipment
        {
            get => _Equipment;
            set
            {
                if (object.Equals(_Equipment, value))
                {
                    return;
                }
                _Equipment = value;
                OnPropertyChanged(nameof(Equipment));
            }
        }


        /// <summary>
        /// Null is distinct from 0 here: changing null to 0 raises PropertyChanged because
        /// Nullable.Equals sees the two as different.
        /// </summary>
        private int? _Quantity;
        public int? Quantity
        {
            get => _Quantity;
            set
            {
                if (Nullable.Equals(_Quantity, value))
                {
                    return;
                }
                _Quantity = value;
                OnPropertyChanged(nameof(Quantity));
            }
        }


        /// <summary>
        /// A plain bool defaults to false on a new instance, so the first assignment of false
        /// raises no event.
        /// </summary>
        private bool _Exchange;
        public bool Exchange
        {
            get => _Exchange;
            set
            {
                if (_Exchange == value)
                {
                    return;
                }
                _Exchange = value;
                OnPropertyChanged(nameof(Exchange));
            }
        }


        private string _ModifyUser;
        /// <summary>
        /// MaxLength(128) is checked only by validation. Computed marks the column as
        /// database-filled, so a mapper honouring it does not send this value on save.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get => _ModifyUser;
            set
            {
                if (string.Equals(_ModifyUser, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ModifyUser = value;
                OnPropertyChanged(nameof(ModifyUser));
            }
        }



        private DateTime? _ModifyDate;
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (Nullable.Equals(_ModifyDate, value))
                {
                    return;
                }
                _ModifyDate = value;
                OnPropertyChanged(nameof(ModifyDate));
            }
        }
        #region INotifyPropertyChanged Members
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name. The local copy of the delegate keeps a
        /// concurrent unsubscribe from turning the call into a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

}
