/*
 * Holds a payment-terms record, a database-generated Id and a Code, and raises PropertyChanged
 * when a setter actually changes a value. Each setter compares the incoming value with the stored
 * one first and returns without notifying when they match.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class PaymentTerms : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _code;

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

        public string Code
        {
            get { return this._code; }
            set
            {
                // The ordinal comparison is case-sensitive, so replacing "ab" with "AB" counts as
                // a change and notifies. It is also null-safe: null over null is no change.
                if (string.Equals(this._code, value, StringComparison.Ordinal))
                    return;
                this._code = value;
                this.OnPropertyChanged(nameof(Code));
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
