/*
 * Records a parcel id against an optional transport id as plain numbers, with no object links.
 * Each setter raises PropertyChanged only when the value actually changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ParcelDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _parcelId;
        private int? _transportId;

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

        public int ParcelId
        {
            get { return this._parcelId; }
            set
            {
                if (this._parcelId == value)
                    return;
                this._parcelId = value;
                this.OnPropertyChanged(nameof(ParcelId));
            }
        }

        /// <summary>
        /// Nullable lifted comparison: null to null is no change, so no event fires. ParcelId,
        /// being a plain int, defaults to 0 instead.
        /// </summary>
        public int? TransportId
        {
            get { return this._transportId; }
            set
            {
                if (this._transportId == value)
                    return;
                this._transportId = value;
                this.OnPropertyChanged(nameof(TransportId));
            }
        }

        #region Events

        /// <summary>
        /// The field: target applies NonSerialized to the delegate field behind the event, so
        /// serializers honouring it skip subscribers.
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
