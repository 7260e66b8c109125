/*
 * Models a price list: a name, an optional window between FromDate and ThruDate, an active flag, a
 * Type of CustomStatus, and two collections of lines. Scalar and reference setters alike return
 * early when the new value equals the stored one, so PropertyChanged fires only on real changes.
 * The navigation and collection properties are left out of JSON, so a serialized price list
 * carries TypeId but neither its Type nor any lines.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class PriceList : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private DateTime? _fromDate;
        private bool _isActive;
        /// <summary>
        /// Both collections start as null and nothing in this class creates them, so reading Lines
        /// or LinesWithPicture before assignment or loading yields null.
        /// </summary>
        private ObservableCollection<PriceListLine> _lines;
        private ObservableCollection<PriceListLineDetail> _linesWithPicture;
        private string _name;
        private DateTime? _thruDate;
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

        public DateTime? FromDate
        {
            get { return this._fromDate; }
            set
            {
                // Nullable DateTime equality treats two nulls as equal and null versus any date as
                // different, so clearing a set date notifies. DateTime equality compares ticks
                // only, so a value that differs just in Kind is treated as unchanged and the old
                // Kind stays.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public bool IsActive
        {
            get { return this._isActive; }
            set
            {
                if (this._isActive == value)
                    return;
                this._isActive = value;
                this.OnPropertyChanged(nameof(IsActive));
            }
        }

        [JsonIgnore]
        public virtual ObservableCollection<PriceListLine> Lines
        {
            get { return this._lines; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check.
                // Replacing the collection notifies, but adding or removing lines inside it raises
                // only the collection's own CollectionChanged, not PropertyChanged here.
                if (Equals(this._lines, value))
                    return;
                this._lines = value;
                this.OnPropertyChanged(nameof(Lines));
            }
        }

        [JsonIgnore]
        public virtual ObservableCollection<PriceListLineDetail> LinesWithPicture
        {
            get { return this._linesWithPicture; }
            set
            {
                if (Equals(this._linesWithPicture, value))
                    return;
                this._linesWithPicture = value;
                this.OnPropertyChanged(nameof(LinesWithPicture));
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

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
            }
        }

        /// <summary>
        /// No ForeignKey attribute ties Type to TypeId here, and the two are stored in separate
        /// fields, so setting one leaves the other as it was.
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
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
