using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class SubscriptionTemplateDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _subscriptionsCount;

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

        public int SubscriptionsCount
        {
            get { return this._subscriptionsCount; }
            set
            {
                if (this._subscriptionsCount == value)
                    return;
                this._subscriptionsCount = value;
                this.OnPropertyChanged(nameof(SubscriptionsCount));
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
