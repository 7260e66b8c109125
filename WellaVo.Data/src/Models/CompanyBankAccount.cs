/*
 * Holds an Iban string for a Company, with a main-account flag and an optional Guid, linked to its
 * Company by object and by integer id. Each setter ignores an assignment equal to the stored
 * value; otherwise it stores the value and raises PropertyChanged, so bound views refresh only on
 * real changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class CompanyBankAccount : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private Company _company;
        private int _companyId;
        private string _iban;
        private bool _isMain;
        private Guid? _resourceGuid;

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
        /// Excluded from JSON, so CompanyId alone carries the link when serialized. This setter
        /// leaves CompanyId unchanged.
        /// </summary>
        [JsonIgnore]
        public virtual Company Company
        {
            get { return this._company; }
            set
            {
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

        public string Iban
        {
            get { return this._iban; }
            set
            {
                // Compared ordinally, so a value differing only in case or spacing counts as a
                // change.
                if (string.Equals(this._iban, value, StringComparison.Ordinal))
                    return;
                this._iban = value;
                this.OnPropertyChanged(nameof(Iban));
            }
        }

        public bool IsMain
        {
            get { return this._isMain; }
            set
            {
                // Nothing here keeps IsMain unique per company; setting it on one account does not
                // clear it on others.
                if (this._isMain == value)
                    return;
                this._isMain = value;
                this.OnPropertyChanged(nameof(IsMain));
            }
        }

        public Guid? ResourceGuid
        {
            get { return this._resourceGuid; }
            set
            {
                // Nullable Guid: Guid.Empty and null compare as different.
                if (this._resourceGuid == value)
                    return;
                this._resourceGuid = value;
                this.OnPropertyChanged(nameof(ResourceGuid));
            }
        }

        #region Events

        /// <summary>
        /// The attribute targets the event's backing delegate field, so subscribers are not pulled
        /// into serialization that honours NonSerialized.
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
