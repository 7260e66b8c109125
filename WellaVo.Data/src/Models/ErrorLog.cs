/*
 * Stores one logged error as a database row: when it happened, the user name, the exception text
 * and a text copy of the data involved. Setters write private fields and raise PropertyChanged
 * only on a change, comparing strings ordinally and the time by ticks.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class ErrorLog : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _dataObjectContent;
        private DateTime _errorTime;
        private string _exceptionToString;
        private string _userName;

        /// <summary>
        /// Filled in by the database on insert, so a new entry carries 0 until it is saved.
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
        /// Plain text with no length or format check here; any string, null included, is stored as
        /// given.
        /// </summary>
        public string DataObjectContent
        {
            get { return this._dataObjectContent; }
            set
            {
                if (string.Equals(this._dataObjectContent, value, StringComparison.Ordinal))
                    return;
                this._dataObjectContent = value;
                this.OnPropertyChanged(nameof(DataObjectContent));
            }
        }

        /// <summary>
        /// Not set automatically, so an entry built without assigning it keeps DateTime.MinValue.
        /// Because == ignores Kind, reassigning the same ticks as Utc over Local is skipped.
        /// </summary>
        public DateTime ErrorTime
        {
            get { return this._errorTime; }
            set
            {
                if (this._errorTime == value)
                    return;
                this._errorTime = value;
                this.OnPropertyChanged(nameof(ErrorTime));
            }
        }

        public string ExceptionToString
        {
            get { return this._exceptionToString; }
            set
            {
                if (string.Equals(this._exceptionToString, value, StringComparison.Ordinal))
                    return;
                this._exceptionToString = value;
                this.OnPropertyChanged(nameof(ExceptionToString));
            }
        }

        public string UserName
        {
            get { return this._userName; }
            set
            {
                if (string.Equals(this._userName, value, StringComparison.Ordinal))
                    return;
                this._userName = value;
                this.OnPropertyChanged(nameof(UserName));
            }
        }

        #region Events

        /// <summary>
        /// Targets the backing delegate field, so serializers that honour NonSerialized skip the
        /// subscriber list.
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
