/*
 * Holds a dated record for a Company: a required start date, an optional end date, two optional
 * decimal amounts and an optional link to a VatRate, each linked object paired with its integer
 * id. Setters follow one pattern: skip when the value is unchanged, otherwise store it and raise
 * PropertyChanged with the property name, in that order so handlers see the new value. Linked
 * objects are left out of JSON while their ids stay in.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyApproach : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _company;
        private int _companyId;
        private DateTime _fromDate;
        private decimal? _kmAllowance;
        private decimal? _kmExemption;
        private DateTime? _thruDate;
        private VatRate _vatRate;
        private int? _vatRateId;

        /// <summary>
        /// Key column filled by the database's identity generation.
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

        [JsonIgnore]
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
                // object.Equals is true for the same instance or two nulls, and otherwise defers
                // to Company's own Equals.
                if (Equals(this._company, value))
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

        public DateTime FromDate
        {
            get { return this._fromDate; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind. Assigning the same
                // instant with a different Kind keeps the old value and raises nothing.
                if (this._fromDate == value)
                    return;
                this._fromDate = value;
                this.OnPropertyChanged(nameof(FromDate));
            }
        }

        public decimal? KmAllowance
        {
            get { return this._kmAllowance; }
            set
            {
                // Decimal equality ignores scale: going from 1.0 to 1.00 counts as equal, so the
                // stored value keeps scale 1 and no event fires.
                if (this._kmAllowance == value)
                    return;
                this._kmAllowance = value;
                this.OnPropertyChanged(nameof(KmAllowance));
            }
        }

        public decimal? KmExemption
        {
            get { return this._kmExemption; }
            set
            {
                if (this._kmExemption == value)
                    return;
                this._kmExemption = value;
                this.OnPropertyChanged(nameof(KmExemption));
            }
        }

        public DateTime? ThruDate
        {
            get { return this._thruDate; }
            set
            {
                // A null value compares equal only to null, so clearing an already-null ThruDate
                // raises nothing.
                if (this._thruDate == value)
                    return;
                this._thruDate = value;
                this.OnPropertyChanged(nameof(ThruDate));
            }
        }

        [JsonIgnore]
        public virtual VatRate VatRate
        {
            get { return this._vatRate; }
            set
            {
                if (Equals(this._vatRate, value))
                    return;
                this._vatRate = value;
                this.OnPropertyChanged(nameof(VatRate));
            }
        }

        /// <summary>
        /// Nullable, unlike CompanyId. Setting it does not touch the VatRate object, so the two can
        /// disagree until one is updated.
        /// </summary>
        public int? VatRateId
        {
            get { return this._vatRateId; }
            set
            {
                if (this._vatRateId == value)
                    return;
                this._vatRateId = value;
                this.OnPropertyChanged(nameof(VatRateId));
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
