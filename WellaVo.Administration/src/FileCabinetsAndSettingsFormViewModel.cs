using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Data.Entity;
using WellaVo.Data;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using Newtonsoft.Json;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Data.Models;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Administration
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so the per-mode snapshots and the
    /// buffered connection values below live only as long as one instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class FileCabinetsAndSettingsFormViewModel : FormViewModelBase<Setup>
    {
        /// <summary>
        /// Backing field for the active mode. InitModel assigns it directly so that the setter's
        /// snapshot-and-switch logic does not run during loading.
        /// </summary>
        private string selectedConnectionType;
        /// <summary>
        /// The three credential fields mirror values in DocuWareSettings. Their setters write
        /// through to it and rerun FileCabinetsInformation on every accepted change.
        /// </summary>
        private string docuwareUrl;
        private string docuwarePassphrase;
        private string docuwareOrganisationName;
        private List<string> connectionType;
        /// <summary>
        /// Holds null, true or false when the stored type is None, Rental or Own. It is set by
        /// SetFirstState and read by FileCabinetsInformation to decide whether the buffered global
        /// connection values are written back.
        /// </summary>
        private bool? isRentalFirst;
        private bool isEnable;
        private bool isOwnSelected;
        /// <summary>
        /// Filled in InitModel from WebApiClient for the current company's name.
        /// </summary>
        private List<ApplicationVersionModule> modulesTypes;
        private ObservableCollection<DocuWareFileCabinet> fileCabinets;
        private List<DocuWareItem> searchFields;
        /// <summary>
        /// The object that every edit writes into and that SaveChanges serialises.
        /// ConnectionTypeSettings may replace it with one of the two per-mode snapshots below.
        /// </summary>
        private DocuWareSettingsJson docuWareSettings;
        /// <summary>
        /// Per-mode snapshots. A null slot means the mode has not been entered yet, which
        /// ConnectionTypeSettings treats as a first visit; the SelectedConnectionType setter
        /// refreshes a non-null slot when leaving that mode.
        /// </summary>
        private DocuWareSettingsJson docuWareRentalSettings;
        private DocuWareSettingsJson docuWareOwnSettings;
        private DocuWareModuleJson selectedItem;
        /// <summary>
        /// After SaveChanges, holds the plain JSON that was encrypted into the blob.
        /// </summary>
        private string textValue;
        private string selectedFileCabinet;
        /// <summary>
        /// Cabinet names for the three invoice steps. Their property setters reload the matching
        /// dialog lists.
        /// </summary>
        private string toCheckSelectedFileCabinet;
        private string toBookSelectedFileCabinet;
        /// <summary>
        /// Global connection values as they stood when the instance was built.
        /// FileCabinetsInformation copies them back into ValteMexSettings in some of its branches.
        /// </summary>
        private string bufferDWOrganisationName;
        private string bufferDWPassphare;
        private string bufferDWUrl;
        private string toPaySelectedFileCabinet;

        /// <summary>
        /// Bound to OnAddCommand. The empty module it appends is removed again by IsModelValid if
        /// both its name and its cabinet are still blank.
        /// </summary>
        private DelegateCommand addCommand;
        public DelegateCommand AddCommand
        {
            get
            {
                return addCommand;
            }
            set
            {
                // This equality guard, repeated in the simple properties below, keeps an
                // assignment of the same value from raising PropertyChanged again.
                if (object.Equals(addCommand, value))
                {
                    return;
                }

                addCommand = value;
                OnPropertyChanged("AddCommand");
            }
        }

        /// <summary>
        /// Bound to OnDeleteCommand, which removes the module held in SelectedItem and does nothing
        /// when no module is selected.
        /// </summary>
        private DelegateCommand deleteCommand;
        public DelegateCommand DeleteCommand
        {
            get
            {
                return deleteCommand;
            }
            set
            {
                if (object.Equals(deleteCommand, value))
                {
                    return;
                }

                deleteCommand = value;
                OnPropertyChanged("DeleteCommand");
            }
        }

        /// <summary>
        /// Bound to OnDeleteAllCommand, which empties the module list but leaves the invoice
        /// selections as they are.
        /// </summary>
        private DelegateCommand deleteAllCommand;
        public DelegateCommand DeleteAllCommand
        {
            get
            {
                return deleteAllCommand;
            }
            set
            {
                if (object.Equals(deleteAllCommand, value))
                {
                    return;
                }

                deleteAllCommand = value;
                OnPropertyChanged("DeleteAllCommand");
            }
        }

        /// <summary>
        /// Invoked with the module whose cabinet changed. It reloads that module's field list and
        /// clears its chosen field.
        /// </summary>
        private DelegateCommand<DocuWareModuleJson> changeFileCabintetCommand;
        public DelegateCommand<DocuWareModuleJson> ChangeFileCabintetCommand
        {
            get
            {
                return changeFileCabintetCommand;
            }
            set
            {
                if (object.Equals(changeFileCabintetCommand, value))
                {
                    return;
                }

                changeFileCabintetCommand = value;
                OnPropertyChanged("ChangeFileCabintetCommand");
            }
        }

        /// <summary>
        /// Set to true on entering Rental. In Own mode it is reset to false at the start of each
        /// check, then taken from DocuwareConnectionHelper.HasPermission, and set to false again
        /// when the Own cabinet lookup returns null.
        /// </summary>
        private bool hasPermision;
        public bool HasPermision
        {
            get
            {
                return hasPermision;
            }
            set
            {
                if (hasPermision == value)
                {
                    return;
                }

                hasPermision = value;
                OnPropertyChanged("HasPermision");
            }
        }

        /// <summary>
        /// Dialog lists for the three invoice steps. Each list is replaced with a new collection
        /// when its cabinet changes, so bindings must follow the property rather than keep the old
        /// instance.
        /// </summary>
        private ObservableCollection<DocuWareDialog> toCheckSearchDialogs;
        public ObservableCollection<DocuWareDialog> ToCheckSearchDialogs
        {
            get
            {
                return toCheckSearchDialogs;
            }
            set
            {
                if (object.Equals(toCheckSearchDialogs, value))
                {
                    return;
                }

                toCheckSearchDialogs = value;
                OnPropertyChanged("ToCheckSearchDialogs");
            }
        }

        private ObservableCollection<DocuWareDialog> toBookSearchDialogs;
        public ObservableCollection<DocuWareDialog> ToBookSearchDialogs
        {
            get
            {
                return toBookSearchDialogs;
            }
            set
            {
                if (object.Equals(toBookSearchDialogs, value))
                {
                    return;
                }

                toBookSearchDialogs = value;
                OnPropertyChanged("ToBookSearchDialogs");
            }
        }

        private ObservableCollection<DocuWareDialog> toPaySearchDialogs;
        public ObservableCollection<DocuWareDialog> ToPaySearchDialogs
        {
            get
            {
                return toPaySearchDialogs;
            }
            set
            {
                if (object.Equals(toPaySearchDialogs, value))
                {
                    return;
                }

                toPaySearchDialogs = value;
                OnPropertyChanged("ToPaySearchDialogs");
            }
        }

        /// <summary>
        /// Selected dialog for each step. The constructor starts them as empty DocuWareDialog
        /// objects rather than null, and VerifyFileCabinetAndDialog treats either a null dialog or
        /// one with a blank Id as not chosen.
        /// </summary>
        private DocuWareDialog toCheckSelectedDialog;
        public DocuWareDialog ToCheckSelectedDialog
        {
            get
            {
                return toCheckSelectedDialog;
            }
            set
            {
                if (object.Equals(toCheckSelectedDialog, value))
                {
                    return;
                }

                toCheckSelectedDialog = value;
                OnPropertyChanged("ToCheckSelectedDialog");
            }
        }

        private DocuWareDialog toBookSelectedDialog;
        public DocuWareDialog ToBookSelectedDialog
        {
            get
            {
                return toBookSelectedDialog;
            }
            set
            {
                if (object.Equals(toBookSelectedDialog, value))
                {
                    return;
                }

                toBookSelectedDialog = value;
                OnPropertyChanged("ToBookSelectedDialog");
            }
        }

        private DocuWareDialog toPaySelectedDialog;
        public DocuWareDialog ToPaySelectedDialog
        {
            get
            {
                return toPaySelectedDialog;
            }
            set
            {
                if (object.Equals(toPaySelectedDialog, value))
                {
                    return;
                }

                toPaySelectedDialog = value;
                OnPropertyChanged("ToPaySelectedDialog");
            }
        }

        public FileCabinetsAndSettingsFormViewModel()
            : base()
        {
            // These strings are the same literals that the rest of the class compares ignoring
            // case, so renaming one means updating every String.Compare against it.
            ConnectionType = new List<string> { "Rental", "Own", "None" };
            FileCabinets = new ObservableCollection<DocuWareFileCabinet>();
            // The dialog collections must exist before any of the *SelectedFileCabinet setters
            // runs, because a blank value calls Clear on them.
            ToCheckSearchDialogs = new ObservableCollection<DocuWareDialog>();
            ToBookSearchDialogs = new ObservableCollection<DocuWareDialog>();
            ToPaySearchDialogs = new ObservableCollection<DocuWareDialog>();
            ToCheckSelectedDialog = new DocuWareDialog();
            ToBookSelectedDialog = new DocuWareDialog();
            ToPaySelectedDialog = new DocuWareDialog();
            SearchFields = new List<DocuWareItem>();
            AddCommand = new DelegateCommand(OnAddCommand);
            DeleteCommand = new DelegateCommand(OnDeleteCommand);
            DeleteAllCommand = new DelegateCommand(OnDeleteAllCommand);
            ChangeFileCabintetCommand = new DelegateCommand<DocuWareModuleJson>(OnChangeFileCabintetCommand);
            // Snapshot of the global connection values, taken before any setter here can overwrite
            // them.
            bufferDWOrganisationName = ValteMexSettings.DocuwareOrganisationName;
            bufferDWPassphare = ValteMexSettings.DocuwarePassphrase;
            bufferDWUrl = ValteMexSettings.DocuwareBaseAddress;
        }

        public List<string> ConnectionType
        {
            get
            {
                return connectionType;
            }
            set
            {
                if (object.Equals(connectionType, value))
                {
                    return;
                }

                connectionType = value;
                OnPropertyChanged("ConnectionType");
            }
        }

        /// <summary>
        /// Nullable.Equals treats null and false as different, so a move from null to false still
        /// raises the notice.
        /// </summary>
        public bool? IsRentalFirst
        {
            get
            {
                return isRentalFirst;
            }
            set
            {
                if (Nullable.Equals(isRentalFirst, value))
                {
                    return;
                }

                isRentalFirst = value;
                OnPropertyChanged("IsRentalFirst");
            }
        }

        /// <summary>
        /// Set to false only for None, both at load time and in ConnectionTypeSettings. Rental and
        /// Own set it to true.
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                if (isEnable == value)
                {
                    return;
                }

                isEnable = value;
                OnPropertyChanged("IsEnable");
            }
        }

        /// <summary>
        /// Set to true only by the Own branch of ConnectionTypeSettings. None and Rental set it to
        /// false.
        /// </summary>
        public bool IsOwnSelected
        {
            get
            {
                return isOwnSelected;
            }
            set
            {
                if (isOwnSelected == value)
                {
                    return;
                }

                isOwnSelected = value;
                OnPropertyChanged("IsOwnSelected");
            }
        }

        public List<ApplicationVersionModule> ModulesTypes
        {
            get
            {
                return modulesTypes;
            }
            set
            {
                if (object.Equals(modulesTypes, value))
                {
                    return;
                }

                modulesTypes = value;
                OnPropertyChanged("ModulesTypes");
            }
        }

        public ObservableCollection<DocuWareFileCabinet> FileCabinets
        {
            get
            {
                return fileCabinets;
            }
            set
            {
                if (object.Equals(fileCabinets, value))
                {
                    return;
                }

                fileCabinets = value;
                OnPropertyChanged("FileCabinets");
            }
        }

        public List<DocuWareItem> SearchFields
        {
            get
            {
                return searchFields;
            }
            set
            {
                if (object.Equals(searchFields, value))
                {
                    return;
                }

                searchFields = value;
                OnPropertyChanged("SearchFields");
            }
        }

        public DocuWareSettingsJson DocuWareSettings
        {
            get
            {
                return docuWareSettings;
            }
            set
            {
                if (object.Equals(docuWareSettings, value))
                {
                    return;
                }

                docuWareSettings = value;
                OnPropertyChanged("DocuWareSettings");
            }
        }

        public DocuWareSettingsJson DocuWareRentalSettings
        {
            get { return docuWareRentalSettings; }
            set
            {
                if (object.Equals(docuWareRentalSettings, value))
                {
                    return;
                }

                docuWareRentalSettings = value;
                OnPropertyChanged("DocuWareRentalSettings");
            }
        }

        public DocuWareSettingsJson DocuWareOwnSettings
        {
            get { return docuWareOwnSettings; }
            set
            {
                if (object.Equals(docuWareOwnSettings, value))
                {
                    return;
                }

                docuWareOwnSettings = value;
                OnPropertyChanged("DocuWareOwnSettings");
            }
        }

        public DocuWareModuleJson SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (object.Equals(selectedItem, value))
                {
                    return;
                }

                selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public string TextValue
        {
            get
            {
                return textValue;
            }
            set
            {
                if (string.Equals(textValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                textValue = value;
                OnPropertyChanged("TextValue");
            }
        }

        /// <summary>
        /// Choosing a cabinet fetches its dialogs through GetDialogsByCabinet, which picks its
        /// arguments from selectedConnectionType, so that field must already hold the right mode. A
        /// null or blank value empties the list in place. The selected dialog is not reset here;
        /// callers set it after the list has been rebuilt.
        /// </summary>
        public string ToCheckSelectedFileCabinet
        {
            get { return toCheckSelectedFileCabinet; }
            set
            {
                if (string.Equals(toCheckSelectedFileCabinet, value, StringComparison.Ordinal))
                {
                    return;
                }

                toCheckSelectedFileCabinet = value;
                OnPropertyChanged("ToCheckSelectedFileCabinet");

                if (!string.IsNullOrWhiteSpace(value))
                {
                    var dialogs = GetDialogsByCabinet(value);
                    ToCheckSearchDialogs = new ObservableCollection<DocuWareDialog>(dialogs);
                }
                else
                {
                    ToCheckSearchDialogs.Clear();
                }
            }
        }

        /// <summary>
        /// Works the same way as ToCheckSelectedFileCabinet, but for the BookingProposal step and
        /// its dialog list.
        /// </summary>
        public string ToBookSelectedFileCabinet
        {
            get { return toBookSelectedFileCabinet; }
            set
            {
                if (string.Equals(toBookSelectedFileCabinet, value, StringComparison.Ordinal))
                {
                    return;
                }

                toBookSelectedFileCabinet = value;
                OnPropertyChanged("ToBookSelectedFileCabinet");

                if (!string.IsNullOrWhiteSpace(value))
                {
                    var dialogs = GetDialogsByCabinet(value);
                    ToBookSearchDialogs = new ObservableCollection<DocuWareDialog>(dialogs);
                }
                else
                {
                    ToBookSearchDialogs.Clear();
                }
            }
        }

        /// <summary>
        /// Works the same way as ToCheckSelectedFileCabinet, but for the BookedInvoice step and its
        /// dialog list.
        /// </summary>
        public string ToPaySelectedFileCabinet
        {
            get { return toPaySelectedFileCabinet; }
            set
            {
                if (string.Equals(toPaySelectedFileCabinet, value, StringComparison.Ordinal))
                {
                    return;
                }

                toPaySelectedFileCabinet = value;
                OnPropertyChanged("ToPaySelectedFileCabinet");

                if (!string.IsNullOrWhiteSpace(value))
                {
                    var dialogs = GetDialogsByCabinet(value);
                    ToPaySearchDialogs = new ObservableCollection<DocuWareDialog>(dialogs);
                }
                else
                {
                    ToPaySearchDialogs.Clear();
                }
            }
        }

        /// <summary>
        /// Returns false only when the mode is Own, in any case, and the passphrase is blank. For
        /// example, "own" with "  " gives false, while "Rental" with null gives true.
        /// SelectedConnectionType and the passphrase setter raise its change notice.
        /// </summary>
        public bool DocuwarePassphraseHasValue
        {
            get
            {
                if (String.Compare(SelectedConnectionType, "Own", true) == 0 && string.IsNullOrWhiteSpace(DocuwarePassphrase))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Same rule as DocuwarePassphraseHasValue, applied to the organisation name.
        /// </summary>
        public bool DocuwareOrganisationNameHasValue
        {
            get
            {
                if (String.Compare(SelectedConnectionType, "Own", true) == 0 && string.IsNullOrWhiteSpace(DocuwareOrganisationName))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Same rule as DocuwarePassphraseHasValue, applied to the URL.
        /// </summary>
        public bool DocuwareUrlHasValue
        {
            get
            {
                if (String.Compare(SelectedConnectionType, "Own", true) == 0 && string.IsNullOrWhiteSpace(DocuwareUrl))
                    return false;

                return true;
            }
        }

        public string SelectedConnectionType
        {
            get { return selectedConnectionType; }
            set
            {
                if (string.Equals(selectedConnectionType, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Before leaving Rental or Own, the current state of the outgoing mode is saved
                // into its slot, so that returning to it later restores the user's edits. This
                // happens only if the slot was already created on an earlier visit.
                if (!string.IsNullOrWhiteSpace(selectedConnectionType) && String.Compare(selectedConnectionType, "Rental", true) == 0
                    && DocuWareRentalSettings != null)
                {
                    // The three current invoice selections are written into slots 0 to 2 first, so
                    // the snapshot holds what the user picked rather than what was loaded.
                    UpadateDWIncommingInvoice();
                    DocuWareRentalSettings = CopyDocuwareObject(DocuWareSettings);
                }

                if (!string.IsNullOrWhiteSpace(selectedConnectionType) && String.Compare(selectedConnectionType, "Own", true) == 0
                   && DocuWareOwnSettings != null)
                {
                    UpadateDWIncommingInvoice();
                    DocuWareOwnSettings = CopyDocuwareObject(DocuWareSettings);
                }

                // Cleared before the switch so the old mode's cabinets never show under the new
                // one. ConnectionTypeSettings or FileCabinetsInformation refill the list.
                FileCabinets.Clear();
                // The field must hold the new value before ConnectionTypeSettings runs. The
                // credential setters called there pass SelectedConnectionType to
                // FileCabinetsInformation, and GetDialogsByCabinet reads the field.
                SetProperty(ref selectedConnectionType, value);
                ConnectionTypeSettings(value);
                // Stamped after ConnectionTypeSettings because that call may have replaced
                // DocuWareSettings with a snapshot or a copy.
                DocuWareSettings.ConnectionType = selectedConnectionType;
                OnPropertyChanged("DocuwarePassphraseHasValue");
                OnPropertyChanged("DocuwareOrganisationNameHasValue");
                OnPropertyChanged("DocuwareUrlHasValue");
            }
        }

        public string SelectedFileCabinet
        {
            get { return selectedFileCabinet; }
            set
            {
                if (string.Equals(selectedFileCabinet, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Fields are fetched again only when the new cabinet differs, ignoring case, from
                // the module's current one; changing "invoices" to "Invoices" keeps the existing
                // list. SelectedItem must be non-null here because it is both read and written.
                // The lookup passes a null URL and the global organisation name.
                if (!string.IsNullOrWhiteSpace(value) && string.Compare(value, SelectedItem.FileCabinet, true) != 0)
                {
                    var fields = DocuwareConnectionHelper.GetAllFieldsForCabinet(value, null, ValteMexSettings.DocuwareOrganisationName,
                        "DW");
                    SelectedItem.AllSearchFields = new ObservableCollection<DocuWareItem>(fields);
                }

                // The module's FileCabinet is updated after the comparison above, which needs the
                // old value.
                SetProperty(ref selectedFileCabinet, value);
                SelectedItem.FileCabinet = value;
            }
        }

        public string DocuwareUrl
        {
            get
            {
                return docuwareUrl;
            }
            set
            {
                if (string.Equals(docuwareUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Every accepted change writes through to DocuWareSettings and reruns
                // FileCabinetsInformation. In Own mode that call clears the modules and lists
                // whenever any of the three credentials is blank.
                SetProperty(ref docuwareUrl, value);
                DocuWareSettings.DocuwareUrl = value;
                OnPropertyChanged(() => DocuwareUrlHasValue);
                FileCabinetsInformation(SelectedConnectionType);
                OnPropertyChanged("DocuwareUrlHasValue");
            }
        }

        public string DocuwarePassphrase
        {
            get
            {
                return docuwarePassphrase;
            }
            set
            {
                if (string.Equals(docuwarePassphrase, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Same write-through and reload as DocuwareUrl, for the passphrase.
                SetProperty(ref docuwarePassphrase, value);
                DocuWareSettings.Passphrase = value;
                OnPropertyChanged(() => DocuwarePassphraseHasValue);
                FileCabinetsInformation(SelectedConnectionType);

                OnPropertyChanged("DocuwarePassphraseHasValue");
            }
        }

        public string DocuwareOrganisationName
        {
            get
            {
                return docuwareOrganisationName;
            }
            set
            {
                if (string.Equals(docuwareOrganisationName, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Same write-through and reload as DocuwareUrl, for the organisation name.
                SetProperty(ref docuwareOrganisationName, value);
                DocuWareSettings.OrganisationName = value;
                OnPropertyChanged(() => DocuwareOrganisationNameHasValue);
                FileCabinetsInformation(SelectedConnectionType);

                OnPropertyChanged("DocuwareOrganisationNameHasValue");
            }
        }

        /// <summary>
        /// Turns the stored row into a settings object. The blob bytes are read as UTF-8, passed to
        /// Crypto.Decrypt, and the result is parsed as JSON. An invoice list that comes back null
        /// or empty gets the three default entries in the order VendorProposal, BookingProposal,
        /// BookedInvoice, which the index-based code elsewhere expects.
        /// </summary>
        private DocuWareSettingsJson Create(Setup docuwareSetup)
        {
            DocuWareSettingsJson result = null;
            // A missing row or an empty blob yields a fresh settings object of type "None". It has
            // the three empty invoice entries and an empty modules list.
            if (docuwareSetup == null || docuwareSetup.BlobValue == null || docuwareSetup.BlobValue.Length == 0)
            {
                result = new DocuWareSettingsJson { ConnectionType = "None", Modules = new ObservableCollection<DocuWareModuleJson>(), IncomingInvoiceSettings = new ObservableCollection<DocuWareIncomingInvoiceJson>() };
                result.IncomingInvoiceSettings.Add(new DocuWareIncomingInvoiceJson { FormName = IncomingInvoiceForm.VendorProposal.ToString() });
                result.IncomingInvoiceSettings.Add(new DocuWareIncomingInvoiceJson { FormName = IncomingInvoiceForm.BookingProposal.ToString() });
                result.IncomingInvoiceSettings.Add(new DocuWareIncomingInvoiceJson { FormName = IncomingInvoiceForm.BookedInvoice.ToString() });
                return result;
            }
            result = JsonConvert.DeserializeObject<DocuWareSettingsJson>(new Crypto().Decrypt(Encoding.UTF8.GetString(docuwareSetup.BlobValue)));
            // Only a missing or empty stored list is backfilled. A list with one or two entries is
            // kept as it is.
            if (result.IncomingInvoiceSettings == null)
                result.IncomingInvoiceSettings = new ObservableCollection<DocuWareIncomingInvoiceJson>();
            if (result.IncomingInvoiceSettings.Count == 0)
            {
                result.IncomingInvoiceSettings.Add(new DocuWareIncomingInvoiceJson { FormName = IncomingInvoiceForm.VendorProposal.ToString() });
                result.IncomingInvoiceSettings.Add(new DocuWareIncomingInvoiceJson { FormName = IncomingInvoiceForm.BookingProposal.ToString() });
                result.IncomingInvoiceSettings.Add(new DocuWareIncomingInvoiceJson { FormName = IncomingInvoiceForm.BookedInvoice.ToString() });
            }
            if (result.Modules != null && result.Modules.Count > 0)
            {
                foreach (DocuWareModuleJson module in result.Modules)
                {
                    // Spaces are stripped from every module name, so "Sales Order" becomes
                    // "SalesOrder".
                    module.Name = module.Name.Replace(" ", string.Empty);
                }
            }
            return result;
        }

        public override void InitModel()
        {
            IsEnable = true;
            // The settings row is found by name, ignoring case. If there is no such row,
            // EditObject is null and Create returns the None defaults.
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("DocuWare.FileCabinetsAndSettings", x.Name, true) == 0);
            DocuWareSettings = Create(EditObject);

            // A blank stored type is treated as None, so the comparisons below never see null.
            if (string.IsNullOrWhiteSpace(DocuWareSettings.ConnectionType))
            {
                DocuWareSettings.ConnectionType = "None";
            }

            // Contains is case-sensitive, so "RentalPlus" becomes "Rental" but "rental" passes
            // through unchanged. The case-insensitive comparisons elsewhere still match it.
            if (DocuWareSettings.ConnectionType.Contains("Rent"))
            {
                DocuWareSettings.ConnectionType = "Rental";
            }

            if (string.Compare("None", DocuWareSettings.ConnectionType, true) == 0)
            {
                IsEnable = false;
            }

            // For Own settings that carry an OrganizationId but no name, the name is looked up
            // once. An empty or null reply leaves the name blank.
            if (string.Compare("Own", DocuWareSettings.ConnectionType, true) == 0 && string.IsNullOrWhiteSpace(DocuWareSettings.OrganisationName)
                 && DocuWareSettings.OrganizationId.HasValue)
            {
                var organisationName = DocuwareConnectionHelper.GetOrganisationName(DocuWareSettings.OrganizationId.Value.ToString(), null);
                if (!string.IsNullOrEmpty(organisationName))
                {
                    DocuWareSettings.OrganisationName = organisationName;
                }
            }

            // The module list is fetched for the current company's name through WebApiClient.
            var currentDatabase = DbContext.GetCurrentCompany().Name;
            ModulesTypes = WebApiClient.Instance.GetVersionModules(currentDatabase);
            // Runs before the values are pushed, so IsRentalFirst already reflects the stored mode
            // when FileCabinetsInformation first reads it.
            SetFirstState();
            // On a new instance selectedConnectionType is still null, so the
            // FileCabinetsInformation calls made by these three setters match none of its
            // branches. Here the setters only sync their backing fields.
            DocuwareUrl = DocuWareSettings.DocuwareUrl;
            DocuwareOrganisationName = DocuWareSettings.OrganisationName;
            DocuwarePassphrase = DocuWareSettings.Passphrase;
            // Assigned to the field rather than the property, so the setter's snapshot, cabinet
            // clearing and re-stamping are skipped. The notice is raised by hand on the next line.
            selectedConnectionType = DocuWareSettings.ConnectionType;
            OnPropertyChanged(() => SelectedConnectionType);
            // Runs after the field is set, so the cabinet setters fetch dialogs with the arguments
            // of the right mode.
            SetIncomingInvoiceSettings();
            // Applies the stored mode and fills the cabinet list. For Rental and Own this is a
            // first visit, so their snapshot slots get created here.
            ConnectionTypeSettings(selectedConnectionType);
        }

        public override void SaveChanges()
        {
            // Rebuilds the invoice list from the three current selections, so the stored blob
            // matches what is on screen.
            IncomingInvoiceSaveValues();
            TextValue = JsonConvert.SerializeObject(DocuWareSettings);
            // The JSON goes through Crypto.Encrypt and the resulting string is stored as UTF-8
            // bytes, the reverse of the read path in Create.
            var cryptoBytes = new Crypto().Encrypt(TextValue);
            EditObject.BlobValue = Encoding.UTF8.GetBytes(cryptoBytes);

            // Only the None case changes HasDocuWare here. Other types leave it as it was.
            if (String.Compare(DocuWareSettings.ConnectionType, "None", true) == 0)
            {
                ValteMexSettings.HasDocuWare = false;
            }

            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            var modulesWasRemoved = new List<DocuWareModuleJson>();
            var result = true;

            // Own mode needs all three credentials. A blank one fails validation without showing
            // an alert from this method.
            if (string.Compare(DocuWareSettings.ConnectionType, "Own", true) == 0)
            {
                if (string.IsNullOrWhiteSpace(DocuWareSettings.DocuwareUrl) ||
                    string.IsNullOrWhiteSpace(DocuWareSettings.OrganisationName) ||
                    string.IsNullOrWhiteSpace(DocuWareSettings.Passphrase))
                {
                    result = false;
                }
            }

            // Each module falls into one of three cases. Name and cabinet both blank marks it for
            // removal; both set passes; exactly one set shows an alert and fails. For example,
            // cabinet "Invoices" with a blank name fails, with one alert per such module.
            foreach (var module in DocuWareSettings.Modules)
            {
                if (string.IsNullOrWhiteSpace(module.FileCabinet) && string.IsNullOrWhiteSpace(module.Name))
                {
                    modulesWasRemoved.Add(module);
                    continue;
                }

                if (!(string.IsNullOrWhiteSpace(module.FileCabinet) || string.IsNullOrWhiteSpace(module.Name)))
                    continue;

                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:IncorrectDataError", null, null));
                result = false;
            }

            // Removal happens after the loop because changing a collection inside foreach over it
            // would throw.
            foreach (var module in modulesWasRemoved)
            {
                DocuWareSettings.Modules.Remove(module);
            }

            // IsIncomingInvoiceValid is called before the results are combined, so its own alert
            // still appears when the module checks have already failed.
            var isIncomingInvoiceValid = IsIncomingInvoiceValid();

            return result & isIncomingInvoiceValid;
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The new module starts with every property at its default value.
            DocuWareSettings.Modules.Add(new DocuWareModuleJson());
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            // The field is read directly. A null selection is a silent no-op.
            if (selectedItem == null)
                return;
            DocuWareSettings.Modules.Remove(selectedItem);
        }

        [CommandSecurity]
        private void OnDeleteAllCommand()
        {
            // A null module list is left null rather than created.
            if (DocuWareSettings.Modules == null)
                return;
            DocuWareSettings.Modules.Clear();
        }

        /// <summary>
        /// Syncs the shared ValteMexSettings connection values with the given mode and loads
        /// cabinets where the mode allows. None, Rental and Own each have a branch, and any other
        /// value does nothing. The method is called from the credential setters and on the first
        /// visit to a mode in ConnectionTypeSettings.
        /// </summary>
        private void FileCabinetsInformation(string connectionType)
        {
            // None applies only when the stored type was None as well. In that case the buffered
            // global values are put back.
            if (string.Compare(connectionType, "None", true) == 0 && IsRentalFirst == null)
            {
                ValteMexSettings.DocuwareBaseAddress = bufferDWUrl;
                ValteMexSettings.DocuwarePassphrase = bufferDWPassphare;
                ValteMexSettings.DocuwareOrganisationName = bufferDWOrganisationName;
            }

            if (string.Compare(connectionType, "Rental", true) == 0)
            {
                // If the stored mode was Rental, the buffered global values are restored.
                // Otherwise the current global values are copied into DocuWareSettings, so a
                // Rental entry started from another stored mode carries whatever ValteMexSettings
                // holds at that moment.
                if (IsRentalFirst == true)
                {
                    ValteMexSettings.DocuwareBaseAddress = bufferDWUrl;
                    ValteMexSettings.DocuwarePassphrase = bufferDWPassphare;
                    ValteMexSettings.DocuwareOrganisationName = bufferDWOrganisationName;
                }
                else
                {
                    DocuWareSettings.DocuwareUrl = ValteMexSettings.DocuwareBaseAddress;
                    DocuWareSettings.OrganisationName = ValteMexSettings.DocuwareOrganisationName;
                    DocuWareSettings.Passphrase = ValteMexSettings.DocuwarePassphrase;
                }

                // Rental always reloads cabinets and fields, with no permission check.
                GridViewInformation();
            }

            if (string.Compare(connectionType, "Own", true) == 0)
            {
                // If the stored mode was Own, the buffered values are restored first. They are
                // overwritten again below when all three credentials are set.
                if (IsRentalFirst == false)
                {
                    ValteMexSettings.DocuwareBaseAddress = bufferDWUrl;
                    ValteMexSettings.DocuwarePassphrase = bufferDWPassphare;
                    ValteMexSettings.DocuwareOrganisationName = bufferDWOrganisationName;
                }

                HasPermision = false;

                // A blank credential clears the modules, the cabinets and all three dialog lists,
                // then stops before the globals are touched again.
                if (string.IsNullOrWhiteSpace(DocuWareSettings.DocuwareUrl) ||
                    string.IsNullOrWhiteSpace(DocuWareSettings.OrganisationName) ||
                    string.IsNullOrWhiteSpace(DocuWareSettings.Passphrase))
                {
                    DocuWareSettings.Modules.Clear();
                    FileCabinets.Clear();
                    ToCheckSearchDialogs.Clear();
                    ToBookSearchDialogs.Clear();
                    ToPaySearchDialogs.Clear();
                    return;
                }

                // The Own credentials are copied into the shared ValteMexSettings before the
                // parameterless HasPermission call.
                ValteMexSettings.DocuwareBaseAddress = DocuWareSettings.DocuwareUrl;
                ValteMexSettings.DocuwarePassphrase = DocuWareSettings.Passphrase;
                ValteMexSettings.DocuwareOrganisationName = DocuWareSettings.OrganisationName;
                HasPermision = DocuwareConnectionHelper.HasPermission();

                if (HasPermision)
                {
                    GridViewInformation();
                }
                else
                {
                    // Without permission the lists keep their current content and only an alert is
                    // shown.
                    MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidAccessPointError", null, null));
                }
            }
        }

        private void GridViewInformation()
        {
            List<DocuWareFileCabinet> fileCabEntitiesOutput;

            // Rental passes a null URL, the global organisation name and the database name. Own
            // passes its own URL and organisation name with no database name.
            if (String.Compare(selectedConnectionType, "Rental", true) == 0)
            {
                fileCabEntitiesOutput = DocuwareConnectionHelper.GetAllFileCabintes(null, ValteMexSettings.DocuwareOrganisationName, DbContext.GetDatabaseName());
            }
            else
            {
                fileCabEntitiesOutput = DocuwareConnectionHelper.GetAllFileCabintes(DocuWareSettings.DocuwareUrl, DocuWareSettings.OrganisationName, null);
            }

            FileCabinets.Clear();

            if (fileCabEntitiesOutput != null)
            {
                FileCabinets.AddRange(fileCabEntitiesOutput);
            }

            // A null result in Own mode drops permission, clears the modules and shows an alert.
            // In Rental mode a null result just leaves the list empty and carries on to the
            // modules.
            if (fileCabEntitiesOutput == null && String.Compare(selectedConnectionType, "Own", true) == 0)
            {
                HasPermision = false;
                DocuWareSettings.Modules.Clear();
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OrganisationNotFound", null, null));
                return;
            }

            if (FileCabinets == null)
                return;

            // The field list of each module is fetched again for its cabinet. SearchFields ends up
            // holding the last module's fields, and a null reply keeps that module's previous
            // list.
            foreach (var module in DocuWareSettings.Modules)
            {
                if (string.Compare(selectedConnectionType, "Rental", true) == 0)
                {
                    SearchFields = DocuwareConnectionHelper.GetAllFieldsForCabinet(module.FileCabinet, null, ValteMexSettings.DocuwareOrganisationName, "DW");
                }
                else
                {
                    SearchFields = DocuwareConnectionHelper.GetAllFieldsForCabinet(module.FileCabinet, DocuWareSettings.DocuwareUrl, DocuWareSettings.OrganisationName, "DW");
                }

                if (SearchFields == null)
                    continue;
                module.AllSearchFields = new ObservableCollection<DocuWareItem>(SearchFields);
            }
        }

        /// <summary>
        /// Applies a mode. It sets the enable flags, swaps in that mode's snapshot or creates one
        /// on first entry, fills FileCabinets and restores the three invoice selections. None
        /// clears everything instead. A null, blank or unrecognised value changes nothing.
        /// </summary>
        private void ConnectionTypeSettings(string connectionType)
        {
            if (!string.IsNullOrWhiteSpace(connectionType) && String.Compare(connectionType, "None", true) == 0)
            {
                IsEnable = false;
                IsOwnSelected = false;
                // Each of these setters writes into DocuWareSettings and reruns
                // FileCabinetsInformation with the mode that has already been switched.
                DocuwareOrganisationName = null;
                DocuwarePassphrase = string.Empty;
                DocuwareUrl = string.Empty;
                ClearDocuwareSettings();
            }
            else if (!string.IsNullOrWhiteSpace(connectionType) && String.Compare(connectionType, "Rental", true) == 0)
            {
                IsEnable = true;
                IsOwnSelected = false;
                DocuwareOrganisationName = null;
                DocuwarePassphrase = string.Empty;
                DocuwareUrl = string.Empty;
                // Rental skips the permission check, so the flag is simply set.
                HasPermision = true;

                // First visit: the placeholder makes the slot non-null, so a later switch away
                // will snapshot it. The actual snapshot is then copied from DocuWareSettings after
                // FileCabinetsInformation has loaded cabinets and fields into it.
                if (DocuWareRentalSettings == null)
                {
                    DocuWareRentalSettings = new DocuWareSettingsJson();
                    FileCabinetsInformation(connectionType);
                    DocuWareRentalSettings = CopyDocuwareObject(DocuWareSettings);
                    return;
                }
                // On later visits the stored snapshot becomes the live object, so edits go
                // straight into it until the next switch replaces it with a copy.
                DocuWareSettings = DocuWareRentalSettings;

                // Cabinets are fetched only when the list is empty. The SelectedConnectionType
                // setter clears it before calling this method, so a switch always refetches.
                if (FileCabinets == null || FileCabinets.Count == 0)
                {
                    List<DocuWareFileCabinet> fileCabEntitiesOutput;

                    if (String.Compare(connectionType, "Rental", true) == 0)
                    {
                        fileCabEntitiesOutput = DocuwareConnectionHelper.GetAllFileCabintes(null, ValteMexSettings.DocuwareOrganisationName, DbContext.GetDatabaseName());
                    }
                    else
                    {
                        fileCabEntitiesOutput = DocuwareConnectionHelper.GetAllFileCabintes(DocuWareSettings.DocuwareUrl, DocuWareSettings.OrganisationName, DbContext.GetDatabaseName());
                    }

                    if (fileCabEntitiesOutput != null)
                    {
                        FileCabinets.AddRange(fileCabEntitiesOutput);
                    }
                }

                // Slots 0, 1 and 2 are read by index as VendorProposal, BookingProposal and
                // BookedInvoice. The cabinet is set first because its setter rebuilds the dialog
                // list that the dialog lookup searches. The stored SearchDialogId is matched
                // ignoring case, and no match gives null.
                if (DocuWareRentalSettings.IncomingInvoiceSettings[0] != null)
                {
                    ToCheckSelectedFileCabinet = DocuWareRentalSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.VendorProposal.ToString(), true) == 0).FileCabinetName;
                    ToCheckSelectedDialog = ToCheckSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, DocuWareRentalSettings.IncomingInvoiceSettings[0].SearchDialogId, true) == 0);
                }

                if (DocuWareRentalSettings.IncomingInvoiceSettings[1] != null)
                {
                    ToBookSelectedFileCabinet = DocuWareRentalSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookingProposal.ToString(), true) == 0).FileCabinetName;
                    ToBookSelectedDialog = ToBookSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, DocuWareRentalSettings.IncomingInvoiceSettings[1].SearchDialogId, true) == 0);
                }

                if (DocuWareRentalSettings.IncomingInvoiceSettings[2] != null)
                {
                    ToPaySelectedFileCabinet = DocuWareRentalSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookedInvoice.ToString(), true) == 0).FileCabinetName;
                    ToPaySelectedDialog = ToPaySearchDialogs.FirstOrDefault(x => String.Compare(x.Id, DocuWareRentalSettings.IncomingInvoiceSettings[2].SearchDialogId, true) == 0);
                }
            }
            else if (!string.IsNullOrWhiteSpace(connectionType) && String.Compare(connectionType, "Own", true) == 0)
            {
                IsEnable = true;
                IsOwnSelected = true;

                if (DocuWareOwnSettings == null)
                {
                    DocuWareOwnSettings = new DocuWareSettingsJson();
                    FileCabinetsInformation(connectionType);
                    DocuWareOwnSettings = CopyDocuwareObject(DocuWareSettings);
                    return;
                }
                // The credential setters then sync the bound fields with the snapshot's values,
                // each rerunning FileCabinetsInformation.
                DocuWareSettings = DocuWareOwnSettings;
                DocuwareOrganisationName = DocuWareOwnSettings.OrganisationName;
                DocuwareUrl = DocuWareOwnSettings.DocuwareUrl;
                DocuwarePassphrase = DocuWareOwnSettings.Passphrase;

                // Starts as an empty list. With a blank URL or organisation name the cabinet list
                // is cleared and left empty, while a null helper result leaves the current list in
                // place.
                var fileCabinetOutput = new List<DocuWareFileCabinet>();

                if (DocuWareSettings != null && !(string.IsNullOrWhiteSpace(DocuWareSettings.DocuwareUrl) || string.IsNullOrWhiteSpace(DocuWareSettings.OrganisationName)))
                    fileCabinetOutput = DocuwareConnectionHelper.GetAllFileCabintes(DocuWareSettings.DocuwareUrl, DocuWareSettings.OrganisationName, DbContext.GetDatabaseName());
                if (fileCabinetOutput != null)
                {
                    FileCabinets.Clear();
                    FileCabinets.AddRange(fileCabinetOutput);
                }

                // Restores the three selections in the same cabinet-then-dialog order as the
                // Rental branch, but reads them from the now-live DocuWareSettings.
                if (DocuWareSettings.IncomingInvoiceSettings[0] != null)
                {
                    ToCheckSelectedFileCabinet = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.VendorProposal.ToString(), true) == 0).FileCabinetName;
                    ToCheckSelectedDialog = ToCheckSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, DocuWareSettings.IncomingInvoiceSettings[0].SearchDialogId, true) == 0);
                }

                if (DocuWareSettings.IncomingInvoiceSettings[1] != null)
                {
                    ToBookSelectedFileCabinet = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookingProposal.ToString(), true) == 0).FileCabinetName;
                    ToBookSelectedDialog = ToBookSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, DocuWareSettings.IncomingInvoiceSettings[1].SearchDialogId, true) == 0);
                }

                if (DocuWareSettings.IncomingInvoiceSettings[2] != null)
                {
                    ToPaySelectedFileCabinet = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookedInvoice.ToString(), true) == 0).FileCabinetName;
                    ToPaySelectedDialog = ToPaySearchDialogs.FirstOrDefault(x => String.Compare(x.Id, DocuWareSettings.IncomingInvoiceSettings[2].SearchDialogId, true) == 0);
                }
            }
        }

        private void ClearDocuwareSettings()
        {
            // Only the modules and selections are cleared. The credentials are blanked by the
            // caller's setters.
            DocuWareSettings.Modules.Clear();
            // Setting each cabinet to null also empties its dialog list through the setter.
            ToCheckSelectedFileCabinet = null;
            ToBookSelectedFileCabinet = null;
            ToPaySelectedFileCabinet = null;
            ToCheckSelectedDialog = null;
            ToBookSelectedDialog = null;
            ToPaySelectedDialog = null;
        }

        /// <summary>
        /// Copies the scalar settings and fills new Modules and IncomingInvoiceSettings collections
        /// with the source's elements, so adding or removing items in one collection leaves the
        /// other unchanged. Both source collections must be non-null.
        /// </summary>
        private DocuWareSettingsJson CopyDocuwareObject(DocuWareSettingsJson currentDocuWare)
        {
            var result = new DocuWareSettingsJson();
            result.ConnectionType = currentDocuWare.ConnectionType;
            result.DocuwareUrl = currentDocuWare.DocuwareUrl;
            result.OrganisationName = currentDocuWare.OrganisationName;
            result.Passphrase = currentDocuWare.Passphrase;
            result.Modules = new ObservableCollection<DocuWareModuleJson>();
            result.IncomingInvoiceSettings = new ObservableCollection<DocuWareIncomingInvoiceJson>();

            foreach (var module in currentDocuWare.Modules)
            {
                result.Modules.Add(module);
            }

            foreach (var item in currentDocuWare.IncomingInvoiceSettings)
            {
                result.IncomingInvoiceSettings.Add(item);
            }
            return result;
        }

        private bool IsIncomingInvoiceValid()
        {
            // One alert covers all three steps; the message does not say which step failed.
            if (!VerifyFileCabinetAndDialog())
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SearchDialogEmptyError", null, null));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the invoice list with exactly three entries in the fixed order VendorProposal,
        /// BookingProposal, BookedInvoice. A blank cabinet stores null for both cabinet and dialog
        /// id. A set cabinet stores the selected dialog's Id, so that dialog must be non-null,
        /// which VerifyFileCabinetAndDialog enforces.
        /// </summary>
        private void IncomingInvoiceSaveValues()
        {
            DocuWareIncomingInvoiceJson result = new DocuWareIncomingInvoiceJson();

            // A null list is created and an existing one cleared, so earlier entries never pile
            // up.
            if (DocuWareSettings.IncomingInvoiceSettings == null)
            {
                DocuWareSettings.IncomingInvoiceSettings = new ObservableCollection<DocuWareIncomingInvoiceJson>();
            }
            else
            {
                DocuWareSettings.IncomingInvoiceSettings.Clear();
            }

            if (string.IsNullOrWhiteSpace(ToCheckSelectedFileCabinet))
            {
                result.FormName = IncomingInvoiceForm.VendorProposal.ToString();
                result.FileCabinetName = null;
                result.SearchDialogId = null;
            }
            else
            {
                result.FormName = IncomingInvoiceForm.VendorProposal.ToString();
                result.FileCabinetName = ToCheckSelectedFileCabinet;
                result.SearchDialogId = ToCheckSelectedDialog.Id;
            }

            DocuWareSettings.IncomingInvoiceSettings.Add(result);

            // Each entry gets a new object, so the three list items stay distinct.
            result = new DocuWareIncomingInvoiceJson();

            if (string.IsNullOrWhiteSpace(ToBookSelectedFileCabinet))
            {
                result.FormName = IncomingInvoiceForm.BookingProposal.ToString();
                result.FileCabinetName = null;
                result.SearchDialogId = null;
            }
            else
            {
                result.FormName = IncomingInvoiceForm.BookingProposal.ToString();
                result.FileCabinetName = ToBookSelectedFileCabinet;
                result.SearchDialogId = ToBookSelectedDialog.Id;
            }

            DocuWareSettings.IncomingInvoiceSettings.Add(result);

            result = new DocuWareIncomingInvoiceJson();

            if (string.IsNullOrWhiteSpace(ToPaySelectedFileCabinet))
            {
                result.FormName = IncomingInvoiceForm.BookedInvoice.ToString();
                result.FileCabinetName = null;
                result.SearchDialogId = null;
            }
            else
            {
                result.FormName = IncomingInvoiceForm.BookedInvoice.ToString();
                result.FileCabinetName = ToPaySelectedFileCabinet;
                result.SearchDialogId = ToPaySelectedDialog.Id;
            }

            DocuWareSettings.IncomingInvoiceSettings.Add(result);
        }

        /// <summary>
        /// A chosen cabinet without a chosen dialog fails validation. A null dialog counts as not
        /// chosen.
        /// </summary>
        private bool VerifyFileCabinetAndDialog()
        {
            // The three steps are checked in turn, and a blank cabinet always passes; cabinet null
            // with dialog null is valid.
            if (!string.IsNullOrWhiteSpace(ToCheckSelectedFileCabinet) && (ToCheckSelectedDialog == null || string.IsNullOrWhiteSpace(ToCheckSelectedDialog.Id)))
                return false;
            if (!string.IsNullOrWhiteSpace(ToBookSelectedFileCabinet) && (ToBookSelectedDialog == null || string.IsNullOrWhiteSpace(ToBookSelectedDialog.Id)))
                return false;
            if (!string.IsNullOrWhiteSpace(ToPaySelectedFileCabinet) && (ToPaySelectedDialog == null || string.IsNullOrWhiteSpace(ToPaySelectedDialog.Id)))
                return false;
            return true;
        }

        /// <summary>
        /// Maps the stored type, ignoring case, to IsRentalFirst: None gives null, Rental gives
        /// true and Own gives false. Any other value leaves it unchanged.
        /// </summary>
        private void SetFirstState()
        {
            if (DocuWareSettings == null || string.Compare(DocuWareSettings.ConnectionType, "None", true) == 0)
            {
                IsRentalFirst = null;
            }

            if (string.Compare(DocuWareSettings.ConnectionType, "Rental", true) == 0)
            {
                IsRentalFirst = true;
            }

            if (string.Compare(DocuWareSettings.ConnectionType, "Own", true) == 0)
            {
                IsRentalFirst = false;
            }
        }

        /// <summary>
        /// Restores the three selections from the stored entries, found by FormName. Setting each
        /// cabinet first rebuilds its dialog list. The stored id is then matched exactly, and the
        /// previously selected dialog is kept when nothing matches.
        /// </summary>
        private void SetIncomingInvoiceSettings()
        {
            if (DocuWareSettings.IncomingInvoiceSettings != null && DocuWareSettings.IncomingInvoiceSettings.Count > 0)
            {
                // The three ids are read up front, before any setter runs.
                string toCheckSelectedId = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.VendorProposal.ToString(), true) == 0).SearchDialogId;
                string toBookSelectedId = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookingProposal.ToString(), true) == 0).SearchDialogId;
                string toPaySelectdId = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookedInvoice.ToString(), true) == 0).SearchDialogId;

                ToCheckSelectedFileCabinet = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.VendorProposal.ToString(), true) == 0).FileCabinetName;
                if (!string.IsNullOrWhiteSpace(toCheckSelectedId))
                {
                    ToCheckSelectedDialog = ToCheckSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, toCheckSelectedId) == 0) ?? ToCheckSelectedDialog;
                    if (ToCheckSelectedDialog != null)
                    {
                        // A second lookup matches the chosen dialog's Id ignoring case, so the
                        // selection becomes the list's own instance when one exists and stays
                        // unchanged otherwise.
                        ToCheckSelectedDialog = ToCheckSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, ToCheckSelectedDialog.Id, true) == 0) ?? ToCheckSelectedDialog;
                    }

                }

                ToBookSelectedFileCabinet = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookingProposal.ToString(), true) == 0).FileCabinetName;
                if (!string.IsNullOrWhiteSpace(toBookSelectedId))
                {
                    ToBookSelectedDialog = ToBookSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, toBookSelectedId) == 0) ?? ToBookSelectedDialog;
                    if (ToBookSelectedDialog != null)
                    {
                        ToBookSelectedDialog = ToBookSearchDialogs.FirstOrDefault(x => String.Compare(x.Id, ToBookSelectedDialog.Id, true) == 0) ?? ToBookSelectedDialog;
                    }
                }

                ToPaySelectedFileCabinet = DocuWareSettings.IncomingInvoiceSettings.FirstOrDefault(x => String.Compare(x.FormName, IncomingInvoiceForm.BookedInvoice.ToString(), true) == 0).FileCabinetName;
                if (!string.IsNullOrWhiteSpace(toPaySelectdId))
                {
                    ToPaySelectedDialog = ToPaySearchDialogs.FirstOrDefault(x => String.Compare(x.Id, toPaySelectdId) == 0) ?? ToPaySelectedDialog;
                    if (ToPaySelectedDialog != null)
                    {
                        ToPaySelectedDialog = ToPaySearchDialogs.FirstOrDefault(x => String.Compare(x.Id, ToPaySelectedDialog.Id, true) == 0) ?? ToPaySelectedDialog;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites slots 0 to 2 in place with entries built from the current selections. The
        /// list must already hold at least three entries, as Create ensures for loaded settings. A
        /// null list is left alone.
        /// </summary>
        private void UpadateDWIncommingInvoice()
        {
            if (DocuWareSettings.IncomingInvoiceSettings == null)
                return;

            DocuWareSettings.IncomingInvoiceSettings[0] = SetDWIncommingInvoice(ToCheckSelectedFileCabinet, ToCheckSelectedDialog, IncomingInvoiceForm.VendorProposal.ToString());
            DocuWareSettings.IncomingInvoiceSettings[1] = SetDWIncommingInvoice(ToBookSelectedFileCabinet, ToBookSelectedDialog, IncomingInvoiceForm.BookingProposal.ToString());
            DocuWareSettings.IncomingInvoiceSettings[2] = SetDWIncommingInvoice(ToPaySelectedFileCabinet, ToPaySelectedDialog, IncomingInvoiceForm.BookedInvoice.ToString());
        }

        private void SetOrganisationNameById()
        {
            if (String.Compare(DocuWareSettings.ConnectionType, "Own", true) != 0 || string.IsNullOrEmpty(DocuWareSettings.OrganisationName) || !DocuWareSettings.OrganizationId.HasValue)
                return;
            var organisationName = DocuwareConnectionHelper.GetOrganisationName(DocuWareSettings.OrganizationId.Value.ToString(), null);
        }

        private void OnChangeFileCabintetCommand(DocuWareModuleJson module)
        {
            // Fields are looked up with a null URL and the global organisation name. A null reply
            // becomes an empty list, so the module never holds a null collection from here.
            var fields = DocuwareConnectionHelper.GetAllFieldsForCabinet(module.FileCabinet, null, ValteMexSettings.DocuwareOrganisationName, "DW");
            module.AllSearchFields = new ObservableCollection<DocuWareItem>(fields ?? new List<DocuWareItem>());
            module.SearchField = null;
        }

        private List<DocuWareDialog> GetDialogsByCabinet(string fileCabinet)
        {
            List<DocuWareDialog> result;

            // Rental passes a null URL and the global organisation name. Any other mode passes the
            // URL and organisation name from DocuWareSettings.
            if (String.Compare(selectedConnectionType, "Rental", true) == 0)
            {
                result = DocuwareConnectionHelper.GetTaskListOrResultListDialogs(fileCabinet, null, ValteMexSettings.DocuwareOrganisationName);
            }
            else
            {
                result = DocuwareConnectionHelper.GetTaskListOrResultListDialogs(fileCabinet, DocuWareSettings.DocuwareUrl, DocuWareSettings.OrganisationName);
            }

            return result;
        }

        /// <summary>
        /// Builds one invoice entry. A blank formName returns null, and a blank cabinet gives empty
        /// strings for both cabinet and dialog id. With a cabinet, a dialog whose Id is set is
        /// kept; a null dialog or blank Id stores an empty id. For example, ("Invoices", null,
        /// "BookedInvoice") gives cabinet "Invoices" and id "". Unlike IncomingInvoiceSaveValues,
        /// blanks here are empty strings, not null.
        /// </summary>
        private DocuWareIncomingInvoiceJson SetDWIncommingInvoice(string fileCabinet, DocuWareDialog searchDialog, string formName)
        {
            if (string.IsNullOrWhiteSpace(formName))
            {
                return null;
            }
            else if (string.IsNullOrWhiteSpace(fileCabinet))
            {
                return new DocuWareIncomingInvoiceJson()
                {
                    FileCabinetName = string.Empty,
                    FormName = formName,
                    SearchDialogId = string.Empty
                };
            }
            else if (!string.IsNullOrWhiteSpace(fileCabinet) && searchDialog != null && !string.IsNullOrWhiteSpace(searchDialog.Id))
            {
                return new DocuWareIncomingInvoiceJson()
                {
                    FileCabinetName = fileCabinet,
                    FormName = formName,
                    SearchDialogId = searchDialog.Id
                };
            }
            else
            {
                return new DocuWareIncomingInvoiceJson()
                {
                    FileCabinetName = fileCabinet,
                    FormName = formName,
                    SearchDialogId = string.Empty
                };
            }
        }
    }
}
