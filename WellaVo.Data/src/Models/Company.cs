/*
 * Entity row for a party holding a name, a client number, a Language, a time zone id, an RFID
 * string, a note, an optional resource Guid and a nullable DocuwareDocumentId. A set of
 * independent bool flags marks its roles, such as client, supplier, care giver, lecturer and
 * organisation, and nothing in the class makes one flag exclude another. Every setter returns when
 * the value is unchanged, and otherwise stores it and raises PropertyChanged with the member's
 * name. Language and LanguageId sit in separate fields, and Language and DocuwareDocumentId are
 * left out of JSON.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Company : EntityBase, IDocuWareDocument, INotifyPropertyChanged
    {
        private int? _docuwareDocumentId;
        private int _id;
        private string _clientNo;
        private bool _interestedParty;
        private bool _isActive;
        private bool _isAvailable;
        private bool _isCareGiver;
        private bool _isCareRecipient;
        private bool _isClient;
        private bool _isDefaultCashDeskClient;
        private bool _isLecturer;
        private bool _isOrganisation;
        private bool _isSubhaulier;
        private bool _isSupplier;
        private Language _language;
        private int _languageId;
        private string _name;
        private Guid? _resourceGuid;
        private string _note;
        private int? _timeZoneId;
        private string _rfId;

        /// <summary>
        /// The database sets this identity key on insert, so it is 0 on an instance not yet saved.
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
        /// ClientNo is a string, so "007" and "7" are different values. The ordinal check also
        /// treats a change of case as a change.
        /// </summary>
        public string ClientNo
        {
            get { return this._clientNo; }
            set
            {
                if (string.Equals(this._clientNo, value, StringComparison.Ordinal))
                    return;
                this._clientNo = value;
                this.OnPropertyChanged(nameof(ClientNo));
            }
        }

        /// <summary>
        /// This is stored like the role flags, and no setter here clears or sets it when another
        /// flag changes.
        /// </summary>
        public bool InterestedParty
        {
            get { return this._interestedParty; }
            set
            {
                if (this._interestedParty == value)
                    return;
                this._interestedParty = value;
                this.OnPropertyChanged(nameof(InterestedParty));
            }
        }

        /// <summary>
        /// Like every flag here, it defaults to false, so a new Company is inactive until IsActive
        /// is set.
        /// </summary>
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

        public bool IsAvailable
        {
            get { return this._isAvailable; }
            set
            {
                if (this._isAvailable == value)
                    return;
                this._isAvailable = value;
                this.OnPropertyChanged(nameof(IsAvailable));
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
        /// This is only a flag on this row; nothing in the class keeps it unique across companies,
        /// so more than one row may have it set.
        /// </summary>
        public bool IsDefaultCashDeskClient
        {
            get { return this._isDefaultCashDeskClient; }
            set
            {
                if (this._isDefaultCashDeskClient == value)
                    return;
                this._isDefaultCashDeskClient = value;
                this.OnPropertyChanged(nameof(IsDefaultCashDeskClient));
            }
        }

        public bool IsLecturer
        {
            get { return this._isLecturer; }
            set
            {
                if (this._isLecturer == value)
                    return;
                this._isLecturer = value;
                this.OnPropertyChanged(nameof(IsLecturer));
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

        public bool IsSubhaulier
        {
            get { return this._isSubhaulier; }
            set
            {
                if (this._isSubhaulier == value)
                    return;
                this._isSubhaulier = value;
                this.OnPropertyChanged(nameof(IsSubhaulier));
            }
        }

        public bool IsSupplier
        {
            get { return this._isSupplier; }
            set
            {
                if (this._isSupplier == value)
                    return;
                this._isSupplier = value;
                this.OnPropertyChanged(nameof(IsSupplier));
            }
        }

        /// <summary>
        /// JsonIgnore drops the Language object from JSON and keeps LanguageId. The two are stored
        /// separately, and assigning one does not touch the other.
        /// </summary>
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
        /// This is non-nullable, so it holds 0 until it is set.
        /// </summary>
        public int LanguageId
        {
            get { return this._languageId; }
            set
            {
                if (this._languageId == value)
                    return;
                this._languageId = value;
                this.OnPropertyChanged(nameof(LanguageId));
            }
        }

        public string Name
        {
            get { return this._name; }
            set
            {
                if (string.Equals(this._name, value, StringComparison.Ordinal))
                    return;
                this._name = value;
                this.OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// This uses the lifted comparison on Guid?. Going from null to a Guid, or from one Guid to
        /// another, raises the event, but assigning the same Guid twice does not.
        /// </summary>
        public Guid? ResourceGuid
        {
            get { return this._resourceGuid; }
            set
            {
                if (this._resourceGuid == value)
                    return;
                this._resourceGuid = value;
                this.OnPropertyChanged(nameof(ResourceGuid));
            }
        }

        /// <summary>
        /// The check is ordinal, so a value with different casing counts as a new value and is
        /// stored as given.
        /// </summary>
        public string RfId
        {
            get { return this._rfId; }
            set
            {
                if (string.Equals(this._rfId, value, StringComparison.Ordinal))
                    return;
                this._rfId = value;
                this.OnPropertyChanged(nameof(RfId));
            }
        }

        public string Note
        {
            get { return this._note; }
            set
            {
                if (string.Equals(this._note, value, StringComparison.Ordinal))
                    return;
                this._note = value;
                this.OnPropertyChanged(nameof(Note));
            }
        }

        /// <summary>
        /// This is nullable, so a company may have no time zone id, and setting null over null
        /// raises nothing.
        /// </summary>
        public int? TimeZoneId
        {
            get { return this._timeZoneId; }
            set
            {
                if (this._timeZoneId == value)
                    return;
                this._timeZoneId = value;
                this.OnPropertyChanged(nameof(TimeZoneId));
            }
        }

        #region Events

        /// <summary>
        /// JsonIgnore keeps the document id out of JSON, so a Company built from JSON has it null.
        /// </summary>
        [field: NonSerialized]
        [JsonIgnore]
        public int? DocuwareDocumentId
        {
            get { return this._docuwareDocumentId; }
            set
            {
                if (this._docuwareDocumentId == value)
                    return;
                this._docuwareDocumentId = value;
                this.OnPropertyChanged(nameof(DocuwareDocumentId));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so a subclass may override it to add work for every property. With
        /// no handler attached, it does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
