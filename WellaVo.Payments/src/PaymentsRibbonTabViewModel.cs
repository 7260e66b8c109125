/*
 * Ribbon tab logic for the payments module: it exposes commands that open the payment and account
 * panes, ask an agent to read payments, upload XML payment files and create an import template.
 * Six commands can run only while IsLoggedIn allows it. The import command is enabled only when a
 * connection string is configured and at least one payment import template exists. Login changes
 * and template creation make the ribbon re-query whether commands can run. Tab changes recompute
 * which payment ribbon groups are visible. The request and upload commands look up the database
 * name through a short-lived WellaVoDbContext, send a command to an HCAgentClient and then raise
 * ReloadGridEvent.
 */
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.Agent;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Linq;
using System.Data.Entity;

namespace WellaVo.Payments
{
    /// <summary>
    /// Exported through MEF so the composition container can supply this view model to the ribbon.
    /// </summary>
    [Export,]
    public class PaymentsRibbonTabViewModel : RibbonTabViewModelBase
    {
        /// <summary>
        /// The constructor subscribes to the static ImportTemplateFormViewModel.OnTemplateCreate
        /// event, so that creating a template re-evaluates whether the import command is enabled.
        /// </summary>
        public PaymentsRibbonTabViewModel()
        {
            ShowIncomingPaymentPaneCommand = new DelegateCommand(OnShowIncomingPaymentPaneCommand, IsLoggedIn);
            ShowOutgoingPaymentPaneCommand = new DelegateCommand(OnShowOutgoingPaymentPaneCommand, IsLoggedIn);
            ShowAccountPaneCommand = new DelegateCommand(OnShowAccountPaneCommand, IsLoggedIn);
            AccountPaymentPamentCommand = new DelegateCommand(OnAccountPaymentPamentCommand, IsLoggedIn);
            RequestPaymentsCommand = new DelegateCommand(OnRequestPaymentsCommand, IsLoggedIn);
            UploadPaymentsCommand = new DelegateCommand(OnUploadPaymentsCommand, IsLoggedIn);

            ImportTemplatePaneCommand = new DelegateCommand(OnImportTemplatePaneCommand, CanExecute);
            ImportTemplateFormViewModel.OnTemplateCreate += OnCreateTempalte;
        }

        /// <summary>
        /// Each command property skips equal values and raises change notification only on a real
        /// change, so rebinding the same command does not refresh the UI.
        /// </summary>
        public DelegateCommand AccountPaymentPamentCommand
        {
            get { return _accountPaymentCommand; }
            set
            {
                if (Equals(_accountPaymentCommand, value)) return;

                _accountPaymentCommand = value;
                OnPropertyChanged(() => AccountPaymentPamentCommand);
            }
        }

        public DelegateCommand ShowIncomingPaymentPaneCommand
        {
            get { return _preIncomingPaymentsCommand; }
            set
            {
                if (Equals(_preIncomingPaymentsCommand, value)) return;

                _preIncomingPaymentsCommand = value;
                OnPropertyChanged(() => ShowIncomingPaymentPaneCommand);
            }
        }

        public DelegateCommand ShowOutgoingPaymentPaneCommand
        {
            get { return _outgoingPaymentCommand; }
            set
            {
                if (Equals(_outgoingPaymentCommand, value)) return;

                _outgoingPaymentCommand = value;
                OnPropertyChanged(() => ShowOutgoingPaymentPaneCommand);
            }
        }

        public DelegateCommand ShowAccountPaneCommand
        {
            get { return _showAccountCommand; }
            set
            {
                if (Equals(_showAccountCommand, value)) return;

                _showAccountCommand = value;
                OnPropertyChanged(() => ShowAccountPaneCommand);
            }
        }

        public DelegateCommand RequestPaymentsCommand
        {
            get { return _requestPaymentsCommand; }
            set
            {
                if (Equals(_requestPaymentsCommand, value)) return;

                _requestPaymentsCommand = value;
                OnPropertyChanged(() => RequestPaymentsCommand);
            }
        }

        public DelegateCommand UploadPaymentsCommand
        {
            get { return _uploadPaymentsCommand; }
            set
            {
                if (Equals(_uploadPaymentsCommand, value)) return;

                _uploadPaymentsCommand = value;
                OnPropertyChanged(() => UploadPaymentsCommand);
            }
        }

