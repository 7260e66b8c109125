/*
 * Backs the services ribbon tab with six commands, all enabled only when IsLoggedIn returns true:
 * two navigate the main region to a pane, two open invoice or credit note dialogs, and two run
 * document generation against the database. Overrides of base-class handlers drive the state. When
 * the main-area tab changes, the ribbon groups are shown or hidden by the type of the selected
 * pane. On login, each command's enabled state is re-queried, setup-table resources are loaded if
 * needed, and the two caption texts are refreshed. After a confirmed dialog or a generation run,
 * ReloadGridEvent is raised so that grids reload.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using WellaVo.Infrastructure.ResourceLoader;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.ServicesDone
{
    [Export]
    public class ServicesDoneRibbonTabViewModel : RibbonTabViewModelBase
    {
        #region Member

        private DelegateCommand showServicesPaneCommand;
        
        private DelegateCommand showInvoiceFormCommand;
        
        private DelegateCommand showCreditNoteFormCommand;

        private DelegateCommand generateInvoicesCommand;
        
        private DelegateCommand generateCreditNotesCommand;

        private DelegateCommand showDeviceLocationPaneCommand;

        /// <summary>
        /// True only while the selected pane is a ServiceRenderedPane, as set in
        /// MainAreaTabChanged.
        /// </summary>
        private bool periodRibbonGroupVisibility;

        /// <summary>
        /// True only while the selected pane is a DeviceLocationPane, as set in MainAreaTabChanged.
        /// </summary>
        private bool deviceFilterGroupVisibilite;

        
        #endregion
        
        #region Public Properties

        public DelegateCommand ShowServiceListPaneCommand
        {
            get { return showServicesPaneCommand; }
            set
            {
                // Equals skips the change notification when the same command instance is assigned
                // again; the other command properties use the same guard.
                if (Equals(showServicesPaneCommand, value))
                    return;
                showServicesPaneCommand = value;
                OnPropertyChanged("ShowServiceListPaneCommand");
            }
        }

        public DelegateCommand ShowInvoiceFormCommand
        {
            get { return showInvoiceFormCommand; }
            set
            {
                if (Equals(showInvoiceFormCommand, value))
                    return;
                showInvoiceFormCommand = value;
                OnPropertyChanged("ShowInvoiceFormCommand");
            }
        }

        public DelegateCommand ShowCreditNoteFormCommand
        {
            get { return showCreditNoteFormCommand; }
            set
            {
                if (Equals(showCreditNoteFormCommand, value))
                    return;
                showCreditNoteFormCommand = value;
                OnPropertyChanged("ShowCreditNoteFormCommand");
            }
        }


        public DelegateCommand GenerateInvoicesCommand
        {
            get { return generateInvoicesCommand; }
            set
            {
                if (Equals(generateInvoicesCommand, value))
                    return;
                generateInvoicesCommand = value;
                OnPropertyChanged("GenerateInvoicesCommand");
            }
        }

        public DelegateCommand GenerateCreditNotesCommand
        {
            get { return generateCreditNotesCommand; }
            set
            {
                if (Equals(generateCreditNotesCommand, value))
                    return;
                generateCreditNotesCommand = value;
                OnPropertyChanged("GenerateCreditNotesCommand");
            }
        }

        public DelegateCommand ShowDeviceLocationPaneCommand
        {
            get { return showDeviceLocationPaneCommand; }
            set
            {
                if (Equals(showDeviceLocationPaneCommand, value))
                    return;
                showDeviceLocationPaneCommand = value;
                OnPropertyChanged("ShowDeviceLocationPaneCommand");
            }
        }

        public bool PeriodRibbonGroupVisibility
        {
            get
            {
                return periodRibbonGroupVisibility;
            }
            set
            {
                if (periodRibbonGroupVisibility == value)
                    return;
                periodRibbonGroupVisibility = value;
                OnPropertyChanged("PeriodRibbonGroupVisibility");
            }
        }

        public bool DeviceFilterGroupVisibilite
        {
            get
            {
                return deviceFilterGroupVisibilite;
            }
            set
            {
                if (deviceFilterGroupVisibilite == value)
                    return;
                deviceFilterGroupVisibilite = value;
                OnPropertyChanged("DeviceFilterGroupVisibilite");
            }
        }

        /// <summary>
        /// Joins the localized "Select" string and the setup-table text for "CareGiver" with one
        /// space between them. It returns an empty string until setup-table resources are loaded,
        /// so LoginEventHandler raises its change after loading.
        /// </summary>
        public string CareGiverText
        {
            get
            {
                if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                {
                    return string.Empty;
                }
                return ((string.Format("{0} {1}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Select"),
                    ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareGiver"))));
            }
        }

        public string CareRecipientText
        {
            get
            {
                if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
                {
                    return string.Empty;
                }
                return ((string.Format("{0} {1}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Select"),
                    ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareRecipient"))));
            }
        }

        #endregion
        

        #region Constructor
        /// <summary>
        /// Every command uses IsLoggedIn as its CanExecute. Bound buttons only re-query it when
        /// CanExecuteChanged is raised, which LoginEventHandler does.
        /// </summary>
        public ServicesDoneRibbonTabViewModel()
        {
            ShowInvoiceFormCommand = new DelegateCommand(OnShowInvoiceFormCommand, IsLoggedIn);
            ShowCreditNoteFormCommand = new DelegateCommand(OnShowCreditNoteFormCommand, IsLoggedIn);
            GenerateInvoicesCommand = new DelegateCommand(OnGenerateInvoicesCommand, IsLoggedIn);
            GenerateCreditNotesCommand = new DelegateCommand(OnGenerateCreditNoteCommand, IsLoggedIn);
            ShowServiceListPaneCommand = new DelegateCommand(OnShowServicesPaneCommand, IsLoggedIn);
            ShowDeviceLocationPaneCommand = new DelegateCommand(OnShowDeviceLocationPaneCommand,IsLoggedIn);
        }

        #endregion
        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);
            // A null SelectedPane hides every group. A ServiceRenderedPane shows the period and
            // edit groups, and a DeviceLocationPane shows only the device filter group.
            PeriodRibbonGroupVisibility = (SelectedPane != null) && (SelectedPane is ServiceRenderedPane);
            EditRibbonGroupVisibility = SelectedPane != null && (SelectedPane is ServiceRenderedPane);
            DeviceFilterGroupVisibilite = (SelectedPane != null) && (SelectedPane is DeviceLocationPane);
            OnPropertyChanged(() => PeriodRibbonGroupVisibility);
            OnPropertyChanged(() => DeviceFilterGroupVisibilite);
        }


        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            // Raising CanExecuteChanged on all six commands makes their buttons re-evaluate
            // IsLoggedIn after a login or logout.
            ShowInvoiceFormCommand.RaiseCanExecuteChanged();
            ShowCreditNoteFormCommand.RaiseCanExecuteChanged();
            GenerateCreditNotesCommand.RaiseCanExecuteChanged();
            GenerateInvoicesCommand.RaiseCanExecuteChanged();
            ShowServiceListPaneCommand.RaiseCanExecuteChanged();
            ShowDeviceLocationPaneCommand.RaiseCanExecuteChanged();
            // Resources are loaded before the caption notifications below, so the bindings read
            // the loaded text instead of the empty string that is returned before loading.
            if (!ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
            {
                ResourceLoaderProvider.SetupTableResourceLoader.LoadResources();
            }
            OnPropertyChanged(() => CareGiverText);
            OnPropertyChanged(() => CareRecipientText);
        }


        #region commands
        [CommandSecurity]
        private void OnShowServicesPaneCommand()
        {

            // The navigation target is named by the pane type's simple name as a relative URI, and
            // the same pane is then activated by type.
            RegionManager.RequestNavigate("MainRegion", new Uri(typeof(ServiceRenderedPane).Name, UriKind.Relative));
            ActivatePane(typeof(ServiceRenderedPane));
        }

        [CommandSecurity]
        private void OnShowInvoiceFormCommand()
        {
            var invForm = ServiceLocator.Current.GetInstance<InvoiceForm>();
            // The grid reload happens only when OpenDialog returns true; a dialog that returns
            // false triggers nothing.
            if (invForm.OpenDialog())
            {
                ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
            }
        }


        [CommandSecurity]
        private void OnShowCreditNoteFormCommand()
        {
            var crForm = ServiceLocator.Current.GetInstance<CreditNoteForm>();
            if (crForm.OpenDialog())
            {
                ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
            }
        }







        [CommandSecurity]
        private void OnGenerateCreditNoteCommand()
        {
            // The wait cursor stays set through the database call and the reload event, and is
            // cleared at the end by setting OverrideCursor back to null.
            Mouse.OverrideCursor = Cursors.Wait;
            // Without Azure, the stored procedure dbo.GenerateAllDocuments runs directly on a
            // short-lived context with argument 1. With Azure,
            // DatabaseStoredProcedures.GenerateAllDocuments(true) is called instead. In this
            // class, 1/true is passed for credit notes and 0/false for invoices.
            if (!ApplicationSettings.WorksWithAzure)
            {
                using (var db = new WellaVoDbContext())
                {
                    db.Database.ExecuteSqlCommand("exec dbo.GenerateAllDocuments 1");
                }
            }
            else
            {
                DatabaseStoredProcedures.GenerateAllDocuments(true);
            }
            // Raised after generation completes, so that listening grids reload and show the
            // generated documents.
            ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
            Mouse.OverrideCursor = null;
        }



        [CommandSecurity]
        private void OnGenerateInvoicesCommand()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Same flow as credit note generation, but with argument 0 on the direct path and
            // false on the Azure path.
            if (!ApplicationSettings.WorksWithAzure)
            {
                using (var db = new WellaVoDbContext())
                {
                    db.Database.ExecuteSqlCommand("exec dbo.GenerateAllDocuments 0");
                }
            }
            else
            {
                DatabaseStoredProcedures.GenerateAllDocuments(false);
            }
            ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
            Mouse.OverrideCursor = null;
        }

        [CommandSecurity]
        private void OnShowDeviceLocationPaneCommand()
        {
            // Same navigation and activation pattern as the services pane, here with
            // DeviceLocationPane, the pane for which MainAreaTabChanged shows the device filter
            // group.
            RegionManager.RequestNavigate("MainRegion", new Uri(typeof(DeviceLocationPane).Name, UriKind.Relative));
            ActivatePane(typeof(DeviceLocationPane));
        }



        #endregion

    }
}
