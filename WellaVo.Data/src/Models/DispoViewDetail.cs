/*
 * Holds a row pairing a transport id with a start date, an end date, a number string and a plate
 * number, under a database-generated Id. StartDate and EndDate are both optional and set
 * independently, so nothing here checks that the end follows the start. Each setter returns early
 * on an equal value and otherwise stores it and raises PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class DispoViewDetail : EntityBase, INotifyPropertyChanged
    {
        private DateTime? _endDate;
        private string _no;
        private string _plateNumber;
        private int _id;
        private DateTime? _startDate;
        private int _transportId;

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
        /// Lifted comparison on DateTime?: null against a date is a change, and two dates with the
        /// same ticks but a different Kind are not.
        /// </summary>
        public DateTime? StartDate
        {
            get { return this._startDate; }
            set
            {
                if (this._startDate == value)
                    return;
                this._startDate = value;
                this.OnPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// TransportId is a plain int, so an unset value reads as 0 rather than null.
        /// </summary>
        public int TransportId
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

        public DateTime? EndDate
        {
            get { return this._endDate; }
            set
            {
                if (this._endDate == value)
                    return;
                this._endDate = value;
                this.OnPropertyChanged(nameof(EndDate));
            }
        }

        public string No
        {
            get { return this._no; }
            set
            {
                // Ordinal, case-sensitive comparison, so "ab1" replaced by "AB1" raises the event,
                // and added leading or trailing spaces also count as a difference.
                if (string.Equals(this._no, value, StringComparison.Ordinal))
                    return;
                this._no = value;
                this.OnPropertyChanged(nameof(No));
            }
        }

        public string PlateNumber
        {
            get { return this._plateNumber; }
            set
            {
                if (string.Equals(this._plateNumber, value, StringComparison.Ordinal))
                    return;
                this._plateNumber = value;
                this.OnPropertyChanged(nameof(PlateNumber));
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