        public DelegateCommand ImportTemplatePaneCommand
        {
            get { return importTemplatePaneCommand; }
            set
            {
                if (Equals(importTemplatePaneCommand, value)) return;

                importTemplatePaneCommand = value;
                OnPropertyChanged(() => ImportTemplatePaneCommand);
            }
        }

        /// <summary>
        /// The three visibility flags drive the context-specific ribbon groups and are recomputed
        /// in MainAreaTabChanged.
        /// </summary>
        public bool IncomingPaymentVisibility
        {
            get { return incomingPaymentVisibility; }
            set
            {
                if (incomingPaymentVisibility != value)
                {
                    incomingPaymentVisibility = value;
                    OnPropertyChanged(() => IncomingPaymentVisibility);
                }
            }
        }

        public bool OutgoingPaymentVisibility
        {
            get { return outgoingPaymentVisibility; }
            set
            {
                if (outgoingPaymentVisibility != value)
                {
                    outgoingPaymentVisibility = value;
                    OnPropertyChanged(() => OutgoingPaymentVisibility);
                }
            }
        }

        public bool InternalPaymentVisibility
        {
            get { return internalPaymentVisibility; }
            set
            {
                if (internalPaymentVisibility != value)
                {
                    internalPaymentVisibility = value;
                    OnPropertyChanged(() => InternalPaymentVisibility);
                }
            }
        }

        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);

            // The edit group is shown for any selected pane whose type lives in a namespace
            // containing "WellaVo.Payments".
            EditRibbonGroupVisibility =
              SelectedPane != null ? SelectedPane.GetType().Namespace.Contains("WellaVo.Payments") : false;

            // At most one of the three flags is true, because each tests for a different pane
            // type; with no selected pane all three are false.
            IncomingPaymentVisibility = SelectedPane != null ? SelectedPane is IncomingPaymentPane : false;
            OutgoingPaymentVisibility = SelectedPane != null ? SelectedPane is OutgoingPaymentPane : false;
            InternalPaymentVisibility = SelectedPane != null ? SelectedPane is InternalPaymentPane : false;

