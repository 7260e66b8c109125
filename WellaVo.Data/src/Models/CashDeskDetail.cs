/*
 * An entity holding a device number under a database-assigned Id. Its setters raise
 * PropertyChanged only when the value changes. Validation and the value dump for logs come from
 * EntityBase.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CashDeskDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _deviceNo;

        /// <summary>
        /// The database assigns Id on insert, so unsaved instances read 0.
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

        public string DeviceNo
        {
            get { return this._deviceNo; }
            set
            {
                // An ordinal check: "ab1" to "AB1" raises the event, and null to null does not.
                if (string.Equals(this._deviceNo, value, StringComparison.Ordinal))
                    return;
                this._deviceNo = value;
                this.OnPropertyChanged(nameof(DeviceNo));
            }
        }

        #region Events

        /// <summary>
        /// Attached to the event's backing field, so binary serialization leaves the subscribers
        /// out.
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
