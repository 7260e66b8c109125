/*
 * Holds one row linking a string group identifier to a short role identifier under a
 * database-generated Id. Each setter stores a new value only when it differs from the current one
 * and then raises PropertyChanged with that property's name, so listeners hear only real changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class DWGroupDbRoleLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _dWGroupId;
        private short _roleId;

        /// <summary>
        /// Key with Identity marks this as the primary key that the database assigns on insert; a
        /// newly constructed instance holds 0 here until then.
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

        public string DWGroupId
        {
            get { return this._dWGroupId; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "a" to "A" raises the event,
                // while assigning null over null does not.
                if (string.Equals(this._dWGroupId, value, StringComparison.Ordinal))
                    return;
                this._dWGroupId = value;
                this.OnPropertyChanged(nameof(DWGroupId));
            }
        }

        /// <summary>
        /// Stored as a short, so only values from -32768 to 32767 fit.
        /// </summary>
        public short RoleId
        {
            get { return this._roleId; }
            set
            {
                if (this._roleId == value)
                    return;
                this._roleId = value;
                this.OnPropertyChanged(nameof(RoleId));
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
