/*
 * Entity row joining one ClassFieldsDescription to one ClassFieldsDescriptionDWFieldHeader and
 * carrying a DWFieldName and a ConstantText. Each member follows one pattern: compare with the
 * stored value, return if equal, and otherwise store it and raise PropertyChanged naming the
 * member. Both related entities appear twice, as a JsonIgnore navigation reference and as an int
 * id in its own field. The class never syncs such a pair, so whoever sets one must set the other.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ClassFieldsDescriptionDWFieldLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private ClassFieldsDescription _classFieldsDescription;
        private ClassFieldsDescriptionDWFieldHeader _classFieldsDescriptionDWFieldHeader;
        private int _classFieldsDescriptionDWFieldHeaderId;
        private int _classFieldsDescriptionId;
        private string _constantText;
        private string _dWFieldName;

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
        /// Virtual so that an Entity Framework proxy can override it. JsonIgnore leaves the related
        /// object, and everything it references, out of JSON.
        /// </summary>
        [JsonIgnore]
        public virtual ClassFieldsDescription ClassFieldsDescription
        {
            get { return this._classFieldsDescription; }
            set
            {
                if (Equals(this._classFieldsDescription, value))
                    return;
                this._classFieldsDescription = value;
                this.OnPropertyChanged(nameof(ClassFieldsDescription));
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

        /// <summary>
        /// This is a non-nullable int, so it holds 0 until it is assigned.
        /// </summary>
        public int ClassFieldsDescriptionId
        {
            get { return this._classFieldsDescriptionId; }
            set
            {
                if (this._classFieldsDescriptionId == value)
                    return;
                this._classFieldsDescriptionId = value;
                this.OnPropertyChanged(nameof(ClassFieldsDescriptionId));
            }
        }

        /// <summary>
        /// The comparison is ordinal, and null and "" count as different values here.
        /// </summary>
        public string ConstantText
        {
            get { return this._constantText; }
            set
            {
                if (string.Equals(this._constantText, value, StringComparison.Ordinal))
                    return;
                this._constantText = value;
                this.OnPropertyChanged(nameof(ConstantText));
            }
        }

        /// <summary>
        /// This is stored apart from ConstantText, and the class sets no rule that only one of the
        /// two is filled.
        /// </summary>
        public string DWFieldName
        {
            get { return this._dWFieldName; }
            set
            {
                if (string.Equals(this._dWFieldName, value, StringComparison.Ordinal))
                    return;
                this._dWFieldName = value;
                this.OnPropertyChanged(nameof(DWFieldName));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized on the event's backing field keeps listeners out of binary serialization
        /// of the link.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
