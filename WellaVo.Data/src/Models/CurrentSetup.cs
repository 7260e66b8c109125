/*
 * Holds one named decimal setting with a visibility flag, and raises PropertyChanged whenever Id,
 * IsVisible, Name or Value is set to something different from what is stored.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CurrentSetup : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private bool _isVisible;
        private string _name;
        private Nullable<decimal> _value;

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

        public bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                if (this._isVisible == value)
                    return;
                this._isVisible = value;
                this.OnPropertyChanged(nameof(IsVisible));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                // Ordinal comparison makes "Rate" and "rate" different names, so switching between
                // them raises the event.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public Nullable<decimal> Value
        {
            get { return this._value; }
            set
            {
                // object.Equals on the boxed nullable treats two nulls as equal and null against a
                // number as different, and it treats 1.0 and 1.00 as equal because decimal ignores
                // scale, so that write is dropped.
                if (Equals(this._value, value))
                    return;
                this._value = value;
                this.OnPropertyChanged(nameof(Value));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // No subscriber means no effect, so a setting loaded before any binding exists raises
            // nothing that is observed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
