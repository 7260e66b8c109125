/*
 * Backs the administration ribbon tab: each ribbon action is a Prism DelegateCommand whose handler
 * either navigates the "MainRegion" region to a named pane and activates that pane's type, or
 * opens a modal form through FormController. All commands share IsLoggedIn as their can-execute
 * check, so LoginEventHandler must re-raise CanExecuteChanged on each of them whenever the login
 * state changes; on login it also reads the electronic-signature user setting into HasEsignature.
 * The bank-holidays action is split across two methods: a Telerik prompt's Closed callback writes
 * success, invalidInput and year, and the handler reads those fields right after RadWindow.Prompt
 * returns. The zero-bon action creates an invoice through the web API, finds it again by SQL and
 * shows it as a Stimulsoft receipt report.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WPFLocalizeExtension;
using WPFLocalizeExtension.Extensions;
using Stimulsoft.Report;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Administration
{
    /// <summary>
    /// MEF export with no contract name, so importers obtain this view model by its own type.
    /// </summary>
    [Export]
    public class AdministrationRibbonTabViewModel : RibbonTabViewModelBase
    {
        #region Fields

        /// <summary>
        /// Inclusive bounds for the year typed into the bank-holidays prompt; both are also
        /// formatted into the prompt text. For example 1899 and 3001 are rejected, while 1900 and
        /// 3000 are accepted.
        /// </summary>
        private const int MinYear = 1900;
        private const int MaxYear = 3000;
        /// <summary>
        /// Written only by OnCloseSelectYearDialog and read by OnOpenBankHolidaysCommand; true only
        /// when the prompt closed with a DialogResult of true.
        /// </summary>
        private bool success;
        /// <summary>
        /// True when the prompt text is not an integer or lies outside MinYear..MaxYear; year is
        /// only used when this is false.
        /// </summary>
        private bool invalidInput;
        /// <summary>
        /// Parsed prompt value; int.TryParse leaves it 0 when parsing fails, which invalidInput
        /// then covers.
        /// </summary>
        private int year;

        #endregion

        #region Constructor

        /// <summary>
        /// Every command gets IsLoggedIn as its can-execute predicate, so the bound ribbon buttons
        /// stay disabled until LoginEventHandler raises CanExecuteChanged after a login. A command
        /// added here must also be added to the RaiseCanExecuteChanged list in LoginEventHandler,
        /// or its button will not refresh.
        /// </summary>
        public AdministrationRibbonTabViewModel()
        {
            ShowUserPaneCommand = new DelegateCommand(OnShowUserPaneCommand, IsLoggedIn);
            ShowRolePaneCommand = new DelegateCommand(OnShowRolePaneCommand, IsLoggedIn);
            ImportDWGroupsCommand = new DelegateCommand(OnImportDWGroupsCommand, IsLoggedIn);
            ShowNumberSeriesPaneCommand = new DelegateCommand(OnShowNumberSeriesPaneCommand, IsLoggedIn);
            ShowPaymentTermsPaneCommand = new DelegateCommand(OnShowPaymentTermsPaneCommand, IsLoggedIn);
            ShowVatRatesPaneCommand = new DelegateCommand(OnShowVatRatesPaneCommand, IsLoggedIn);
            ShowMeasureUnitsPaneCommand = new DelegateCommand(OnShowMeasureUnitsPaneCommand, IsLoggedIn);
            ShowPositionPaneCommand = new DelegateCommand(OnShowPositionPaneCommand, IsLoggedIn);
            // The property name and the handler name differ here: ShowDatabaseSettingsCommand runs
            // OnDatabaseSettingsPaneCommand.
            ShowDatabaseSettingsCommand = new DelegateCommand(OnDatabaseSettingsPaneCommand, IsLoggedIn);
            OpenBankHolidaysCommand = new DelegateCommand(OnOpenBankHolidaysCommand, IsLoggedIn);
            ShowCashDeskCommand = new DelegateCommand(OnShowCashDeskCommand, IsLoggedIn);
            ShowSkillPaneCommand = new DelegateCommand(OnShowSkillPaneCommand, IsLoggedIn);
            ShowSkillTypePaneCommand = new DelegateCommand(OnShowSkillTypePaneCommand, IsLoggedIn);
            ShowCustomStatusPaneCommand = new DelegateCommand(OnShowCustomStatusPaneCommand, IsLoggedIn);
            DepExportCommand = new DelegateCommand(OnDepExportCommand, IsLoggedIn);
            ThemesCommand = new DelegateCommand(OnThemesCommand, IsLoggedIn);
            // This command's handler navigates to TelematicsServicesCategoryPane, and the one on
            // the next line to TelematicsServicesSettingPane.
            ShowTelematicsProvidersPaneCommand = new DelegateCommand(OnShowTelematicsProvidersPaneCommand, IsLoggedIn);
            ShowTelematicsServicesPaneCommand = new DelegateCommand(OnShowTelematicsServicesPaneCommand, IsLoggedIn);
            ZeroBonCommand = new DelegateCommand(OnZeroBonCommand, IsLoggedIn);
            ShowTagPaneCommand = new DelegateCommand(OnShowTagPaneCommand, IsLoggedIn);
            ShowTagTypePaneCommand = new DelegateCommand(OnShowTagTypePaneCommand, IsLoggedIn);
            // The property keeps the spelling OpenCategoryTransaltionCommand, while its handler is
            // OnOpenCategoryTranslationCommand; XAML bindings must use the property's spelling.
            OpenCategoryTransaltionCommand = new DelegateCommand(OnOpenCategoryTranslationCommand, IsLoggedIn);
            ImportTemplatePaneCommand = new DelegateCommand(OnImportTemplatePaneCommand, IsLoggedIn);
            OpenCountryCommand = new DelegateCommand(OnOpenCountryCommand, IsLoggedIn);
            DomainPaneCommand = new DelegateCommand(OnDomainPaneCommand, IsLoggedIn);
            DocuWareFieldsLinkCommand = new DelegateCommand(OnDocuWareFieldsLinkCommand, IsLoggedIn);
            UserInvitationCommand = new DelegateCommand(OnUserInvitationCommand, IsLoggedIn);
        }
        #endregion

        #region Properties

        private DelegateCommand docuWareFieldsLinkCommand;
        /// <summary>
        /// Every command property below follows one pattern: the setter returns early when Equals
        /// reports the same instance, so no redundant PropertyChanged is raised. Otherwise it
        /// stores the value and raises PropertyChanged with a literal name that must match the
        /// property name exactly for WPF bindings to update.
        /// </summary>
        public DelegateCommand DocuWareFieldsLinkCommand
        {
            get { return docuWareFieldsLinkCommand; }
            set
            {
                if (Equals(docuWareFieldsLinkCommand, value))
                    return;

                docuWareFieldsLinkCommand = value;
                OnPropertyChanged("DocuWareFieldsLinkCommand");
            }
        }

        private DelegateCommand domainPaneCommand;
        public DelegateCommand DomainPaneCommand
        {
            get { return domainPaneCommand; }
            set
            {
                if (Equals(domainPaneCommand, value))
                    return;

                domainPaneCommand = value;
                OnPropertyChanged("DomainPaneCommand");
            }
        }

        private DelegateCommand openCountryCommand;
        public DelegateCommand OpenCountryCommand
        {
            get { return openCountryCommand; }
            set
            {
                if (Equals(openCountryCommand, value))
                    return;

                openCountryCommand = value;
                OnPropertyChanged("OpenCountryCommand");
            }
        }

        private DelegateCommand importTemplatePaneCommand;
        public DelegateCommand ImportTemplatePaneCommand
        {
            get { return importTemplatePaneCommand; }
            set
            {
                if (Equals(importTemplatePaneCommand, value))
                    return;

                importTemplatePaneCommand = value;
                OnPropertyChanged("ImportTemplatePaneCommand");
            }
        }

        private DelegateCommand themesCommand;
        public DelegateCommand ThemesCommand
        {
            get { return themesCommand; }
            set
            {
                if (Equals(themesCommand, value))
                    return;

                themesCommand = value;
                OnPropertyChanged("ThemesCommand");
            }
        }

        private DelegateCommand zeroBonCommand;
        public DelegateCommand ZeroBonCommand
        {
            get { return zeroBonCommand; }
            set
            {
                if (Equals(zeroBonCommand, value))
                    return;

                zeroBonCommand = value;
                OnPropertyChanged("ZeroBonCommand");
            }
        }

        private DelegateCommand depExportCommand;
        public DelegateCommand DepExportCommand
        {
            get { return depExportCommand; }
            set
            {
                if (Equals(depExportCommand, value))
                    return;

                depExportCommand = value;
                OnPropertyChanged("DepExportCommand");
            }
        }

        private DelegateCommand showCustomStatusPaneCommand;
        public DelegateCommand ShowCustomStatusPaneCommand
        {
            get { return showCustomStatusPaneCommand; }
            set
            {
                if (Equals(showCustomStatusPaneCommand, value))
                    return;

                showCustomStatusPaneCommand = value;
                OnPropertyChanged("ShowCustomStatusPaneCommand");
            }
        }

        private DelegateCommand showSkillPaneCommand;
        public DelegateCommand ShowSkillPaneCommand
        {
            get { return showSkillPaneCommand; }
            set
            {
                if (Equals(showSkillPaneCommand, value))
                    return;

                showSkillPaneCommand = value;
                OnPropertyChanged("ShowSkillPaneCommand");
            }
        }

        private DelegateCommand showSkillTypePaneCommand;
        public DelegateCommand ShowSkillTypePaneCommand
        {
            get { return showSkillTypePaneCommand; }
            set
            {
                if (Equals(showSkillTypePaneCommand, value))
                    return;

                showSkillTypePaneCommand = value;
                OnPropertyChanged("ShowSkillTypePaneCommand");
            }
        }

        private DelegateCommand showCashDeskCommand;
        public DelegateCommand ShowCashDeskCommand
        {
            get { return showCashDeskCommand; }
            set
            {
                if (Equals(showCashDeskCommand, value))
                    return;

                showCashDeskCommand = value;
                OnPropertyChanged("ShowCashDeskCommand");
            }
        }

        private DelegateCommand openBankHolidaysCommand;
        public DelegateCommand OpenBankHolidaysCommand
        {
            get { return openBankHolidaysCommand; }
            set
            {
                if (Equals(openBankHolidaysCommand, value))
                    return;

                openBankHolidaysCommand = value;
                OnPropertyChanged("OpenBankHolidaysCommand");
            }
        }

        private DelegateCommand showDatabaseSettingsCommand;
        public DelegateCommand ShowDatabaseSettingsCommand
        {
            get { return showDatabaseSettingsCommand; }
            set
            {
                if (Equals(showDatabaseSettingsCommand, value))
                {
                    return;
                }

                showDatabaseSettingsCommand = value;
                OnPropertyChanged("ShowDatabaseSettingsCommand");
            }
        }

        private DelegateCommand showPositionPaneCommand;
        public DelegateCommand ShowPositionPaneCommand
        {
            get { return showPositionPaneCommand; }
            set
            {
                if (Equals(showPositionPaneCommand, value))
                    return;

                showPositionPaneCommand = value;
                OnPropertyChanged("ShowPositionPaneCommand");
            }
        }

        private DelegateCommand showMeasureUnitsPaneCommand;
        public DelegateCommand ShowMeasureUnitsPaneCommand
        {
            get { return showMeasureUnitsPaneCommand; }
            set
            {
                if (Equals(showMeasureUnitsPaneCommand, value))
                    return;

                showMeasureUnitsPaneCommand = value;
                OnPropertyChanged("ShowMeasureUnitsPaneCommand");
            }
        }

        #region ShowUserPaneCommand
        private DelegateCommand showUserPaneCommand;
        public DelegateCommand ShowUserPaneCommand
        {
            get { return showUserPaneCommand; }
            set
            {
                if (Equals(showUserPaneCommand, value))
                    return;

                showUserPaneCommand = value;
                OnPropertyChanged("ShowUserPaneCommand");
            }
        }
        #endregion ShowUserPaneCommand

        #region ShowRolePaneCommand
        private DelegateCommand showRolePaneCommand;
        public DelegateCommand ShowRolePaneCommand
        {
            get { return showRolePaneCommand; }
            set
            {
                if (Equals(showRolePaneCommand, value))
                    return;

                showRolePaneCommand = value;
                OnPropertyChanged("ShowRolePaneCommand");
            }
        }
        #endregion ShowRolePaneCommand

        private DelegateCommand importDwGroupsCommand;
        public DelegateCommand ImportDWGroupsCommand
        {
            get { return importDwGroupsCommand; }
            set
            {
                if (Equals(importDwGroupsCommand, value))
                    return;

                importDwGroupsCommand = value;
                OnPropertyChanged("ImportDWGroupsCommand");
            }
        }

        #region ShowNumberSeriesPaneCommand

        private DelegateCommand showNumberSeriesPaneCommand;

        public DelegateCommand ShowNumberSeriesPaneCommand
        {
            get { return showNumberSeriesPaneCommand; }
            set
            {
                if (Equals(showNumberSeriesPaneCommand, value))
                    return;

                showNumberSeriesPaneCommand = value;
                OnPropertyChanged("ShowNumberSeriesPaneCommand");
            }
        }

        #endregion ShowNumberSeriesPaneCommand

        #region ShowPaymentTermsPaneCommand

        private DelegateCommand showPaymentTermsPaneCommand;

        public DelegateCommand ShowPaymentTermsPaneCommand
        {
            get { return showPaymentTermsPaneCommand; }
            set
            {
                if (Equals(showPaymentTermsPaneCommand, value))
                    return;

                showPaymentTermsPaneCommand = value;
                OnPropertyChanged("ShowPaymentTermsPaneCommand");
            }
        }

        #endregion ShowPaymentTermsPaneCommand

        #region ShowVatRatesPaneCommand

        private DelegateCommand showVatRatesPaneCommand;
        public DelegateCommand ShowVatRatesPaneCommand
        {
            get { return showVatRatesPaneCommand; }
            set
            {
                if (Equals(showVatRatesPaneCommand, value))
                    return;

                showVatRatesPaneCommand = value;
                OnPropertyChanged("ShowVatRatesPaneCommand");
            }
        }

        #endregion ShowVatRatesPaneCommand

        #region ShowTelematicsProvidersPaneCommand

        private DelegateCommand showTelematicsProvidersPaneCommand;

        public DelegateCommand ShowTelematicsProvidersPaneCommand
        {
            get { return showTelematicsProvidersPaneCommand; }
            set
            {
                if (Equals(showTelematicsProvidersPaneCommand, value))
                    return;

                showTelematicsProvidersPaneCommand = value;
                OnPropertyChanged("ShowTelematicsProvidersPaneCommand");
            }
        }

        #endregion ShowTelematicsProvidersPaneCommand

        #region ShowTelematicsServicesPaneCommand

        private DelegateCommand showTelematicsServicesPaneCommand;
        public DelegateCommand ShowTelematicsServicesPaneCommand
        {
            get { return showTelematicsServicesPaneCommand; }
            set
            {
                if (Equals(showTelematicsServicesPaneCommand, value))
                    return;

                showTelematicsServicesPaneCommand = value;
                OnPropertyChanged("ShowTelematicsServicesPaneCommand");
            }
        }

        #endregion ShowTelematicsServicesPaneCommand

        private DelegateCommand showTagPaneCommand;
        public DelegateCommand ShowTagPaneCommand
        {
            get { return showTagPaneCommand; }
            set
            {
                if (Equals(showTagPaneCommand, value))
                    return;

                showTagPaneCommand = value;
                OnPropertyChanged("ShowTagPaneCommand");
            }
        }

        private DelegateCommand showTagTypePaneCommand;
        public DelegateCommand ShowTagTypePaneCommand
        {
            get { return showTagTypePaneCommand; }
            set
            {
                if (Equals(showTagTypePaneCommand, value))
                    return;

                showTagTypePaneCommand = value;
                OnPropertyChanged("ShowTagTypePaneCommand");
            }
        }

        /// <summary>
        /// The string passed to OnPropertyChanged repeats the property's own spelling; correcting
        /// one without the other would break change notification.
        /// </summary>
        private DelegateCommand openCategoryTransaltionCommand;
        public DelegateCommand OpenCategoryTransaltionCommand
        {
            get { return openCategoryTransaltionCommand; }
            set
            {
                if (Equals(openCategoryTransaltionCommand, value))
                {
                    return;
                }

                openCategoryTransaltionCommand = value;
                OnPropertyChanged("OpenCategoryTransaltionCommand");
            }
        }

        private DelegateCommand userInvitationCommand;
        public DelegateCommand UserInvitationCommand
        {
            get { return userInvitationCommand; }
            set
            {
                if (Equals(userInvitationCommand, value))
                    return;

                userInvitationCommand = value;
                OnPropertyChanged("UserInvitationCommand");
            }
        }

        /// <summary>
        /// Set only during a login, from the "HasElectronicSignature" user setting; a logout does
        /// not reset it, and an unparseable setting leaves the previous value in place.
        /// </summary>
        private bool hasEsignature;

        public bool HasEsignature
        {
            get { return hasEsignature; }
            set
            {
                // Plain value comparison, so setting the same bool again raises no notification.
                if (hasEsignature == value)
                {
                    return;
                }

                hasEsignature = value;
                OnPropertyChanged("HasEsignature");
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The edit ribbon group is shown only while the selected pane's type lives in a namespace
        /// containing "WellaVo.Administration". A null SelectedPane hides it.
        /// </summary>
        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            // The base handler runs first, so SelectedPane already reflects the newly selected tab
            // when visibility is computed below.
            base.MainAreaTabChanged(e);

            EditRibbonGroupVisibility = SelectedPane != null && SelectedPane.GetType().Namespace.Contains("WellaVo.Administration");
        }

        protected override void LoginEventHandler(bool login)
        {
            // The base handler runs before the commands are re-queried, so that IsLoggedIn already
            // reports the new state when each button re-evaluates it.
            base.LoginEventHandler(login);

            // Each of the 27 commands built in the constructor is refreshed here, in both
            // directions: a login enables the buttons and a logout disables them.
            ShowUserPaneCommand.RaiseCanExecuteChanged();
            ShowRolePaneCommand.RaiseCanExecuteChanged();
            ImportDWGroupsCommand.RaiseCanExecuteChanged();
            ShowNumberSeriesPaneCommand.RaiseCanExecuteChanged();
            ShowPaymentTermsPaneCommand.RaiseCanExecuteChanged();
            ShowVatRatesPaneCommand.RaiseCanExecuteChanged();
            ShowMeasureUnitsPaneCommand.RaiseCanExecuteChanged();
            ShowPositionPaneCommand.RaiseCanExecuteChanged();
            ShowDatabaseSettingsCommand.RaiseCanExecuteChanged();
            OpenBankHolidaysCommand.RaiseCanExecuteChanged();
            ShowCashDeskCommand.RaiseCanExecuteChanged();
            ShowSkillPaneCommand.RaiseCanExecuteChanged();
            ShowSkillTypePaneCommand.RaiseCanExecuteChanged();
            ShowCustomStatusPaneCommand.RaiseCanExecuteChanged();
            DepExportCommand.RaiseCanExecuteChanged();
            ThemesCommand.RaiseCanExecuteChanged();
            ShowTelematicsProvidersPaneCommand.RaiseCanExecuteChanged();
            ShowTelematicsServicesPaneCommand.RaiseCanExecuteChanged();
            ZeroBonCommand.RaiseCanExecuteChanged();
            ShowTagPaneCommand.RaiseCanExecuteChanged();
            ShowTagTypePaneCommand.RaiseCanExecuteChanged();
            ImportTemplatePaneCommand.RaiseCanExecuteChanged();
            OpenCategoryTransaltionCommand.RaiseCanExecuteChanged();
            OpenCountryCommand.RaiseCanExecuteChanged();
            DomainPaneCommand.RaiseCanExecuteChanged();
            DocuWareFieldsLinkCommand.RaiseCanExecuteChanged();
            UserInvitationCommand.RaiseCanExecuteChanged();

            // The signature setting is fetched only on login; the lookup is keyed by the current
            // database name, which a fresh WellaVoDbContext supplies.
            if (login)
            {
                string result = WebApiClient.Instance.GetUserSetting(new WellaVoDbContext().GetDatabaseName(), "HasElectronicSignature", false);
                bool boolSettingresult = false;
                // bool.TryParse accepts only "true" or "false" (case-insensitive, surrounding
                // whitespace allowed). For example "True" sets HasEsignature to true, while "1",
                // an empty string or null leave it unchanged.
                var isBool = bool.TryParse(result, out boolSettingresult);
                if (isBool)
                {
                    HasEsignature = boolSettingresult;
                }
            }
        }

        /// <summary>
        /// Pane handlers share one pattern: RequestNavigate with a relative Uri naming the pane
        /// view in "MainRegion", then ActivatePane with the matching type. The Uri text and the
        /// type must name the same pane.
        /// </summary>
        [CommandSecurity]
        void OnDomainPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("DomainPane", UriKind.Relative));
            ActivatePane(typeof(DomainPane));
        }

        [CommandSecurity]
        void OnThemesCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("ThemePane", UriKind.Relative));
            ActivatePane(typeof(ThemePane));
        }

        [CommandSecurity]
        void OnShowCustomStatusPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("CustomStatusPane", UriKind.Relative));
            ActivatePane(typeof(CustomStatusPane));
        }

        [CommandSecurity]
        void OnShowSkillTypePaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("SkillTypePane", UriKind.Relative));
            ActivatePane(typeof(SkillTypePane));
        }

        [CommandSecurity]
        void OnShowSkillPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("SkillPane", UriKind.Relative));
            ActivatePane(typeof(SkillPane));
        }

        [CommandSecurity]
        void OnDepExportCommand()
        {
            // The first type argument is object because this form edits no entity type; the dialog
            // is opened with the controller's defaults.
            var FC = new FormController<object, DepExportForm>();
            FC.ShowDialog();
        }

        [CommandSecurity]
        void OnShowCashDeskCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("CashDeskPane", UriKind.Relative));
            ActivatePane(typeof(CashDeskPane));
        }

        [CommandSecurity]
        void OnDatabaseSettingsPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("DatabaseSettingsPane", UriKind.Relative));
            ActivatePane(typeof(DatabaseSettingsPane));
        }

        [CommandSecurity]
        void OnShowPositionPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("PositionPane", UriKind.Relative));
            ActivatePane(typeof(PositionPane));
        }

        [CommandSecurity]
        void OnShowMeasureUnitsPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("MeasureUnitsPane", UriKind.Relative));
            ActivatePane(typeof(MeasureUnitsPane));
        }

        [CommandSecurity]
        void OnShowUserPaneCommand()
        {
            // ApplicationSettings.WorksWithAzure selects between two pane pairs: UserPane when
            // false, AzureUserPane when true. The role handler below makes the same switch.
            if (!ApplicationSettings.WorksWithAzure)
            {
                RegionManager.RequestNavigate("MainRegion", new Uri("UserPane", UriKind.Relative));
                ActivatePane(typeof(UserPane));
            }
            else
            {
                RegionManager.RequestNavigate("MainRegion", new Uri("AzureUserPane", UriKind.Relative));
                ActivatePane(typeof(AzureUserPane));
            }
        }

        [CommandSecurity]
        void OnShowRolePaneCommand()
        {
            if (!ApplicationSettings.WorksWithAzure)
            {
                RegionManager.RequestNavigate("MainRegion", new Uri("RolePane", UriKind.Relative));
                ActivatePane(typeof(RolePane));
            }
            else
            {
                RegionManager.RequestNavigate("MainRegion", new Uri("AzureRolePane", UriKind.Relative));
                ActivatePane(typeof(AzureRolePane));
            }
        }

        [CommandSecurity]
        void OnImportDWGroupsCommand()
        {
            // Opens the group-import form as a dialog with no entity type, in the same way as the
            // export and invitation forms.
            var FC = new FormController<object, DWImportGroupForm>();
            FC.ShowDialog();
        }

        [CommandSecurity]
        void OnShowNumberSeriesPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("NumberSeriesPane", UriKind.Relative));
            ActivatePane(typeof(NumberSeriesPane));
        }

        [CommandSecurity]
        void OnShowPaymentTermsPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("PaymentTermsPane", UriKind.Relative));
            ActivatePane(typeof(PaymentTermsPane));
        }

        [CommandSecurity]
        void OnShowVatRatesPaneCommand()
        {
            // The Uri and type here are VatRatePane (singular), not the command's plural name.
            RegionManager.RequestNavigate("MainRegion", new Uri("VatRatePane", UriKind.Relative));
            ActivatePane(typeof(VatRatePane));
        }

        [CommandSecurity]
        void OnOpenBankHolidaysCommand()
        {
            // The localized SelectYear text is formatted with MinYear and MaxYear as its two
            // arguments, so the allowed range shown to the user always matches the check in
            // OnCloseSelectYearDialog.
            string message = string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectYear"), MinYear, MaxYear);
            _ = Application.Current.Resources["PromptContentStyle"];
            DialogParameters parameter = new DialogParameters { Content = message };
            // The prompt opens prefilled with the current year as text, so accepting it unchanged
            // passes the range check.
            parameter.DefaultPromptResultValue = DateTime.Today.Year.ToString();
            // The Closed callback is what fills success, invalidInput and year; the check below
            // relies on it having run before Prompt returns.
            parameter.Closed = OnCloseSelectYearDialog;
            RadWindow.Prompt(parameter);

            // Continues only when the user confirmed and the year parsed inside range. For
            // example, OK with "abc" or "1850" opens nothing, and Cancel with a valid year opens
            // nothing.
            if (this.success && !invalidInput)
            {
                // The context lives for the whole dialog and is disposed after ShowDialog returns.
                // The form receives no entity, DataAction.Add, that context and the chosen year.
                using (var aContext = new WellaVoDbContext())
                {
                    var formController = new FormController<BankHolidays, BankHolidaysForm>(null, DataAction.Add, aContext, this.year);
                    formController.ShowDialog();
                }
            }
        }

        [CommandSecurity]
        void OnOpenCategoryTranslationCommand()
        {
            // Opens the translation form for Category entities with the controller's defaults.
            var FC = new FormController<WellaVo.Data.Models.Category, CategoryTranslationForm>();
            FC.ShowDialog();
        }

        /// <summary>
        /// Unlike most handlers here, this one and the next carry no CommandSecurity attribute.
        /// </summary>
        void OnShowTelematicsProvidersPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TelematicsServicesCategoryPane", UriKind.Relative));
            ActivatePane(typeof(TelematicsServicesCategoryPane));
        }

        void OnShowTelematicsServicesPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TelematicsServicesSettingPane", UriKind.Relative));
            ActivatePane(typeof(TelematicsServicesSettingPane));
        }

        [CommandSecurity]
        void OnShowTagTypePaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TagTypePane", UriKind.Relative));
            ActivatePane(typeof(TagTypePane));
        }

        [CommandSecurity]
        void OnShowTagPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TagPane", UriKind.Relative));
            ActivatePane(typeof(TagPane));
        }

        private void OnCloseSelectYearDialog(object sender, WindowClosedEventArgs e)
        {
            // A null DialogResult (window closed without a result) counts as not successful, the
            // same as false.
            success = e.DialogResult.HasValue ? e.DialogResult.Value : false;
            // Parsing is done even after a cancel, so year and invalidInput always reflect the
            // last prompt text.
            invalidInput = !int.TryParse(e.PromptResult, out year);

            if (!invalidInput)
            {
                // Range check only after a successful parse. For example "2030" gives invalidInput
                // false, "1899" and "3001" give true, and "abc" is already true from the parse.
                invalidInput = (year < MinYear) || (year > MaxYear);
            }
        }

        /// <summary>
        /// Carries no CommandSecurity attribute. Any failure surfaces as an exception thrown out of
        /// the command handler, with the same message whether the web API call failed or no invoice
        /// was found afterwards.
        /// </summary>
        void OnZeroBonCommand()
        {
            using (var context = new WellaVoDbContext())
            {
                // The web API creates the zero invoice; a false return stops here before any
                // database read.
                if (!WebApiClient.Instance.CreateZeroInvoice(false))
                {
                    throw new Exception("Generating Zero bon has failed.");
                }

                // The new invoice is found again indirectly: the inner query takes the InvoiceID
                // of the most recently modified invoice line whose name contains "ZeroBon". For
                // example, with such lines modified at t1 and t2 > t1, the invoice of the t2 line
                // is returned.
                string SQL = "select* from Invoice where Id = (select Top 1 InvoiceID from InvoiceLine where name like '%ZeroBon%' order by ModifyDate desc)";

                // SingleOrDefault yields null when no invoice row matches, which the check below
                // turns into the failure exception.
                var zeroBon = context.Database.SqlQuery<Invoice>(SQL).SingleOrDefault();


                if (zeroBon == null)
                    throw new Exception("Generating Zero bon has failed.");

                // The report is the single Report row whose Name compares equal to "Receipt";
                // SingleOrDefault throws if several rows match.
                var report = ReportHelper.CallPrint(context.Report.SingleOrDefault(x => String.Compare(x.Name, "Receipt") == 0), zeroBon, false);

                // Compile and render happen while the context is still open, before the viewer is
                // shown.
                report.Compile();
                report.Render(false);

                // The viewer is owned by Application.Current.Windows[0], the first window in the
                // application's window collection.
                var action = new ThreadStart(() => report.ShowWithWpfRibbonGUI(Application.Current.Windows[0], true));
                // BeginInvoke on the current thread's dispatcher queues the viewer, so it opens
                // only after this handler returns and the context has been disposed; the report
                // was already rendered by then.
                Dispatcher.CurrentDispatcher.BeginInvoke(action);
            }
        }

        [CommandSecurity]
        void OnImportTemplatePaneCommand()
        {
            // Same navigate-then-activate pattern, for ImportTemplatePane.
            RegionManager.RequestNavigate("MainRegion", new Uri("ImportTemplatePane", UriKind.Relative));
            ActivatePane(typeof(ImportTemplatePane));
        }

        [CommandSecurity]
        void OnOpenCountryCommand()
        {
            // Opens the Country form with the controller's defaults.
            var FC = new FormController<Country, CountryForm>();
            FC.ShowDialog();
        }

        [CommandSecurity]
        void OnDocuWareFieldsLinkCommand()
        {
            // Without a DocuWare connection the user gets the MissingDocuWareConnectionMessage
            // alert and no form opens.
            if(!DocuWareConnection.Instance.HasConnection(null))
            {
                Infrastructure.MessageService.MessageService.ShowAlertMessageByConstantName("MissingDocuWareConnectionMessage");
                return;
            }

            // The user picks a related category whose type is "ConstantType"; a null result or an
            // Id of zero or less is treated as no selection and ends the command silently.
            var relatedCategoryResultType = Infrastructure.MessageService.MessageService.ShowCategoryForm(CategoryTypeEnum.RelatedCategory, "ConstantType");
            if(relatedCategoryResultType == null || relatedCategoryResultType.Id <= 0)
            {
                return;
            }

            // The link form opens in Add mode with no entity and no context, and the selected
            // category is passed as the extra argument.
            var FC = new FormController<ClassFieldsDescriptionDWFieldHeader, ClassFieldsDWFieldLinkForm>(null, DataAction.Add, null, relatedCategoryResultType);
            FC.ShowDialog();
        }

        [CommandSecurity]
        void OnUserInvitationCommand()
        {
            // Opens the invitation form as a dialog with no entity type.
            var FC = new FormController<object, UserInvitationForm>();
            FC.ShowDialog();
        }

        #endregion Methods
    }
}
