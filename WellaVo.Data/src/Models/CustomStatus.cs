/*
 * Describes a status with a name, a colour string and a number, linked to another CustomStatus
 * through Type and TypeId, and notifies listeners of each actual change. Because Type refers to
 * the same class, statuses can point at one another. The reference is skipped by JSON, while
 * TypeId is kept.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CustomStatus : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _colour;
        private string _name;
        private int _no;
        private CustomStatus _type;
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

        public string Colour
        {
            get { return this._colour; }
            set
            {
                // Colour is compared as exact text, so two spellings that differ only in case
                // count as a change.
                if (string.Equals(this._colour, value, StringComparison.Ordinal))
                    return;
                this._colour = value;
                this.OnPropertyChanged(nameof(Colour));
            }
        }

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

        public int No
        {
            get { return this._no; }
            set
            {
                if (this._no == value)
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        /// <summary>
        /// The setter accepts any CustomStatus instance, including this one, and equality goes
        /// through object.Equals as with other references.
        /// </summary>
        [JsonIgnore]
        public virtual CustomStatus Type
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
        /// TypeId is non-nullable, so a status whose type was never set holds 0.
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

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Raised once per effective change, so a handler sees one notification for each
            // property that actually moved.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
