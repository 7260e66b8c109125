/*
 * Carries a short summary of a template: Id, Name, validity dates and a SubscriptionsCount. Every
 * setter follows one pattern: skip the assignment if it equals the stored value, otherwise store
 * it and raise PropertyChanged with the property name. The count is only stored here, never
 * computed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class SubscriptionTemplateDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private int _subscriptionsCount;
        private string _name;
        private DateTime? _validFrom;
        private DateTime? _validTo;

        /// <summary>
        /// With the Identity option the database assigns Id on insert; an unsaved instance normally
        /// holds 0.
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
        /// SubscriptionsCount is a plain stored number. Nothing in this class keeps it in step with
        /// any actual set of subscriptions.
        /// </summary>
        public int SubscriptionsCount
        {
            get { return this._subscriptionsCount; }
            set
            {
                if (this._subscriptionsCount == value)
                    return;
                this._subscriptionsCount = value;
                this.OnPropertyChanged(nameof(SubscriptionsCount));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                // The ordinal, case-sensitive comparison means a change of letter case alone still
                // notifies.
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        public DateTime? ValidFrom
        {
            get { return this._validFrom; }
            set
            {
                // Dates compare by ticks only, and null differs from any date, so moving between
                // null and a date always notifies.
                if (this._validFrom == value)
                    return;
                this._validFrom = value;
                this.OnPropertyChanged(nameof(ValidFrom));
            }
        }

        public DateTime? ValidTo
        {
            get { return this._validTo; }
            set
            {
                if (this._validTo == value)
                    return;
                this._validTo = value;
                this.OnPropertyChanged(nameof(ValidTo));
            }
        }

        #region Events

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Invoking through ?. does nothing when no handler is subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
