/*
 * Holds two nullable numbers, Horsepower and Kw, plus an identity key, raising PropertyChanged
 * only when a setter receives a new value. The two numbers are stored separately: neither setter
 * derives or updates the other, so the caller sets both.
 */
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
        private int? _horsepower;
        private double? _kw;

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

        public int? Horsepower
        {
            get { return this._horsepower; }
            set
            {
                if (this._horsepower == value)
                    return;
                this._horsepower = value;
                this.OnPropertyChanged(nameof(Horsepower));
            }
        }

        public double? Kw
        {
            get { return this._kw; }
            set
            {
                // Lifted double? equality applies here. Null to 0.0 is a change, and NaN never
                // equals a stored NaN, so reassigning NaN raises the event again.
                if (this._kw == value)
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
