/*
 * Holds a brand row with a database-assigned Id, a required Name, an optional No,
 * database-computed audit fields and a collection of VehicleModel items, raising PropertyChanged
 * from each setter only when the value changes. Equality and hashing use Id alone, as in the other
 * EntityBase-derived model here. Replacing the VehicleModel collection raises PropertyChanged,
 * while items added to or removed from it surface only through the collection's own
 * CollectionChanged event.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace WellaVo.Data.Models
{
    public class VehicleBrand : EntityBase, INotifyPropertyChanged
    {
        private int id;

        /// <summary>
        /// Identity leaves Id at 0 on a new instance until the database assigns it on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id

        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        private string name;

        [Required]
        [MaxLength(50)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Ordinal, case-sensitive comparison; null over null returns early without an
                // event.
                if (string.Equals((this.name), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private int? no;
        public int? No
        {
            get
            {
                return this.no;
            }
            set
            {
                // The lifted == on int? treats null == null as equal and 3 versus null as
                // different, so clearing a value raises No.
                if ((this.no == value))
                {
                    return;
                }

                this.no = value;
                this.OnPropertyChanged("No");
            }
        }


        private string modifyUser;
        /// <summary>
        /// Computed means the database supplies ModifyUser on insert and update; values assigned
        /// here are read back over rather than written by a mapping layer that honors it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        [MaxLength(128)]
        public string ModifyUser
        {
            get
            {
                return modifyUser;
            }
            set
            {
                if (string.Equals((this.modifyUser), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.modifyUser = value;
                this.OnPropertyChanged("ModifyUser");
            }
        }

        private DateTime? modifyDate;

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get
            {
                return modifyDate;
            }
            set
            {
                if ((this.modifyDate == value))
                {
                    return;
                }

                this.modifyDate = value;
                this.OnPropertyChanged("ModifyDate");
            }
        }



        #region NewComlumnEntity
        /// <summary>
        /// Backing field for the brand's models; it starts as null until something assigns a
        /// collection.
        /// </summary>
        private ObservableCollection<VehicleModel> vehicleModel;
        public virtual ObservableCollection<VehicleModel> VehicleModel
        {
            get
            {
                return vehicleModel;
            }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning a new collection with the same items still raises VehicleModel.
                if (object.Equals(this.vehicleModel, value))
                {
                    return;
                }

                this.vehicleModel = value;
                this.OnPropertyChanged("VehicleModel");
            }
        }
        #endregion NewComlumnEntity


        /// <summary>
        /// Returns true for the same reference or any VehicleBrand (or derived type) with the same
        /// Id, whatever the names; e.g. two new brands both at Id 0 compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            VehicleBrand equalObj = obj as VehicleBrand;

            if (equalObj == null)
            {
                return false;
            }
            else
            {
                if (this.Id == equalObj.Id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hash follows Id, so Id must not change while the brand sits in a HashSet or serves as a
        /// dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }


        #region Event Listing

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local first keeps a concurrent unsubscribe from nulling the
            // delegate between check and call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Event Listing
    }
}
