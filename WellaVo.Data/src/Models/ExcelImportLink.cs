/*
 * Maps one spreadsheet column for an import: which ExcelImportTemplate it belongs to, the column
 * index and a TemplateConstantColumnId. Each setter stores its field and raises PropertyChanged
 * only when the integer or reference actually changes. The template navigation is excluded from
 * JSON, so serialized links carry only ImportTemplateId.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ExcelImportLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _columnIndex;
        private ExcelImportTemplate _importTemplate;
        private int _importTemplateId;
        private int _templateConstantColumnId;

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
        /// Any int is accepted, negatives included, and nothing here checks it against the
        /// template's header or data rows.
        /// </summary>
        public int ColumnIndex
        {
            get { return this._columnIndex; }
            set
            {
                if (this._columnIndex == value)
                    return;
                this._columnIndex = value;
                this.OnPropertyChanged(nameof(ColumnIndex));
            }
        }

        /// <summary>
        /// Setting this leaves ImportTemplateId as it was, and the reverse holds too; this class
        /// does not sync the two.
        /// </summary>
        [JsonIgnore]
        public virtual ExcelImportTemplate ImportTemplate
        {
            get { return this._importTemplate; }
            set
            {
                if (Equals(this._importTemplate, value))
                    return;
                this._importTemplate = value;
                this.OnPropertyChanged(nameof(ImportTemplate));
            }
        }

        public int ImportTemplateId
        {
            get { return this._importTemplateId; }
            set
            {
                if (this._importTemplateId == value)
                    return;
                this._importTemplateId = value;
                this.OnPropertyChanged(nameof(ImportTemplateId));
            }
        }

        /// <summary>
        /// A bare integer with no navigation in this class, so nothing here resolves what it refers
        /// to. Two links of one template may hold the same value without any check here.
        /// </summary>
        public int TemplateConstantColumnId
        {
            get { return this._templateConstantColumnId; }
            set
            {
                if (this._templateConstantColumnId == value)
                    return;
                this._templateConstantColumnId = value;
                this.OnPropertyChanged(nameof(TemplateConstantColumnId));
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
