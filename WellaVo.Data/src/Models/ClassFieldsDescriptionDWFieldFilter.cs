/*
 * Entity row attaching a DocuWareField name and a DocuWareFieldValues string to one
 * ClassFieldsDescriptionDWFieldHeader. Each setter returns at once on an unchanged value, and
 * otherwise stores it and raises PropertyChanged. The header reference is JsonIgnore and virtual,
 * while the header id is a plain int in its own field. As a result, JSON output holds only the id,
 * and assigning one of the pair never updates the other.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ClassFieldsDescriptionDWFieldFilter : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private ClassFieldsDescriptionDWFieldHeader _classFieldsDescriptionDWFieldHeader;
        private int _classFieldsDescriptionDWFieldHeaderId;
        private string _docuWareField;
        private string _docuWareFieldValues;

        /// <summary>
        /// The database generates this on insert, and a new instance holds 0 here until then.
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

        [JsonIgnore]
        public virtual ClassFieldsDescriptionDWFieldHeader ClassFieldsDescriptionDWFieldHeader
        {
            get { return this._classFieldsDescriptionDWFieldHeader; }
            set
            {
                if (Equals(this._classFieldsDescriptionDWFieldHeader, value))
                    return;
                this._classFieldsDescriptionDWFieldHeader = value;
                this.OnPropertyChanged(nameof(ClassFieldsDescriptionDWFieldHeader));
            }
        }

        public int ClassFieldsDescriptionDWFieldHeaderId
        {
            get { return this._classFieldsDescriptionDWFieldHeaderId; }
            set
            {
                if (this._classFieldsDescriptionDWFieldHeaderId == value)
                    return;
                this._classFieldsDescriptionDWFieldHeaderId = value;
                this.OnPropertyChanged(nameof(ClassFieldsDescriptionDWFieldHeaderId));
            }
        }

        public string DocuWareField
        {
            get { return this._docuWareField; }
            set
            {
                if (string.Equals(this._docuWareField, value, StringComparison.Ordinal))
                    return;
                this._docuWareField = value;
                this.OnPropertyChanged(nameof(DocuWareField));
            }
        }

        /// <summary>
        /// This is held as one string, and this class neither splits nor checks it. The ordinal
        /// comparison means that reordering its content counts as a change.
        /// </summary>
        public string DocuWareFieldValues
        {
            get { return this._docuWareFieldValues; }
            set
            {
                if (string.Equals(this._docuWareFieldValues, value, StringComparison.Ordinal))
                    return;
                this._docuWareFieldValues = value;
                this.OnPropertyChanged(nameof(DocuWareFieldValues));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so a subclass can hook every notification. The null-conditional call
        /// makes it a no-op when there are no subscribers.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
