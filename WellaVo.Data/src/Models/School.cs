/*
 * Describes a school tied to a company by CompanyId, with a FromDate that always holds a value and
 * an optional ThruDate. No navigation property accompanies CompanyId, so only the raw id is stored
 * and serialized. Setters notify through PropertyChanged only when the new value differs from the
 * stored one.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class School : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _companyId;
        private DateTime _fromDate;
        private DateTime? _thruDate;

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

        /// <summary>
        /// FromDate is non-nullable and starts at DateTime.MinValue; nothing here checks that it
        /// lies before ThruDate.
        /// </summary>
        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // Nullable DateTime equality treats two nulls as equal and null as different from
                // any date, so clearing ThruDate or setting it for the first time notifies.
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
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
