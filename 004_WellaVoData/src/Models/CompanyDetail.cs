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
        private Language _language;
        private string _companyAddressCountry;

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

        public string CompanyAddressCountry
        {
            get { return this._companyAddressCountry; }
            set
            {
                if (string.Equals(this._companyAddressCountry, value, StringComparison.Ordinal))
                    return;
                this._companyAddressCountry = value;
                this.OnPropertyChanged(nameof(CompanyAddressCountry));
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
