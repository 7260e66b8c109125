/*
 * Describes how a spreadsheet import is laid out: a name, creation date, whether a header row
 * exists, the header row index, the first data row and an optional template-type Category. Setters
 * store each value and raise PropertyChanged only on a change. The three layout values are
 * independent, so nothing here stops HeaderRowIndex from lying after DataStartRowIndex or being
 * set while HasHeaders is false.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ExcelImportTemplate : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private DateTime _createdDate;
        private int _dataStartRowIndex;
        private bool _hasHeaders;
        private int _headerRowIndex;
        private string _name;
        private Category _templateType;
        private int? _templateTypeId;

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
        /// Not filled in by the class, so an unassigned template keeps DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return this._createdDate; }
            set
            {
                if (this._createdDate == value)
                    return;
                this._createdDate = value;
                this.OnPropertyChanged(nameof(CreatedDate));
            }
        }

        /// <summary>
        /// No range check: zero and negative numbers are stored as given.
        /// </summary>
        public int DataStartRowIndex
        {
            get { return this._dataStartRowIndex; }
            set
            {
                if (this._dataStartRowIndex == value)
                    return;
                this._dataStartRowIndex = value;
                this.OnPropertyChanged(nameof(DataStartRowIndex));
            }
        }

        public bool HasHeaders
        {
            get { return this._hasHeaders; }
            set
            {
                if (this._hasHeaders == value)
                    return;
                this._hasHeaders = value;
                this.OnPropertyChanged(nameof(HasHeaders));
            }
        }

        public int HeaderRowIndex
        {
            get { return this._headerRowIndex; }
            set
            {
                if (this._headerRowIndex == value)
                    return;
                this._headerRowIndex = value;
                this.OnPropertyChanged(nameof(HeaderRowIndex));
            }
        }

        /// <summary>
        /// Ordinal comparison, so renaming "Prices" to "prices" counts as a change; name uniqueness
        /// is not checked here.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Any Category can be assigned; nothing here checks that it is one of
        /// EnumConstants.TemplateTypes. Setting it does not update TemplateTypeId.
        /// </summary>
        [JsonIgnore]
        public virtual Category TemplateType
        {
            get { return this._templateType; }
            set
            {
                if (Equals(this._templateType, value))
                    return;
                this._templateType = value;
                this.OnPropertyChanged(nameof(TemplateType));
            }
        }

        /// <summary>
        /// Nullable, so a template may have no type; the lifted == skips null over null but raises
        /// for null to a number.
        /// </summary>
        public int? TemplateTypeId
        {
            get { return this._templateTypeId; }
            set
            {
                if (this._templateTypeId == value)
                    return;
                this._templateTypeId = value;
                this.OnPropertyChanged(nameof(TemplateTypeId));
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
