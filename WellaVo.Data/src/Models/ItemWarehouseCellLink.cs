/*
 * Joins an item id to a warehouse cell as a change-notifying entity. Item.WarehouseLinks holds
 * these records. The cell object is JsonIgnore, so JSON output keeps only ItemId and
 * WarehouseCellId.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ItemWarehouseCellLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _itemId;
        private WarehouseCell _warehouseCell;
        private int _warehouseCellId;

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
        /// Only the number is held for the item side, and the link has no Item object property.
        /// </summary>
        public int ItemId
        {
            get { return this._itemId; }
            set
            {
                if (this._itemId == value)
                    return;
                this._itemId = value;
                this.OnPropertyChanged(nameof(ItemId));
            }
        }

        /// <summary>
        /// Skipped in JSON and virtual, so a subclass can override it. WarehouseCellId is the
        /// serialized reference.
        /// </summary>
        [JsonIgnore]
        public virtual WarehouseCell WarehouseCell
        {
            get { return this._warehouseCell; }
            set
            {
                // With the static object.Equals, the same instance or two nulls are silent, and
                // otherwise the cell's own Equals decides.
                if (Equals(this._warehouseCell, value))
                    return;
                this._warehouseCell = value;
                this.OnPropertyChanged(nameof(WarehouseCell));
            }
        }

        public int WarehouseCellId
        {
            get { return this._warehouseCellId; }
            set
            {
                if (this._warehouseCellId == value)
                    return;
                this._warehouseCellId = value;
                this.OnPropertyChanged(nameof(WarehouseCellId));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized on the delegate field keeps handlers out of formatter output.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Raises the event only when someone listens, and the name passed is not checked.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
