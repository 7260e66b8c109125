using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ServiceRenderedServiceDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _measureUnitId;
        private decimal? _vatRate;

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

        public int MeasureUnitId
        {
            get { return this._measureUnitId; }
            set
            {
                if (this._measureUnitId == value)
                    return;
                this._measureUnitId = value;
                this.OnPropertyChanged(nameof(MeasureUnitId));
            }
        }

        public decimal? VatRate
        {
            get { return this._vatRate; }
            set
            {
                if (this._vatRate == value)
                    return;
                this._vatRate = value;
                this.OnPropertyChanged(nameof(VatRate));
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
