/*
 * Backs the master-data ribbon tab with commands that open panes and start Excel imports. The
 * constructor builds every command. Most commands are enabled only while logged in; the two import
 * commands also need matching import templates in the database. Each pane command requests
 * navigation in "MainRegion" and then activates that pane type. Login changes, and template
 * creation reported by ImportTemplateFormViewModel, make the bound commands and computed
 * properties re-evaluate. Button visibility comes from Setup table rows, read on each get.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using WellaVo.Infrastructure.ResourceLoader;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    [Export]
    public class MasterDataRibbonTabViewModel : RibbonTabViewModelBase
    {
        /// <summary>
        /// Each command pairs its handler with a CanExecute check; the checks are re-run only when
        /// RaiseCanExecuteChanged is called from LoginEventHandler or OnCreateTemplate.
        /// </summary>
        public MasterDataRibbonTabViewModel()
        {
            ShowCompanyPaneCommand = new DelegateCommand(OnShowCompanyPaneCommand, IsLoggedIn);
            ShowCareGiverPaneCommand = new DelegateCommand(OnShowCareGiverPaneCommand, IsLoggedIn);
            ShowCareRecipientPaneCommand = new DelegateCommand(OnShowCareRecipientPaneCommand, IsLoggedIn);
            ShowMasterCompanyPaneCommand = new DelegateCommand(OnShowMasterCompanyPaneCommand, IsLoggedIn);
            ImportTemplateFormCommand = new DelegateCommand(OnImportTemplateFormCommand, CanExecuteImportTemplateFormCommand);
            ShowOrganisationPaneCommand = new DelegateCommand(OnShowOrganisationPaneCommand, IsLoggedIn);
            ImportContactsAndAddressesCommand = new DelegateCommand(OnImportContactsAndAddressesCommand, CanImportContactsAndAddressesCommand);
            
            // A template created elsewhere may enable the import buttons, so this subscription
            // lets them re-query without a new login.
            ImportTemplateFormViewModel.OnTemplateCreate += OnCreateTemplate;
        }

        public DelegateCommand ShowOrganisationPaneCommand
        {
            get { return _showOrganisationPaneCommand; }
            set
            {
                // Assigning the same command instance again raises no PropertyChanged, which
                // avoids needless rebinding.
                if (Equals(_showOrganisationPaneCommand, value))
                {
                    return;
                }
                _showOrganisationPaneCommand = value;
                OnPropertyChanged(() => ShowOrganisationPaneCommand);
            }
        }

        public DelegateCommand ShowMasterCompanyPaneCommand
        {
            get { return _showMasterCompanyPaneCommand; }
            set
            {
                if (Equals(_showMasterCompanyPaneCommand, value))
                {
                    return;
                }
                _showMasterCompanyPaneCommand = value;
                OnPropertyChanged(() => ShowMasterCompanyPaneCommand);
            }
        }

        public DelegateCommand ShowCompanyPaneCommand
        {
            get { return _showCompanyPaneCommand; }
            // The private setter means only the constructor assigns this command.
            private set
            {
                if (Equals(_showCompanyPaneCommand, value))
                {
                    return;
                }
                _showCompanyPaneCommand = value;
                OnPropertyChanged(() => ShowCompanyPaneCommand);
            }
        }

        public DelegateCommand ShowCareGiverPaneCommand
        {
            get { return _showCareGiverPaneCommand; }
            private set
            {
                if (Equals(_showCareGiverPaneCommand, value))
                {
                    return;
                }
                _showCareGiverPaneCommand = value;
                OnPropertyChanged(() => ShowCareGiverPaneCommand);
            }
        }

        public DelegateCommand ShowCareRecipientPaneCommand
        {
            get { return _showCareRecipientPaneCommand; }
            private set
            {
                if (Equals(_showCareRecipientPaneCommand, value))
                {
                    return;
                }
                _showCareRecipientPaneCommand = value;
                OnPropertyChanged(() => ShowCareRecipientPaneCommand);
            }
        }

        public DelegateCommand ImportTemplateFormCommand
        {
            get { return _importTemplateFormCommand; }
            set
            {
                if (Equals(_importTemplateFormCommand, value))
                {
                    return;
                }
                _importTemplateFormCommand = value;
                OnPropertyChanged(() => ImportTemplateFormCommand);
            }
        }

        public DelegateCommand ImportContactsAndAddressesCommand
        {
            get { return _importContactsAndAddressesCommand; }
            set
            {
                if (Equals(_importContactsAndAddressesCommand, value))
                {
                    return;
                }
                _importContactsAndAddressesCommand = value;
                OnPropertyChanged(() => ImportContactsAndAddressesCommand);
            }
        }

        /// <summary>
        /// Set only from MainAreaTabChanged; the setter's equality check keeps repeated tab changes
        /// from raising redundant notifications.
        /// </summary>
        public bool AreFiltersVisble
        {
            get { return _areFiltersVisble; }
            set
            {
                if (_areFiltersVisble == value)
                {
                    return;
                }
                _areFiltersVisble = value;
                OnPropertyChanged(()=>AreFiltersVisble);
            }
        }

        /// <summary>
        /// Returns an empty string until the setup-table resources are loaded. There is no backing
        /// field, so LoginEventHandler raises the change that makes bindings read it again.
        /// </summary>
        public string CareGiverResource
        {
            get
            {
                return ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded ? ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareGiver") : string.Empty;
            }
        }

        public string CareRecipientResource
        {
            get
            {
                return ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded ? ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareRecipient") : string.Empty;
            }
        }

        /// <summary>
        /// Each read opens a database context through GetButtonVisibility; it is false while logged
        /// out and is refreshed by LoginEventHandler.
        /// </summary>
        public bool IsCareGiverVisible
        {
            get
            {
                return GetButtonVisibility("MasterData.ShowCareGiverButton");
            }
        }

        public bool IsOragnisationVisible
        {
            get
            {
                return GetButtonVisibility("MasterData.ShowOrganisationButton");
            }
        }

        /// <summary>
        /// Signature matches an EventHandler, so it can be subscribed to the template-created
        /// event; sender and args are ignored.
        /// </summary>
        public void OnCreateTemplate(object sender, EventArgs e)
        {
            ImportTemplateFormCommand.RaiseCanExecuteChanged();
            ImportContactsAndAddressesCommand.RaiseCanExecuteChanged();
        }

        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);

            // The edit group is shown only for panes whose type lives in a namespace containing
            // "WellaVo.MasterData".
            EditRibbonGroupVisibility = SelectedPane != null && SelectedPane.GetType().Namespace.Contains("WellaVo.MasterData");
            // Filters follow the edit group except on MasterCompanyPane. For CompanyPane both are
            // true; for MasterCompanyPane the edit group is true and filters false; with no
            // selected pane both are false.
            AreFiltersVisble = EditRibbonGroupVisibility && !(SelectedPane is MasterCompanyPane);                                    
        }

        /// <summary>
        /// Every CanExecute depends on IsLoggedIn, so each command is re-raised here. The four
        /// computed properties are notified because their values depend on login and loaded
        /// resources but have no setter of their own.
        /// </summary>
        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            ShowCompanyPaneCommand.RaiseCanExecuteChanged();
            ShowCareGiverPaneCommand.RaiseCanExecuteChanged();
            ShowCareRecipientPaneCommand.RaiseCanExecuteChanged();
            ShowMasterCompanyPaneCommand.RaiseCanExecuteChanged();
            ImportTemplateFormCommand.RaiseCanExecuteChanged();
            ShowOrganisationPaneCommand.RaiseCanExecuteChanged();
            ImportContactsAndAddressesCommand.RaiseCanExecuteChanged();

            OnPropertyChanged(()=> IsCareGiverVisible);
            OnPropertyChanged(() => IsOragnisationVisible);
            OnPropertyChanged(() => CareGiverResource);
            OnPropertyChanged(() => CareRecipientResource);
        }

        /// <summary>
        /// Caregiver and care-recipient panes take their caption from the setup-table text, which
        /// is empty before resources load. Every other pane type gets the localized BusinessPartner
        /// string.
        /// </summary>
        protected override void SetEditRibbonGroupText(Type paneType)
        {
            if (paneType == typeof(CareGiverPane))
            {
                EditRibbonGroupText = CareGiverResource;
            }
            else if (paneType == typeof(CareRecipientPane))
            {
                EditRibbonGroupText = CareRecipientResource;
            }
            else // Das sind die Resourcen des Modul
            {
                EditRibbonGroupText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:BusinessPartner", null, null);
            }
        }

        /// <summary>
        /// Navigation is requested first, and then the pane type is activated so the ribbon tracks
        /// it as the selected pane.
        /// </summary>
        [CommandSecurity]
        private void OnShowCompanyPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("CompanyPane", UriKind.Relative));
            ActivatePane(typeof(CompanyPane));
        }

        [CommandSecurity]
        private void OnShowCareRecipientPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("CareRecipientPane", UriKind.Relative));
            ActivatePane(typeof(CareRecipientPane));
        }

        [CommandSecurity]
        private void OnShowCareGiverPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("CareGiverPane", UriKind.Relative));
            ActivatePane(typeof(CareGiverPane));
        }

        [CommandSecurity]
        private void OnShowMasterCompanyPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("MasterCompanyPane", UriKind.Relative));
            ActivatePane(typeof(MasterCompanyPane));
        }

        [CommandSecurity]
        private void OnShowOrganisationPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("OrganisationPane", UriKind.Relative));
            ActivatePane(typeof(OrganisationPane));
        }

        /// <summary>
        /// A two-step dialog. First the user picks the company type, with CareGiver preselected.
        /// Only if that dialog returns true with a non-null choice does the file-import form open
        /// for the company template type with that choice.
        /// </summary>
        [CommandSecurity]
        private void OnImportTemplateFormCommand()
        {
            //Fragen wass es fuer ein Import ist (Caregiver oder CareRecipient
            var importCompanyType = new FormController<ImportCompanyTypeEnum, ImportCompanyTypeForm>(ImportCompanyTypeEnum.CareGiver, DataAction.New, null);

             if (importCompanyType.ShowDialog())
             {
                 if (importCompanyType.FormReturnValue != null)
                 {
                    //Falls Yses, dann die Angaben Abfragen, welche Daten importiert werden muessen
                      var fc = new FormController<ExcelImportTemplate, ImportFileForm>(null, DataAction.New, null, EnumConstants.CompanyTemplateType.Id, importCompanyType.FormReturnValue);
                      fc.ShowDialog();
                 }       
             }
        }

        /// <summary>
        /// Returns false when logged out or when the connection string is blank or equals "Not set"
        /// in any letter case. Otherwise it returns true only if at least one company-type import
        /// template exists. It queries the database each time CanExecute is evaluated.
        /// </summary>
        private bool CanExecuteImportTemplateFormCommand()
        {
            if (!IsLoggedIn())
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(WellaVoDbContext.ConnectionString) || string.Compare(WellaVoDbContext.ConnectionString, "Not set", true) == 0)
            {
                return false;
            }

            using (var context = new WellaVoDbContext())
            {
                // Load fills the new context's Local set with just the matching rows, so Local.Any
                // reports whether the query found any.
                context.ExcelImportTemplate.Where(x => x.TemplateTypeId == EnumConstants.CompanyTemplateType.Id).Load();
                return context.ExcelImportTemplate.Local.Any();
            }
        }

        /// <summary>
        /// Same gates as CanExecuteImportTemplateFormCommand, but it looks for templates of the
        /// additional-contact type.
        /// </summary>
        private bool CanImportContactsAndAddressesCommand()
        {
            if (!IsLoggedIn())
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(WellaVoDbContext.ConnectionString) || string.Compare(WellaVoDbContext.ConnectionString, "Not set", true) == 0)
            {
                return false;
            }

            using (var context = new WellaVoDbContext())
            {
                context.ExcelImportTemplate.Where(x => x.TemplateTypeId == EnumConstants.AdditionalContactTemplateType.Id).Load();
                return context.ExcelImportTemplate.Local.Any();
            }
        }

        /// <summary>
        /// Returns false while logged out and true when no Setup row has the given name. Otherwise
        /// it returns the parsed value. For example, "False" gives false, a missing row gives true,
        /// and "yes" gives false, because a failed TryParse sets the out value to false. More than
        /// one row with the same name makes SingleOrDefault throw.
        /// </summary>
        private bool GetButtonVisibility(string settingName)
        {
            if (!IsLoggedIn())
            {
                return false;
            }

            using (var context = new WellaVoDbContext())
            {
                var setting = context.Setup.SingleOrDefault(x => string.Compare(x.Name, settingName) == 0);
                if (setting == null)
                {
                    return true;
                }

                var value = true;
                bool.TryParse(setting.Value, out value);
                return value;
            }
        }

        /// <summary>
        /// Unlike the template import, there is no company-type prompt; the import form opens
        /// directly for the additional-contact template type.
        /// </summary>
        [CommandSecurity]
        private void OnImportContactsAndAddressesCommand()
        {
            var fc = new FormController<ExcelImportTemplate, ImportFileForm>(null, DataAction.New, null, EnumConstants.AdditionalContactTemplateType.Id);
            fc.ShowDialog();
        }

        /// <summary>
        /// Backing fields for the command properties; each command is assigned once in the
        /// constructor.
        /// </summary>
        private DelegateCommand _showOrganisationPaneCommand;
        private DelegateCommand _showMasterCompanyPaneCommand;
        private DelegateCommand _showCompanyPaneCommand;
        private DelegateCommand _showCareGiverPaneCommand;
        private DelegateCommand _showCareRecipientPaneCommand;
        private DelegateCommand _importTemplateFormCommand;
        private DelegateCommand _importContactsAndAddressesCommand;
        /// <summary>
        /// Backing field for AreFiltersVisble; it starts false until the first main-area tab
        /// change.
        /// </summary>
        private bool _areFiltersVisble;
    }
}
