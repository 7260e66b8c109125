/*
 * Holds one row made of a database-assigned Id, a required Name, an optional No and two
 * database-computed audit fields, and reports every change through PropertyChanged. Each setter
 * compares the incoming value with its backing field and returns early when they match, so
 * listeners hear only real changes. Equality and hashing use Id alone, so two instances with the
 * same Id count as one entity in comparisons and in hash-based collections.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace WellaVo.Data.Models
{
    public class TelematicsServicesCategory : EntityBase, INotifyPropertyChanged
    {
        private int id;
        /// <summary>
        /// Identity means the database fills Id on insert, so a new instance keeps 0 until it is
        /// saved.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public int Id

        {
            get
            {
                return this.id;
            }
            set
            {
                // Returning early keeps the event quiet on no-op writes, e.g. assigning 5 over 5
                // raises nothing.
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
                return this.name;
            }
            set
            {
                // Ordinal comparison is case-sensitive, so "abc" to "ABC" raises Name, while null
                // over null returns early.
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
        /// Computed marks ModifyUser as produced by the database on insert and update, so a mapping
        /// layer that honors the attribute reads it back rather than writing the assigned value.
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





        /// <summary>
        /// Matches when obj is this same reference or a TelematicsServicesCategory (or derived
        /// type) with an equal Id; other fields are ignored, so two unsaved instances both holding
        /// Id 0 compare equal.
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

            TelematicsServicesCategory equalObj = obj as TelematicsServicesCategory;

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
        /// Int32 hashes to its own value, so Id 42 gives 42; changing Id while the object is a
        /// dictionary key or set member leaves it stored under the old hash.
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
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Event Listing
    }
}
