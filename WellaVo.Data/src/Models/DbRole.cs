/*
 * Holds a named role with an integer Uid alongside its database-generated Id; the two are separate
 * fields and nothing here keeps them equal. Every setter skips unchanged values and otherwise
 * stores the value, then calls OnPropertyChanged, which passes the property name to any
 * PropertyChanged subscribers.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class DbRole : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _name;
        private int _uid;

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

        public int Uid
        {
            get { return this._uid; }
            set
            {
                if (this._uid == value)
                    return;
                this._uid = value;
                this.OnPropertyChanged(nameof(Uid));
            }
        }

        #region Events

        /// <summary>
        /// NonSerialized on the event's backing field keeps subscriber delegates out of
        /// formatter-based serialization, so handlers are not carried along with the data.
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
