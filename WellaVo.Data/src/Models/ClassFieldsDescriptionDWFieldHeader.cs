/*
 * Entity row of settings grouped under one Category type: dialog, file cabinet and status field
 * ids, three status values and a FilterConnectionType. Filter and link rows point at a header
 * through ClassFieldsDescriptionDWFieldHeaderId. Every setter compares first and returns on
 * equality; otherwise it stores the value and raises PropertyChanged. Strings compare ordinally,
 * the enum and ints by value, and the Type reference by object.Equals. Type and TypeId live in
 * separate fields, and Type is left out of JSON.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ClassFieldsDescriptionDWFieldHeader : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _deletedStatusValue;
        private string _dialogId;
        private string _fileCabinetId;
        /// <summary>
        /// An enum field starts at the enum's 0 value until it is set.
        /// </summary>
        private FilterConnectionTypeEnum _filterConnectionType;
        private string _importedStatudValue;
        private string _paidStatusValue;
        private string _statusFieldId;
        private Category _type;
        private int _typeId;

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
        /// The comparison is ordinal, and null and an empty string differ, so switching between
        /// them raises the event.
        /// </summary>
        public string DeletedStatusValue
        {
            get { return this._deletedStatusValue; }
            set
            {
                if (string.Equals(this._deletedStatusValue, value, StringComparison.Ordinal))
                    return;
                this._deletedStatusValue = value;
                this.OnPropertyChanged(nameof(DeletedStatusValue));
            }
        }

        public string DialogId
        {
            get { return this._dialogId; }
            set
            {
                if (string.Equals(this._dialogId, value, StringComparison.Ordinal))
                    return;
                this._dialogId = value;
                this.OnPropertyChanged(nameof(DialogId));
            }
        }

        public string FileCabinetId
        {
            get { return this._fileCabinetId; }
            set
            {
                if (string.Equals(this._fileCabinetId, value, StringComparison.Ordinal))
                    return;
                this._fileCabinetId = value;
                this.OnPropertyChanged(nameof(FileCabinetId));
            }
        }

        /// <summary>
        /// Enum values compare by their numbers, so even an undefined value cast to the enum is
        /// stored and reported if it differs.
        /// </summary>
        public FilterConnectionTypeEnum FilterConnectionType
        {
            get { return this._filterConnectionType; }
            set
            {
                if (this._filterConnectionType == value)
                    return;
                this._filterConnectionType = value;
                this.OnPropertyChanged(nameof(FilterConnectionType));
            }
        }

        /// <summary>
        /// The event argument comes from nameof, so renaming this property also renames the
        /// notification that listeners receive.
        /// </summary>
        public string ImportedStatudValue
        {
            get { return this._importedStatudValue; }
            set
            {
                if (string.Equals(this._importedStatudValue, value, StringComparison.Ordinal))
                    return;
                this._importedStatudValue = value;
                this.OnPropertyChanged(nameof(ImportedStatudValue));
            }
        }

        public string PaidStatusValue
        {
            get { return this._paidStatusValue; }
            set
            {
                if (string.Equals(this._paidStatusValue, value, StringComparison.Ordinal))
                    return;
                this._paidStatusValue = value;
                this.OnPropertyChanged(nameof(PaidStatusValue));
            }
        }

        public string StatusFieldId
        {
            get { return this._statusFieldId; }
            set
            {
                if (string.Equals(this._statusFieldId, value, StringComparison.Ordinal))
                    return;
                this._statusFieldId = value;
                this.OnPropertyChanged(nameof(StatusFieldId));
            }
        }

        /// <summary>
        /// JsonIgnore keeps the Category out of JSON, so only TypeId travels. Setting Type does not
        /// change TypeId.
        /// </summary>
        [JsonIgnore]
        public virtual Category Type
        {
            get { return this._type; }
            set
            {
                if (Equals(this._type, value))
                    return;
                this._type = value;
                this.OnPropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// This is a plain int with no null state, so an unset header carries 0.
        /// </summary>
        public int TypeId
        {
            get { return this._typeId; }
            set
            {
                if (this._typeId == value)
                    return;
                this._typeId = value;
                this.OnPropertyChanged(nameof(TypeId));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each setter invokes this after it stores the value. The ?. operator reads the delegate
        /// once, so a handler removed between the check and the call cannot cause a null
        /// invocation.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
