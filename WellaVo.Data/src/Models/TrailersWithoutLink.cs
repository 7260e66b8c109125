/*
 * Holds a flat record of plate, VIN, code, model, brand, category and status data, raising
 * PropertyChanged from each setter only when the stored value actually changes. It derives from no
 * base class and does not override Equals or GetHashCode, so, unlike the other models here, two
 * instances are equal only when they are the same reference. Each property pairs a private field
 * with a guarded setter that passes its own name as a literal string to OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace WellaVo.Data.Models
{
    public class TrailersWithoutLink : INotifyPropertyChanged
    {
        /// <summary>
        /// Key makes Id the primary key; no DatabaseGenerated option is set here, unlike the Id of
        /// the other models.
        /// </summary>
        [Key]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                // Skipping equal values avoids raising Id for writes that change nothing.
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        #region Event Listing

        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so callers can raise the event with any name and a subclass can
        /// change how it is raised; property names are passed as literals, so renaming a property
        /// means updating its string too.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate even if a
            // handler unsubscribes in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Event Listing

        #region
        /// <summary>
        /// Backing field for Id; its position after the event has no effect on behavior.
        /// </summary>
        private int id;
        #endregion

        #region
        private bool isActive;

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (this.isActive == value)
                {
                    return;
                }

                this.isActive = value;
                this.OnPropertyChanged("IsActive");
            }
        }
        #endregion

        #region
        private int ownerId;
        /// <summary>
        /// OwnerId is a non-nullable int, so an instance that never sets it carries 0.
        /// </summary>
        public int OwnerId
        {
            get
            {
                return ownerId;
            }
            set
            {
                if (this.ownerId == value)
                {
                    return;
                }

                this.ownerId = value;
                this.OnPropertyChanged("OwnerId");
            }
        }
        #endregion

        #region
        private int? plateNumberId;
        public int? PlateNumberId
        {
            get
            {
                return plateNumberId;
            }
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus 0 as different, so
                // clearing 0 to null raises PlateNumberId.
                if (System.Nullable.Equals(this.plateNumberId, value))
                {
                    return;
                }

                this.plateNumberId = value;
                this.OnPropertyChanged("PlateNumberId");
            }
        }
        #endregion

        #region
        private string vIN;

        [MaxLength(50)]
        public string VIN
        {
            get
            {
                return vIN;
            }
            set
            {
                // Ordinal comparison means a change of case alone, such as "ab1" to "AB1", counts
                // as a change.
                if (string.Equals((this.vIN), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.vIN = value;
                this.OnPropertyChanged("VIN");
            }
        }

        #endregion

        #region
        private string code;
        /// <summary>
        /// Required fails validation for null, empty or whitespace-only text by default, and
        /// MaxLength(10) fails an 11-character code; the setter itself accepts any value.
        /// </summary>
        [MaxLength(10)]
        [Required]
        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                if (string.Equals((this.code), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.code = value;
                this.OnPropertyChanged("Code");
            }
        }
        #endregion

        #region
        private string modelName;
        [MaxLength(50)]
        [Required]
        public string ModelName
        {
            get
            {
                return modelName;
            }
            set
            {
                if (string.Equals((this.modelName), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.modelName = value;
                this.OnPropertyChanged("ModelName");
            }
        }
        #endregion

        #region
        private string brandName;
        [Required]
        [MaxLength(50)]
        public string BrandName
        {
            get
            {
                return brandName;
            }
            set
            {
                if (string.Equals((this.brandName), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.brandName = value;
                this.OnPropertyChanged("BrandName");
            }
        }
        #endregion

        #region
        private string plateNumber;

        [MaxLength(10)]
        public string PlateNumber
        {
            get
            {
                return plateNumber;
            }
            set
            {
                if (string.Equals((this.plateNumber), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.plateNumber = value;
                this.OnPropertyChanged("PlateNumber");
            }
        }
        #endregion

        #region
        private DateTime? plateRegistrationDate;

        /// <summary>
        /// Maps to a date column type, so only the calendar date is stored and any time of day is
        /// not kept.
        /// </summary>
        [Column(TypeName = "Date")]
        public DateTime? PlateRegistrationDate
        {
            get
            {
                return plateRegistrationDate;
            }
            set
            {
                if (System.Nullable.Equals(this.plateRegistrationDate, value))
                {
                    return;
                }

                this.plateRegistrationDate = value;
                this.OnPropertyChanged("PlateRegistrationDate");
            }
        }
        #endregion

        #region
        private int? categoryId;

        /// <summary>
        /// CategoryId and Category are stored separately; setting one does not update the other
        /// here.
        /// </summary>
        public int? CategoryId
        {
            get
            {
                return categoryId;
            }
            set
            {
                if (System.Nullable.Equals(this.categoryId, value))
                {
                    return;
                }

                this.categoryId = value;
                this.OnPropertyChanged("CategoryId");
            }
        }
        #endregion

        #region
        private Category category;

        public virtual Category Category //vehicle category
        {
            get
            {
                return category;
            }
            set
            {
                // object.Equals returns true for two nulls or the same reference and otherwise
                // defers to Category's own Equals, so an equal-but-distinct Category raises no
                // event.
                if (object.Equals(this.category, value))
                {
                    return;
                }

                this.category = value;
                this.OnPropertyChanged("Category");
            }
        }
        #endregion

        #region
        private string emissionClass;

        public string EmissionClass
        {
            get
            {
                return emissionClass;
            }
            set
            {
                if (string.Equals((this.emissionClass), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.emissionClass = value;
                this.OnPropertyChanged("EmissionClass");
            }
        }
        #endregion

        #region
        private bool isAttached;
        /// <summary>
        /// Computed marks IsAttached as produced by the database, so a mapping layer that honors
        /// the attribute reads it back instead of sending the assigned value.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public bool IsAttached
        {
            get
            {
                return isAttached;
            }
            set
            {
                if (this.isAttached == value)
                {
                    return;
                }

                this.isAttached = value;
                this.OnPropertyChanged("IsAttached");
            }
        }
        #endregion
    }
}
