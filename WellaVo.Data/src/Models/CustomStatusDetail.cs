/*
 * Holds only an identity and an IsInUse flag, raising PropertyChanged when either is set to a new
 * value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CustomStatusDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _isInUse;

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

        public bool IsInUse
        {
            get { return this._isInUse; }
            set
            {
                // Setting IsInUse to its current value is ignored: going from false to true raises
                // one event, and a second true raises none.
                if (this._isInUse == value)
                    return;
                this._isInUse = value;
                this.OnPropertyChanged(nameof(IsInUse));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Sends the property name exactly as given, which here is Id or IsInUse.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
