using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleEquipment : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _horsepower;
        private string _kw;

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

        public string Horsepower
        {
            get { return this._horsepower; }
            set
            {
                if (string.Equals(this._horsepower, value, StringComparison.Ordinal))
                    return;
                this._horsepower = value;
                this.OnPropertyChanged(nameof(Horsepower));
            }
        }

        public string Kw
        {
            get { return this._kw; }
            set
            {
                if (string.Equals(this._kw, value, StringComparison.Ordinal))
                    return;
                this._kw = value;
                this.OnPropertyChanged(nameof(Kw));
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
