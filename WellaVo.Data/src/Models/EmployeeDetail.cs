/*
 * Holds an employee's contact and identity data: email, full name, personal number, a default
 * flag, and two Country references for country and nationality. The Country references are
 * JSON-ignored and virtual, so they stay out of Newtonsoft serialization while the plain values go
 * through. Like the other fields, they raise PropertyChanged only when a setter receives a value
 * that differs from the stored one.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class EmployeeDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        /// <summary>
        /// Country and Nationality are separate references and may point at the same Country
        /// instance or at different ones.
        /// </summary>
        private Country _country;
        private string _email;
        private string _fullName;
        private bool _isDefault;
        private Country _nationality;
        private string _personalNo;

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
        /// JsonIgnore leaves this reference out of Newtonsoft output and skips it on input; virtual
        /// lets a derived type override the accessors, and then the change check and event below
        /// run only if the override calls them.
        /// </summary>
        [JsonIgnore]
        public virtual Country Country
        {
            get { return this._country; }
            set
            {
                // The static object.Equals treats two nulls as equal and null against an instance
                // as different, and otherwise defers to the instance's Equals, which is reference
                // equality unless Country overrides it.
                if (Equals(this._country, value))
                    return;
                this._country = value;
                this.OnPropertyChanged(nameof(Country));
            }
        }

        public string Email
        {
            get { return this._email; }
            set
            {
                if (string.Equals(this._email, value, StringComparison.Ordinal))
                    return;
                this._email = value;
                this.OnPropertyChanged(nameof(Email));
            }
        }

        public string FullName
        {
            get { return this._fullName; }
            set
            {
                if (string.Equals(this._fullName, value, StringComparison.Ordinal))
                    return;
                this._fullName = value;
                this.OnPropertyChanged(nameof(FullName));
            }
        }

        public bool IsDefault
        {
            get { return this._isDefault; }
            set
            {
                if (this._isDefault == value)
                    return;
                this._isDefault = value;
                this.OnPropertyChanged(nameof(IsDefault));
            }
        }

        [JsonIgnore]
        public virtual Country Nationality
        {
            get { return this._nationality; }
            set
            {
                if (Equals(this._nationality, value))
                    return;
                this._nationality = value;
                this.OnPropertyChanged(nameof(Nationality));
            }
        }

        public string PersonalNo
        {
            get { return this._personalNo; }
            set
            {
                if (string.Equals(this._personalNo, value, StringComparison.Ordinal))
                    return;
                this._personalNo = value;
                this.OnPropertyChanged(nameof(PersonalNo));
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
