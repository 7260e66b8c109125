/*
 * Links one booking to one offer from FromDate on, with an optional ThruDate. Both ends are held
 * as navigations and as id values. Json.NET ignores the navigations, so a serialized link carries
 * BookingId and OfferId only. Every setter compares before storing and raises PropertyChanged only
 * on a real change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class BookingOfferLink : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Booking _booking;
        private int _bookingId;
        private DateTime _fromDate;
        private Offer _offer;
        private int _offerId;
        private DateTime? _thruDate;

        /// <summary>
        /// Filled by the database on insert; 0 until saved.
        /// </summary>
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
        /// Skipped in JSON, so the booking is not nested in a serialized link. Virtual so Entity
        /// Framework can load it lazily.
        /// </summary>
        [JsonIgnore]
        public virtual Booking Booking
        {
            get { return this._booking; }
            set
            {
                if (Equals(this._booking, value))
                    return;
                this._booking = value;
                this.OnPropertyChanged(nameof(Booking));
            }
        }

        /// <summary>
        /// Independent of Booking in this class; changing it does not update the navigation.
        /// </summary>
        public int BookingId
        {
            get { return this._bookingId; }
            set
            {
                if (this._bookingId == value)
                    return;
                this._bookingId = value;
                this.OnPropertyChanged(nameof(BookingId));
            }
        }

        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                // Not nullable, so a link always has a start date, defaulting to DateTime.MinValue
                // when never set. Only ticks are compared.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        /// <summary>
        /// Left out of JSON like Booking; only OfferId travels.
        /// </summary>
        [JsonIgnore]
        public virtual Offer Offer
        {
            get { return this._offer; }
            set
            {
                if (Equals(this._offer, value))
                    return;
                this._offer = value;
                this.OnPropertyChanged(nameof(Offer));
            }
        }

        public int OfferId
        {
            get { return this._offerId; }
            set
            {
                if (this._offerId == value)
                    return;
                this._offerId = value;
                this.OnPropertyChanged(nameof(OfferId));
            }
        }

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // Lifted comparison on DateTime?: null to a date, or a date to null, raises the
                // event, and equal ticks do not.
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
