/*
 * A warehouse entity with a database-generated id, a required name, a cancelled flag and the
 * collection of its cells, each setter raising PropertyChanged only on a real change. The cells
 * collection is compared with object.Equals, which for two ObservableCollection instances means
 * the same instance. Assigning a different collection that holds the same cells therefore still
 * notifies.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Warehouse : EntityBase, INotifyPropertyChanged
    {
        private string _name;
        private ObservableCollection<WarehouseCell> _cells;
        private int _id;
        private bool _cancelled;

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

        public bool Cancelled
        {
            get { return this._cancelled; }
            set
            {
                if (this._cancelled == value)
                    return;
                this._cancelled = value;
                this.OnPropertyChanged(nameof(Cancelled));
            }
        }

        /// <summary>
        /// Required maps the column as not null, and Entity Framework's validation on save rejects
        /// a null or empty name.
        /// </summary>
        [Required]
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

        /// <summary>
        /// JsonIgnore leaves the cells out of JSON, and virtual lets Entity Framework's proxies
        /// load them lazily; when the cells are neither set nor loaded, the property stays null.
        /// </summary>
        [JsonIgnore]
        public virtual ObservableCollection<WarehouseCell> Cells
        {
            get { return this._cells; }
            set
            {
                if (Equals(this._cells, value))
                    return;
                this._cells = value;
                this.OnPropertyChanged(nameof(Cells));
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
