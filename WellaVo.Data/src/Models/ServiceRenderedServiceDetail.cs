/*
 * Holds a service detail with a name, a required measure unit id and an optional VAT rate, and
 * raises PropertyChanged when any setter stores a new value. MeasureUnitId has no navigation
 * property, while VatRateId is paired with a VatRate navigation.
 */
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
        private string _name;
        private int? _vatRateId;
        private VatRate _vatRate;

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

        public string Name
        {
            get { return this._name; }
            set
            {
                // String == compares contents ordinally, so this check behaves like the ordinal
                // string.Equals checks in the other models.
                if (this._name == value)
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Nullable, so a detail may exist with no VAT rate; null versus 0 counts as a change.
        /// </summary>
        public int? VatRateId
        {
            get { return this._vatRateId; }
            set
            {
                if (this._vatRateId == value)
                    return;
                this._vatRateId = value;
                this.OnPropertyChanged(nameof(VatRateId));
            }
        }

        /// <summary>
        /// Unlike the navigations in the other models, VatRate has no JsonIgnore, so Newtonsoft
        /// serializes the loaded rate object together with this detail. Its setter uses the ==
        /// operator rather than Equals, which is a reference comparison for a class that declares
        /// no operator of its own.
        /// </summary>
        public virtual VatRate VatRate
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
