/*
 * A storage cell of a warehouse, placed by an aisle label, a bay number and a height number, with
 * a database-generated id and the id of its warehouse. Each setter stores a value and raises
 * PropertyChanged only when the value differs from the current one. Aisle is compared ordinally
 * and the numbers by value.
 */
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
        private int _bay;
        private int _height;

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

        /// <summary>
        /// No navigation property to Warehouse stands in this class. By Entity Framework's naming
        /// convention (the principal type's name plus its key name), this column is the foreign key
        /// behind Warehouse.Cells.
        /// </summary>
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

        /// <summary>
        /// Bay and Height are plain ints, so a cell whose numbers were never set reads 0, not null.
        /// </summary>
        public int Bay
        {
            get { return this._bay; }
            set
            {
                if (this._bay == value)
                    return;
                this._bay = value;
                this.OnPropertyChanged(nameof(Bay));
            }
        }

        public int Height
        {
            get { return this._height; }
            set
            {
                if (this._height == value)
                    return;
                this._height = value;
                this.OnPropertyChanged(nameof(Height));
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
