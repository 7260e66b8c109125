/*
 * Keeps a message with its date and read flag as an entity that raises PropertyChanged only when a
 * setter gets a different value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Notification : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _isRead;
        private string _message;
        private DateTime _date;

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

        public bool IsRead
        {
            get { return this._isRead; }
            set
            {
                // Setting the flag to its current value is silent, so repeatedly setting it to
                // true raises at most one event.
                if (this._isRead == value)
                    return;
                this._isRead = value;
                this.OnPropertyChanged(nameof(IsRead));
            }
        }

        public string Message
        {
            get { return this._message; }
            set
            {
                // String == compares by ordinal value, matching the string.Equals checks
                // elsewhere. Case changes raise the event, while null to null does not.
                if (this._message == value)
                    return;
                this._message = value;
                this.OnPropertyChanged(nameof(Message));
            }
        }

        public DateTime Date
        {
            get { return this._date; }
            set
            {
                // Only ticks are compared, so a value that differs just in Kind is ignored and the
                // old Kind kept. A new notification holds DateTime.MinValue until set.
                if (this._date == value)
                    return;
                this._date = value;
                this.OnPropertyChanged(nameof(Date));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // A no-op when nobody has subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
