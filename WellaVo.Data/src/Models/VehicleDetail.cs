/*
 * Holds a flat vehicle record with plate, VIN, code, model, brand, category, emission class,
 * description, download link and invoice number, raising PropertyChanged from each setter only
 * when the value actually changes. Its field set repeats that of TrailersWithoutLink plus three
 * text fields, but Id here is database-assigned, Code allows up to 20 characters instead of 10,
 * and Equals and GetHashCode are overridden to compare by Id. Every setter compares with its
 * backing field, writes it, then passes the property name as a literal to OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace WellaVo.Data.Models
{
    public class VehicleDetail : INotifyPropertyChanged
    {
        #region
        private int id;
        /// <summary>
        /// Key plus Identity means the database assigns Id on insert, so a new detail keeps 0 until
        /// saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                // No event when the assigned Id equals the current one.
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }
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
        /// Non-nullable, so an unset owner reads as 0 rather than null.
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
                // Nullable.Equals treats null and null as equal but null and 0 as different, so
                // going from 0 to null raises PlateNumberId.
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
                // Ordinal comparison: "wa1" to "WA1" counts as a change, null over null does not.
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
        /// Required fails null, empty or whitespace-only codes by default; MaxLength(20) fails a
        /// 21-character code. Neither is checked by the setter.
        /// </summary>
        [MaxLength(20)]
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
        /// <summary>
        /// Required and MaxLength(50) apply at validation and schema level only; the setter stores
        /// any string.
        /// </summary>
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

        /// <summary>
        /// MaxLength(10) limits plate text to 10 characters at validation and schema level.
        /// </summary>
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
        /// Date column type keeps only the calendar date; the time part of an assigned DateTime is
        /// not stored.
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
        /// CategoryId is kept independently of Category; assigning either one leaves the other
        /// unchanged.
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
                // object.Equals gives true for two nulls or the same reference and otherwise uses
                // Category's own Equals to decide.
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
        private string description;

        /// <summary>
        /// Description has no length or Required attribute, so validation places no limit on it.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (string.Equals((this.description), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }
        #endregion

        #region
        private string downloadLink;

        /// <summary>
        /// Stored as plain text; the setter does no format check on the value.
        /// </summary>
        public string DownloadLink
        {
            get
            {
                return downloadLink;
            }
            set
            {
                if (string.Equals((this.downloadLink), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.downloadLink = value;
                this.OnPropertyChanged("DownloadLink");
            }
        }
        #endregion

        #region
        private string invoiceNo;

        /// <summary>
        /// Ordinal comparison, so only an exact character match suppresses the InvoiceNo event.
        /// </summary>
        public string InvoiceNo
        {
            get
            {
                return invoiceNo;
            }
            set
            {
                if (string.Equals((this.invoiceNo), value, StringComparison.Ordinal))
                {
                    return;
                }

                this.invoiceNo = value;
                this.OnPropertyChanged("InvoiceNo");
            }
        }

        #endregion


        /// <summary>
        /// Only Id decides equality: two instances with Id 7 but different VINs compare equal, and
        /// a derived type passes the as-cast as well.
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

            VehicleDetail equalObj = obj as VehicleDetail;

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
        /// Int32 hashes to itself, so Id 7 gives 7; changing Id while the object is held in a
        /// hash-based collection leaves it under the old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }


        #region Event Listing
        /// <summary>
        /// NonSerialized applies to the event's backing field, so subscribers are left out when the
        /// entity is serialized with formatters that honor it.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate before the check means an unsubscribe in between cannot make
            // the call hit null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Event Listing
    }
}
