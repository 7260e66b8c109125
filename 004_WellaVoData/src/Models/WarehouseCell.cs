using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class WarehouseCell : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _aisle;
        private int _warehouseId;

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

        public string Aisle
        {
            get { return this._aisle; }
            set
            {
                if (string.Equals(this._aisle, value, StringComparison.Ordinal))
                    return;
                this._aisle = value;
                this.OnPropertyChanged(nameof(Aisle));
            }
        }

        public int WarehouseId
        {
            get { return this._warehouseId; }
            set
            {
                if (this._warehouseId == value)
                    return;
                this._warehouseId = value;
                this.OnPropertyChanged(nameof(WarehouseId));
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
