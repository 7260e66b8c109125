/*
 * Holds a positioned record for a device: coordinates, an entry time, a busy flag, and the company
 * and optional care recipient it is tied to, each as an id plus a name. Ids and names are stored
 * independently, and nothing here keeps a name in step with its id. Each setter compares against
 * the stored value, returns early when they are equal, and otherwise stores the value and raises
 * PropertyChanged with the property's name.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class DeviceLocationDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int? _careRecipientId;
        private string _careRecipientName;
        private int _companyId;
        private string _companyName;
        private DateTime? _entryTime;
        private bool _isBusy;
        private double _latitude;
        private double _longitude;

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

        /// <summary>
        /// Nullable comparison is lifted: null to null counts as unchanged, while null to 0 or 0 to
        /// null counts as a change and raises the event.
        /// </summary>
        public int? CareRecipientId
        {
            get { return this._careRecipientId; }
            set
            {
                if (this._careRecipientId == value)
                    return;
                this._careRecipientId = value;
                this.OnPropertyChanged(nameof(CareRecipientId));
            }
        }

        public string CareRecipientName
        {
            get { return this._careRecipientName; }
            set
            {
                if (string.Equals(this._careRecipientName, value, StringComparison.Ordinal))
                    return;
                this._careRecipientName = value;
                this.OnPropertyChanged(nameof(CareRecipientName));
            }
        }

        public int CompanyId
        {
            get { return this._companyId; }
            set
            {
                if (this._companyId == value)
                    return;
                this._companyId = value;
                this.OnPropertyChanged(nameof(CompanyId));
            }
        }

        public string CompanyName
        {
            get { return this._companyName; }
            set
            {
                if (string.Equals(this._companyName, value, StringComparison.Ordinal))
                    return;
                this._companyName = value;
                this.OnPropertyChanged(nameof(CompanyName));
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only, so assigning the same moment with a different
        /// Kind, say Utc instead of Local, is treated as unchanged and the stored Kind is kept.
        /// </summary>
        public DateTime? EntryTime
        {
            get { return this._entryTime; }
            set
            {
                if (this._entryTime == value)
                    return;
                this._entryTime = value;
                this.OnPropertyChanged(nameof(EntryTime));
            }
        }

        public bool IsBusy
        {
            get { return this._isBusy; }
            set
            {
                if (this._isBusy == value)
                    return;
                this._isBusy = value;
                this.OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// No range check applies here or on Longitude; any double, including values beyond plus or
        /// minus 90 or 180, is stored as given.
        /// </summary>
        public double Latitude
        {
            get { return this._latitude; }
            set
            {
                // Plain double equality: NaN never equals itself, so assigning NaN over NaN raises
                // the event each time, while 0.0 and -0.0 compare equal and raise nothing.
                if (this._latitude == value)
                    return;
                this._latitude = value;
                this.OnPropertyChanged(nameof(Latitude));
            }
        }

        public double Longitude
        {
            get { return this._longitude; }
            set
            {
                if (this._longitude == value)
                    return;
                this._longitude = value;
                this.OnPropertyChanged(nameof(Longitude));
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
