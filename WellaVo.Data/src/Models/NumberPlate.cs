/*
 * Stores a plate number and its registration date as an entity that raises PropertyChanged only
 * for real changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class NumberPlate : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _number;
        private DateTime _registrationDate;

        /// <summary>
        /// Generated by the database on insert, and 0 on a new plate.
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

        public string Number
        {
            get { return this._number; }
            set
            {
                // The check is ordinal and case-sensitive, so "abc" to "ABC" counts as a change.
                // No format check is applied to the text.
                if (string.Equals(this._number, value, StringComparison.Ordinal))
                    return;
                this._number = value;
                this.OnPropertyChanged(nameof(Number));
            }
        }

        public DateTime RegistrationDate
        {
            get { return this._registrationDate; }
            set
            {
                // Non-nullable, so an unset plate reads DateTime.MinValue. Differences in Kind
                // alone are ignored by the tick comparison.
                if (this._registrationDate == value)
                    return;
                this._registrationDate = value;
                this.OnPropertyChanged(nameof(RegistrationDate));
            }
        }

        #region Events

        /// <summary>
        /// The field-targeted attribute excludes subscribers from serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Skipped when there are no listeners.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
