/*
 * Three bindable settings classes: DocuWareSettingsJson holds connection values plus collections
 * of DocuWareModuleJson and DocuWareIncomingInvoiceJson entries, and Newtonsoft.Json maps them to
 * JSON by property name. Every setter follows the same pattern: compare with the stored value,
 * return early when equal, assign the field, then raise PropertyChanged with the property's name.
 * Because the field is assigned before the event fires, handlers already read the new value.
 * Collection properties notify only when the collection instance is swapped; adding or removing
 * items raises CollectionChanged on the collection itself, not PropertyChanged here.
 */
using DataAnnotationsExtensions;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace WellaVo.Data
{
    public class DocuWareIncomingInvoiceJson : INotifyPropertyChanged
    {
        private string _FormName;

        public string FormName
        {
            get { return _FormName; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" raises the
                // event, and null to "" counts as a change while null to null does not.
                if (string.Equals(_FormName, value, StringComparison.Ordinal))
                    return;
                _FormName = value;
                // The name passed here must match the property name exactly, or bound listeners
                // will not refresh.
                OnPropertyChanged("FormName");
            }
        }

        private string _FileCabinetName;

        public string FileCabinetName
        {
            get { return _FileCabinetName; }
            set
            {
                if (string.Equals(_FileCabinetName, value, StringComparison.Ordinal))
                    return;
                _FileCabinetName = value;
                OnPropertyChanged("FileCabinetName");
            }
        }

        private string _SearchDialogId;

        public string SearchDialogId
        {
            get { return _SearchDialogId; }
            set
            {
                if (string.Equals(_SearchDialogId, value, StringComparison.Ordinal))
                    return;
                _SearchDialogId = value;
                OnPropertyChanged("SearchDialogId");
            }
        }

        /// <summary>
        /// Returns true only when both FileCabinetName and SearchDialogId have non-whitespace text;
        /// FormName is not checked, so for example a cabinet of "  " with any dialog id yields
        /// false.
        /// </summary>
        public bool HasSettigs()
        {
            return !string.IsNullOrWhiteSpace(FileCabinetName) && !string.IsNullOrWhiteSpace(SearchDialogId);
        }

        /// <summary>
        /// Targets the event's compiler-generated delegate field so that field-based serializers
        /// skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the data changed event.</summary>
        /// <param name="propertyName">name of the changed property.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps the null check and the invocation on the same
            // instance, so a handler unsubscribing in between cannot cause a null reference.
            var ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One module entry: FileCabinet, Name and SearchField are persisted, while AllSearchFields is
    /// runtime-only data excluded from JSON.
    /// </summary>
    public class DocuWareModuleJson : INotifyPropertyChanged
    {
        private string _FileCabinet;
        [JsonProperty("FileCabinet")]
        public string FileCabinet
        {
            get { return _FileCabinet; }
            set
            {
                if (string.Equals(_FileCabinet, value, StringComparison.Ordinal))
                    return;
                _FileCabinet = value;
                OnPropertyChanged("FileCabinet");
            }
        }

        private string _Name;
        [JsonProperty("Name")]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (string.Equals(_Name, value, StringComparison.Ordinal))
                    return;
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        private string _SearchField;
        [JsonProperty("SearchField")]
        public string SearchField
        {
            get { return _SearchField; }
            set
            {
                if (string.Equals(_SearchField, value, StringComparison.Ordinal))
                    return;
                _SearchField = value;
                OnPropertyChanged("SearchField");
            }
        }

        private ObservableCollection<DocuWareItem> _AllSearchFields;
        /// <summary>
        /// Excluded from serialization, so after deserializing, this stays null until code assigns
        /// it.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<DocuWareItem> AllSearchFields
        {
            get { return _AllSearchFields; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same instance is ignored, and a different instance with identical
                // items still raises the event.
                if (object.Equals(_AllSearchFields, value))
                    return;
                _AllSearchFields = value;
                OnPropertyChanged("AllSearchFields");
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the data changed event.</summary>
        /// <param name="propertyName">name of the changed property.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// Root settings object whose Modules and IncomingInvoiceSettings collections carry the
    /// per-module and per-invoice-form entries.
    /// </summary>
    public class DocuWareSettingsJson : INotifyPropertyChanged
    {
        private string _ConnectionType;

        [JsonProperty("ConnectionType")]
        public string ConnectionType
        {
            get { return _ConnectionType; }
            set
            {
                if (string.Equals(_ConnectionType, value, StringComparison.Ordinal))
                    return;
                _ConnectionType = value;
                OnPropertyChanged("ConnectionType");
            }
        }

        private string _DocuwareUrl;

        [JsonProperty("DocuwareUrl")]
        public string DocuwareUrl
        {
            get { return _DocuwareUrl; }
            set
            {
                if (string.Equals(_DocuwareUrl, value, StringComparison.Ordinal))
                    return;
                _DocuwareUrl = value;
                OnPropertyChanged("DocuwareUrl");
            }
        }

        private string _OrganisationName;

        [JsonProperty("OrganisationName")]
        public string OrganisationName
        {
            get { return _OrganisationName; }
            set
            {
                if (string.Equals(_OrganisationName, value, StringComparison.Ordinal))
                    return;
                _OrganisationName = value;
                OnPropertyChanged("OrganisationName");
            }
        }

        private int? _OrganizationId;
        [JsonProperty("OrganizationId")]
        public int? OrganizationId
        {
            get { return _OrganizationId; }
            set
            {
                // Nullable.Equals treats two nulls as equal and null versus any number, such as 5,
                // as different, so clearing the id raises the event.
                if (Nullable.Equals(_OrganizationId, value))
                    return;
                _OrganizationId = value;
                OnPropertyChanged("OrganizationId");
            }
        }

        private string _Passphrase;

        [JsonProperty("Passphrase")]
        public string Passphrase
        {
            get { return _Passphrase; }
            set
            {
                if (string.Equals(_Passphrase, value, StringComparison.Ordinal))
                    return;
                _Passphrase = value;
                OnPropertyChanged("Passphrase");
            }
        }

        private ObservableCollection<DocuWareModuleJson> _Modules;

        [JsonProperty("Modules")]
        public ObservableCollection<DocuWareModuleJson> Modules
        {
            get { return _Modules; }
            set
            {
                // A reference check, as with AllSearchFields: only assigning a new collection
                // instance notifies, and in-place edits to the existing collection do not pass
                // through this setter.
                if (object.Equals(_Modules, value))
                    return;
                _Modules = value;
                OnPropertyChanged("Modules");
            }
        }

        private ObservableCollection<DocuWareIncomingInvoiceJson> _IncomingInvoiceSettings;

        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft.Json uses the property name itself as the
        /// JSON key.
        /// </summary>
        public ObservableCollection<DocuWareIncomingInvoiceJson> IncomingInvoiceSettings
        {
            get { return _IncomingInvoiceSettings; }
            set
            {
                if (object.Equals(_IncomingInvoiceSettings, value))
                    return;
                _IncomingInvoiceSettings = value;
                OnPropertyChanged("IncomingInvoiceSettings");
            }
        }


        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises the data changed event.</summary>
        /// <param name="propertyName">name of the changed property.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Same local-copy pattern as the other two classes, so raising the event never calls a
            // null delegate.
            var ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
