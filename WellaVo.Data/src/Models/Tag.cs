/*
 * Holds one tag: its Id, its Name, a Levels string and a type reached through TypeId and the Type
 * navigation. Each setter stores the value only when it differs, then raises PropertyChanged with
 * the property name. The Type object is left out of JSON, while TypeId stays.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Tag : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _levels;
        private TagType _type;
        private int _typeId;
        private string _name;

        /// <summary>
        /// The database assigns Id on insert because of the Identity option.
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

        /// <summary>
        /// Levels is stored as raw text. Nothing here parses or validates its format, so any
        /// string, including null or empty, is accepted.
        /// </summary>
        public string Levels
        {
            get { return this._levels; }
            set
            {
                if (string.Equals(this._levels, value, StringComparison.Ordinal))
                    return;
                this._levels = value;
                this.OnPropertyChanged(nameof(Levels));
            }
        }

        [JsonIgnore]
        public virtual TagType Type
        {
            get { return this._type; }
            set
            {
                // object.Equals handles null on both sides, so assigning or clearing Type needs no
                // null guard.
                if (Equals(this._type, value))
                    return;
                this._type = value;
                this.OnPropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// TypeId is a non-nullable int, so every tag carries a type key; the default is 0 until
        /// one is assigned.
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

        public string Name
        {
            get { return this._name; }
            set
            {
                // The comparison is ordinal and case-sensitive: "Red" to "red" notifies, while
                // null to null does not.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The event is read once and invoked only if handlers exist, so calling with no
            // subscribers is harmless.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
