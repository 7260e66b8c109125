/*
 * Holds a flat set of values about a company: its name as a plain string, the company id, role
 * flags, and links to payment terms, a language, a currency and three countries. Most properties
 * use the compare, store, notify setter, so each real change raises PropertyChanged with that
 * property's name after the value is stored. The three nullable country ids and CurrencyId are
 * plain auto-properties instead, so assigning them raises no event. None of the linked objects
 * appear in JSON.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyDetail : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _company;
        private int _companyId;
        private bool _isActive;
        private bool _isCareRecipient;
        private bool _isClient;
        private PaymentTerms _paymentTerms;
        private Country _shippingAddressCountry;
        private Language _language;
        private Country _companyAddressCountry;
        private bool _isCareGiver;
        private bool _isOrganisation;
        private Country _companyContactCountry;
        private Currency _currency;

        /// <summary>
        /// Database-generated identity key; 0 on a new instance.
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
        /// Company here is a string, not a linked object, and is compared ordinally, so case-only
        /// edits still notify.
        /// </summary>
        public string Company
        {
            get { return this._company; }
            set
            {
                if (string.Equals(this._company, value, StringComparison.Ordinal))
                    return;
                this._company = value;
                this.OnPropertyChanged(nameof(Company));
            }
        }

        /// <summary>
        /// Non-nullable, unlike the country and currency ids; a new instance holds 0.
        /// </summary>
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

        public bool IsActive
        {
            get { return this._isActive; }
            set
            {
                if (this._isActive == value)
                    return;
                this._isActive = value;
                this.OnPropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// Role flags are independent booleans; the code allows any mix, including all false or all
        /// true.
        /// </summary>
        public bool IsCareRecipient
        {
            get { return this._isCareRecipient; }
            set
            {
                if (this._isCareRecipient == value)
                    return;
                this._isCareRecipient = value;
                this.OnPropertyChanged(nameof(IsCareRecipient));
            }
        }

        public bool IsClient
        {
            get { return this._isClient; }
            set
            {
                if (this._isClient == value)
                    return;
                this._isClient = value;
                this.OnPropertyChanged(nameof(IsClient));
            }
        }

        /// <summary>
        /// Left out of JSON, and this class has no id property beside it, so a JSON copy carries
        /// nothing of the payment terms.
        /// </summary>
        [JsonIgnore]
        public virtual PaymentTerms PaymentTerms
        {
            get { return this._paymentTerms; }
            set
            {
                if (Equals(this._paymentTerms, value))
                    return;
                this._paymentTerms = value;
                this.OnPropertyChanged(nameof(PaymentTerms));
            }
        }

        [JsonIgnore]
        public virtual Country ShippingAddressCountry
        {
            get { return this._shippingAddressCountry; }
            set
            {
                if (Equals(this._shippingAddressCountry, value))
                    return;
                this._shippingAddressCountry = value;
                this.OnPropertyChanged(nameof(ShippingAddressCountry));
            }
        }

        [JsonIgnore]
        public virtual Language Language
        {
            get { return this._language; }
            set
            {
                if (Equals(this._language, value))
                    return;
                this._language = value;
                this.OnPropertyChanged(nameof(Language));
            }
        }

        /// <summary>
        /// Auto-property with no change check or event; bindings on it are not refreshed when it is
        /// assigned in code.
        /// </summary>
        public int? CompanyAddressCountryId { get; set; }

        /// <summary>
        /// Setting the object leaves CompanyAddressCountryId as it was, and the reverse; only this
        /// setter notifies.
        /// </summary>
        [JsonIgnore]
        public virtual Country CompanyAddressCountry
        {
            get { return this._companyAddressCountry; }
            set
            {
                if (Equals(this._companyAddressCountry, value))
                    return;
                this._companyAddressCountry = value;
                this.OnPropertyChanged(nameof(CompanyAddressCountry));
            }
        }

        public bool IsCareGiver
        {
            get { return this._isCareGiver; }
            set
            {
                if (this._isCareGiver == value)
                    return;
                this._isCareGiver = value;
                this.OnPropertyChanged(nameof(IsCareGiver));
            }
        }

        public bool IsOrganisation
        {
            get { return this._isOrganisation; }
            set
            {
                if (this._isOrganisation == value)
                    return;
                this._isOrganisation = value;
                this.OnPropertyChanged(nameof(IsOrganisation));
            }
        }

        /// <summary>
        /// These are plain auto-properties like CompanyAddressCountryId: no comparison and no
        /// PropertyChanged on assignment.
        /// </summary>
        public int? ShippingAddressCountryId { get; set; }

        public int? CompanyContactCountryId { get; set; }

        [JsonIgnore]
        public virtual Country CompanyContactCountry
        {
            get { return this._companyContactCountry; }
            set
            {
                if (Equals(this._companyContactCountry, value))
                    return;
                this._companyContactCountry = value;
                this.OnPropertyChanged(nameof(CompanyContactCountry));
            }
        }

        /// <summary>
        /// Also an auto-property: assigning CurrencyId raises nothing and does not load or clear
        /// Currency.
        /// </summary>
        public int? CurrencyId { get; set; }

        [JsonIgnore]
        public virtual Currency Currency
        {
            get { return this._currency; }
            set
            {
                // object.Equals: the same instance or both null skips the store; otherwise the
                // Currency type's Equals decides.
                if (Equals(this._currency, value))
                    return;
                this._currency = value;
                this.OnPropertyChanged(nameof(Currency));
            }
        }

        #region Events

        /// <summary>
        /// The attribute lands on the event's backing delegate field, so attached handlers are
        /// skipped by serializers that honour NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a derived type can change how notifications are raised. Every wrapped setter
        /// calls it after storing the new value.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
