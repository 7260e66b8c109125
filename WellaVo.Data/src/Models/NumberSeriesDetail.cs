/*
 * Stores one row with an identity key, a used flag and a 64-bit row value. Each setter raises
 * PropertyChanged only when the value differs, through a virtual OnPropertyChanged that subclasses
 * may override to react to edits.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class NumberSeriesDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _isUsed;
        /// <summary>
        /// Kept as long, so it can hold values beyond the int range used for Id.
        /// </summary>
        private long _rowId;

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

        public bool IsUsed
        {
            get { return this._isUsed; }
            set
            {
                if (this._isUsed == value)
                    return;
                this._isUsed = value;
                this.OnPropertyChanged(nameof(IsUsed));
            }
        }

        public long RowId
        {
            get { return this._rowId; }
            set
            {
                if (this._rowId == value)
                    return;
                this._rowId = value;
                this.OnPropertyChanged(nameof(RowId));
            }
        }

        #region Events

        /// <summary>
        /// The attribute targets the event's backing delegate field, so subscribers are left out of
        /// binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the delegate once, so an unsubscribe between the
            // check and the call cannot throw.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
