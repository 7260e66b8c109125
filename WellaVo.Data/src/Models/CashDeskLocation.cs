/*
 * Entity row pointing at one CashDesk through both a navigation reference and a DeviceId key.
 * Every setter returns early when the value is unchanged, and otherwise stores it and raises
 * PropertyChanged. Device and DeviceId are stored independently, so a caller that changes one must
 * keep the other in step itself.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CashDeskLocation : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private CashDesk _device;
        private int _deviceId;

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
        public virtual CashDesk Device
        {
            get { return this._device; }
            set
            {
                // The static object.Equals treats two nulls as equal and otherwise defers to the
                // instance's Equals, so assigning an equal entity again raises nothing.
                if (Equals(this._device, value))
                    return;
                this._device = value;
                this.OnPropertyChanged(nameof(Device));
            }
        }

        public int DeviceId
        {
            get { return this._deviceId; }
            set
            {
                if (this._deviceId == value)
                    return;
                this._deviceId = value;
                this.OnPropertyChanged(nameof(DeviceId));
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