            // Notifications are raised again even when a setter saw no change, so bindings refresh
            // on every tab change.
            OnPropertyChanged(() => IncomingPaymentVisibility);
            OnPropertyChanged(() => OutgoingPaymentVisibility);
            OnPropertyChanged(() => InternalPaymentVisibility);
        }

        /// <summary>
        /// A DelegateCommand re-queries its can-execute delegate only when RaiseCanExecuteChanged
        /// is called, so without these calls buttons would keep their enabled state from before the
        /// login or logout.
        /// </summary>
        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);

            ShowIncomingPaymentPaneCommand.RaiseCanExecuteChanged();
            ShowOutgoingPaymentPaneCommand.RaiseCanExecuteChanged();
            ShowAccountPaneCommand.RaiseCanExecuteChanged();
            AccountPaymentPamentCommand.RaiseCanExecuteChanged();
            RequestPaymentsCommand.RaiseCanExecuteChanged();
            UploadPaymentsCommand.RaiseCanExecuteChanged();
            ImportTemplatePaneCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The context exists only long enough to read the database name. If the name is null or
        /// empty, no agent command is sent, but the grid reload event is still raised.
        /// </summary>
        [CommandSecurity]
        private void OnRequestPaymentsCommand()
        {
            string dbName = string.Empty;
            using (var dbContext = new WellaVoDbContext())
            {
                dbName = dbContext.GetDatabaseName();
            }

            if (!string.IsNullOrEmpty(dbName))
            {
                var agentClient = new HCAgentClient();
                // No blob list is sent for this command; only the database name fills the {0}
                // placeholder.
                agentClient.ExecuteCommand("ReadXmlPayment {0}", default(List<byte[]>), dbName);
            }

            ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
        }

        [CommandSecurity]
        private void OnShowIncomingPaymentPaneCommand()
        {
            // Navigation goes into MainRegion by view name; ActivatePane then brings the pane of
            // the matching type to the front.
            RegionManager.RequestNavigate("MainRegion", new Uri("IncomingPaymentPane", UriKind.Relative));
            ActivatePane(typeof(IncomingPaymentPane));
        }

        [CommandSecurity]
        private void OnShowOutgoingPaymentPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("OutgoingPaymentPane", UriKind.Relative));
            ActivatePane(typeof(OutgoingPaymentPane));
        }

        [CommandSecurity]
        private void OnShowAccountPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("AccountPane", UriKind.Relative));
            ActivatePane(typeof(AccountPane));
        }

        [CommandSecurity]
        private void OnAccountPaymentPamentCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("InternalPaymentPane", UriKind.Relative));
            ActivatePane(typeof(InternalPaymentPane));
        }

        /// <summary>
        /// The selected XML files are packed into one in-memory zip archive. Each entry is named by
        /// the file's name without its folder path. The agent receives the archive as a single
        /// blob.
        /// </summary>
        [CommandSecurity]
        private void OnUploadPaymentsCommand()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "XML files (.xml)|*.xml";
            openFileDlg.Multiselect = true;
            // Nothing is uploaded and no reload is raised if the dialog is cancelled.
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                var fileNames = openFileDlg.FileNames;
                var blobs = new List<byte[]>();
                using (var blob = new MemoryStream())
                {
                    // leaveOpen is true so that disposing the archive, which writes the zip's
                    // central directory, does not close the MemoryStream; blob.ToArray() below
                    // runs only after that disposal, so it gets a complete archive.
                    using (var archive = new ZipArchive(blob, ZipArchiveMode.Create, true))
                        for (int i = 0; i < fileNames.Length; i++)
                        {
                            string fileName = Path.GetFileName(fileNames[i]);
                            var entry = archive.CreateEntry(fileName);
                            // File text is read with File.ReadAllText and written through a
                            // StreamWriter, so each entry holds the file's text re-encoded as
                            // UTF-8.
                            using (var tw = new StreamWriter(entry.Open()))
                                tw.Write(System.IO.File.ReadAllText(fileNames[i]));
                        }

                    string dbName;
                    using (var dbContext = new WellaVoDbContext())
                    {
                        dbName = dbContext.GetDatabaseName();
                    }

                    // This value fills the {1} placeholder of the UploadXmlFiles command; the
                    // database name fills {0}.
                    var tempFileFolder = HCAgentCommand.GetBlobParameter(1);

                    var agentClient = new HCAgentClient();
                    // The blob list has exactly one element: the bytes of the whole zip.
                    blobs.Add(blob.ToArray());
                    agentClient.ExecuteCommand("UploadXmlFiles {0} {1}", blobs, dbName, tempFileFolder);
                }

                ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns false before touching the database when the connection string is blank or equals
        /// "Not set" in any letter case. For example, "NOT SET" compares equal when case is
        /// ignored, so the method returns false. Otherwise it queries the templates each time the
        /// command's enabled state is evaluated.
        /// </summary>
        public bool CanExecute()
        {
            if(String.Compare(WellaVoDbContext.ConnectionString, "Not set", true) == 0
                || String.IsNullOrWhiteSpace(WellaVoDbContext.ConnectionString))
                {
                return false;
            }

            using (var db = new WellaVoDbContext())
            {
                // Load fills the context's local cache with only the payment-type templates.
                // Because the context is new, Local.Any() is true exactly when at least one such
                // template exists in the database.
                db.ExcelImportTemplate.Where(x => x.TemplateTypeId == EnumConstants.PaymentTemplateType.Id).Load();
                return db.ExcelImportTemplate.Local.Any();
            }
        }

        [CommandSecurity]
        private void OnImportTemplatePaneCommand()
        {
            // Opens the import template form in create mode, preset to the payment template type.
            // ShowDialog is modal.
            var item = new FormController<ExcelImportTemplate, ImportFileForm>(null, DataAction.Create, null, EnumConstants.PaymentTemplateType.Id);
            item.ShowDialog();
        }

        /// <summary>
        /// Runs when a template is created, so the import command can become enabled without a
        /// login change.
        /// </summary>
        public void OnCreateTempalte(object sender, EventArgs e)
        {
            ImportTemplatePaneCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Backing fields for the command properties, set once in the constructor.
        /// </summary>
        private DelegateCommand _accountPaymentCommand;
        private DelegateCommand _preIncomingPaymentsCommand;
        private DelegateCommand _outgoingPaymentCommand;
        private DelegateCommand _showAccountCommand;
        private DelegateCommand _requestPaymentsCommand;
        private DelegateCommand _uploadPaymentsCommand;
        private DelegateCommand importTemplatePaneCommand;

        private bool incomingPaymentVisibility;
        private bool outgoingPaymentVisibility;
        private bool internalPaymentVisibility;
    }
}
