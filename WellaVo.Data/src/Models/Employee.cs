/*
 * Defines an employee record that Entity Framework stores and UI bindings can watch for changes.
 * Each setter compares the incoming value with its backing field and returns early when they are
 * equal, so PropertyChanged is raised only for real changes. Changing a name part also raises
 * notifications for FullName and FirstLastName, which are computed from those fields and are not
 * stored as columns. The data annotations feed both validation and the database schema. The
 * database generates Id on insert and computes ModifyUser and ModifyDate.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Net.Http;
using System.Runtime.CompilerServices;
using DataAnnotationsExtensions;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Holds the employee's name, nationality, insurance number and key dates, plus an optional
    /// resource Guid and a document id.
    /// </summary>
    public class Employee : EntityBase, IDocuWareDocument, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// These backing fields hold the state, and every setter compares against them before
        /// raising a notification.
        /// </summary>
        private int _id;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private int _nationalityId;
        private string _ssn;
        private DateTime? _birthDate;
        private DateTime? _hireDate;
        private DateTime? _leaveDate;
        private string _notes;
        private bool _isDefault;
        private Guid? _resourceGuid;
        private int? _docuwareDocumentId;
        private string _modifyUser;
        private DateTime? _modifyDate;
        #endregion

        #region Properties
        /// <summary>
        /// With Identity generation, EF leaves this value out of the INSERT and reads the generated
        /// key back after saving.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get => _id;
            set
            {
                // Returns early on an equal value so that reassigning the same key raises no
                // notification.
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// MaxLength limits validation input and sets the column size, so a 51-character first name
        /// fails validation.
        /// </summary>
        [MaxLength(50)]
        [Required(ErrorMessage = "FirstName")]
        public string FirstName
        {
            get => _firstName;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "anna" to "Anna" counts as a
                // change. Two nulls are equal, but null and "" differ.
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _firstName = value;
                // FullName and FirstLastName have no setters, so their change notifications are
                // raised here, before FirstName's own.
                OnPropertyChanged(nameof(FullName));
                OnPropertyChanged(nameof(FirstLastName));
                OnPropertyChanged();
            }
        }

        [MaxLength(50)]
        public string MiddleName
        {
            get => _middleName;
            set
            {
                if (string.Equals(_middleName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _middleName = value;
                // FirstLastName is not raised because the middle name appears only in FullName.
                OnPropertyChanged(nameof(FullName));
                OnPropertyChanged();
            }
        }

        [Required(ErrorMessage = "LastName")]
        [MaxLength(50)]
        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lastName = value;
                OnPropertyChanged(nameof(FullName));
                OnPropertyChanged(nameof(FirstLastName));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Required alone cannot reject an int, which is never null, so Min(1) is what rejects the
        /// default 0 when no nationality was chosen.
        /// </summary>
        [Required]
        [Min(1, ErrorMessage = "Nationality")]
        public int NationalityId
        {
            get => _nationalityId;
            set
            {
                if (_nationalityId == value)
                {
                    return;
                }

                _nationalityId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Required and limited to 20 characters; the error message is the literal string shown.
        /// </summary>
        [Required(ErrorMessage = "InsuranceNumber")]
        [MaxLength(20)]
        public string SSN
        {
            get => _ssn;
            set
            {
                if (string.Equals(_ssn, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ssn = value;
                OnPropertyChanged();
            }
        }

        public DateTime? BirthDate
        {
            get => _birthDate;
            set
            {
                // Nullable.Equals treats two nulls as equal and a null versus a date as different.
                // Two dates compare by ticks only, so differing DateTimeKind alone raises nothing.
                if (Nullable.Equals(_birthDate, value))
                {
                    return;
                }

                _birthDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime? HireDate
        {
            get => _hireDate;
            set
            {
                if (Nullable.Equals(_hireDate, value))
                {
                    return;
                }

                _hireDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime? LeaveDate
        {
            get => _leaveDate;
            set
            {
                if (Nullable.Equals(_leaveDate, value))
                {
                    return;
                }

                _leaveDate = value;
                OnPropertyChanged();
            }
        }

        public string Notes
        {
            get => _notes;
            set
            {
                if (string.Equals(_notes, value, StringComparison.Ordinal))
                {
                    return;
                }

                _notes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// string.Format prints a null part as empty, so with no middle name "Ann", null, "Lee"
        /// gives "Ann  Lee" with two spaces. NotMapped keeps this out of the table.
        /// </summary>
        [NotMapped]
        public string FullName => string.Format("{0} {1} {2}", FirstName, MiddleName, LastName);

        /// <summary>
        /// Recomputed on every read; a null first name gives a leading space, for example " Lee".
        /// </summary>
        [NotMapped]
        public string FirstLastName => string.Format("{0} {1}", FirstName, LastName);

        public bool IsDefault
        {
            get => _isDefault;
            set
            {
                if (_isDefault == value)
                {
                    return;
                }

                _isDefault = value;
                OnPropertyChanged();
            }
        }

        public Guid? ResourceGuid
        {
            get => _resourceGuid;
            set
            {
                if (Nullable.Equals(_resourceGuid, value))
                {
                    return;
                }

                _resourceGuid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Json.NET skips this property both when writing and when reading JSON.
        /// </summary>
        [JsonIgnore]
        public int? DocuwareDocumentId
        {
            get => _docuwareDocumentId;
            set
            {
                if (Nullable.Equals(_docuwareDocumentId, value))
                {
                    return;
                }

                _docuwareDocumentId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Because the column is Computed, EF never writes this value and reloads it after each
        /// save, so a value set in code is replaced by the database's value.
        /// </summary>
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get => _modifyUser;
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                {
                    return;
                }

                _modifyUser = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Database-computed in the same way as ModifyUser, and read back after each save.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _modifyDate;
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                {
                    return;
                }

                _modifyDate = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-generated delegate field, so
        /// serializers that honour it skip the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When no name is passed, CallerMemberName supplies the calling property's name. Copying
        /// the event to a local first stops a subscriber that unsubscribes between the null check
        /// and the call from causing a NullReferenceException.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
