/*
 * Entity row pairing a PropertyName with a DisplayName under a numeric TypeId. Every setter leaves
 * the field alone and stays silent when the new value equals the old one; otherwise it stores the
 * value and raises PropertyChanged. TypeId has no navigation property here, so nothing in this
 * class ties it to another row.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ClassFieldsDescription : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _displayName;
        private string _propertyName;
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

        public string DisplayName
        {
            get { return this._displayName; }
            set
            {
                // The comparison is ordinal: "Name" and "name" differ and raise the event, and
                // null equals only null.
                if (string.Equals(this._displayName, value, StringComparison.Ordinal))
                    return;
                this._displayName = value;
                this.OnPropertyChanged(nameof(DisplayName));
            }
        }

        public string PropertyName
        {
            get { return this._propertyName; }
            set
            {
                if (string.Equals(this._propertyName, value, StringComparison.Ordinal))
                    return;
                this._propertyName = value;
                this.OnPropertyChanged(nameof(PropertyName));
            }
        }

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

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-generated delegate field, so binary
        /// serialization skips the subscribers instead of trying to serialize them along with the
        /// entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
