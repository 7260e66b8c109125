/*
 * Stores a numbered position with a Reserved flag, wrapped in change notification. Each setter
 * skips unchanged values and otherwise raises PropertyChanged with the property's name. Id is
 * generated by the database on insert, so a new object carries 0 until it is saved.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Position : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _no;
        private bool _reserved;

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

        public bool Reserved
        {
            get { return this._reserved; }
            set
            {
                // A new Position starts with Reserved false, so assigning false first raises no
                // event; only the first switch to true notifies.
                if (this._reserved == value)
                    return;
                this._reserved = value;
                this.OnPropertyChanged(nameof(Reserved));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the delegate once, so with no subscribers nothing
            // happens and no exception is thrown.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
