/*
 * Backs the sales ribbon tab: its commands navigate the main region to the sales panes, run
 * invoice routing and open the goods import template form, and its flags and texts decide which
 * ribbon buttons show for the selected pane. The navigation and routing commands are enabled by
 * IsLoggedIn, while the import command is enabled only when the database holds at least one goods
 * import template. Login changes and the template-created event re-raise CanExecuteChanged, so
 * bound buttons query their enabled state again. Each main tab change recomputes button visibility
 * and the localized Cancel and Print labels from the type of SelectedPane.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Sales
{
    /// <summary>
    /// The class is exported through MEF, and its pane view model properties are filled by property
    /// imports after the constructor returns. The constructor therefore must not read
    /// ProductsPaneViewModel, ServicesPaneViewModel or PriceListPaneViewModel.
    /// </summary>
    [Export]
    public class SalesRibbonTabViewModel : RibbonTabViewModelBase
    {
        /// <summary>
        /// These pane view models are held only so the ribbon view can bind to them; they are set
        /// by the Import setters below.
        /// </summary>
        private ProductPaneViewModel _productsPaneViewModel;
        private ServicePaneViewModel _servicesPaneViewModel;
        private PriceListPaneViewModel _priceListPaneViewModel;
        /// <summary>
        /// These backing fields are assigned once in the constructor and exposed through notifying
        /// properties for binding.
        /// </summary>
        private DelegateCommand _showProductsPaneCommand;
        private DelegateCommand _showPriceListPaneCommand;
        private DelegateCommand _showServicesPaneCommand;
        private DelegateCommand _showInvoicePaneCommand;
        private DelegateCommand _showOfferPaneCommand;
        private DelegateCommand _showOrderPaneCommand;
        private DelegateCommand _showReceiptPaneCommand;
        private DelegateCommand _showCreditNotePaneCommand;
        private DelegateCommand _invoiceRouteCommand;
        private DelegateCommand _showSubscriptionTemplatePaneCommand;
        private DelegateCommand _importTemplatePaneCommand;
        /// <summary>
        /// These visibility and label fields are recomputed together in MainAreaTabChanged whenever
        /// the selected main tab changes.
        /// </summary>
        private bool _printButtonVisible;
        private bool _generateButtonVisible;
        private bool _cancelButtonVisible;
        private bool _isPriceListPane;
        private string _cancelText;
        private string _printText;
        private bool _sendDocumentButtonVisible;
        private bool _issueNoteVisible;
        private bool _isUploadToDocuWareVisible;

        public SalesRibbonTabViewModel()
        {
            // Every command except the import command shares IsLoggedIn as its can-execute
            // predicate. They are re-queried only when LoginEventHandler raises CanExecuteChanged.
            ShowProductsPaneCommand = new DelegateCommand(OnShowProductsPaneCommand, IsLoggedIn);
            ShowPriceListPaneCommand = new DelegateCommand(OnShowPriceListPaneCommand, IsLoggedIn);
             ShowServicesPaneCommand = new DelegateCommand(OnShowServicesPaneCommand, IsLoggedIn);
            ShowInvoicePaneCommand = new DelegateCommand(OnShowInvoicePaneCommand, IsLoggedIn);
            ShowCreditNotePaneCommand = new DelegateCommand(OnShowCreditNotePaneCommand, IsLoggedIn);
            ShowOfferPaneCommand = new DelegateCommand(OnShowOfferPaneCommand, IsLoggedIn);
            ShowOrderPaneCommand = new DelegateCommand(OnShowOrderPaneCommand, IsLoggedIn);
            ShowReceiptPaneCommand = new DelegateCommand(OnShowReceiptPaneCommand, IsLoggedIn);
            InvoiceRouteCommand = new DelegateCommand(OnInvoiceRouteCommand, IsLoggedIn);
            ShowSubscriptionTemplatePaneCommand = new DelegateCommand(OnShowSubscriptionTemplatePaneCommand, IsLoggedIn);
            // The import command uses the database-backed CanExecute instead of IsLoggedIn, so its
            // enabled state depends on stored goods templates as well as on login.
            ImportTemplatePaneCommand = new DelegateCommand(OnImportTemplatePaneCommand,CanExecute);
  

            // The event is static on ImportTemplateFormViewModel, so creating a template anywhere
            // raises it. The import command then re-evaluates CanExecute and can become enabled
            // once the first goods template exists.
            ImportTemplateFormViewModel.OnTemplateCreate += OnCreateTempalte;
        }

        [Import]
        public ProductPaneViewModel ProductsPaneViewModel
        {
            get { return _productsPaneViewModel; }
            set
            {
                // Returning early on an equal value avoids raising PropertyChanged, and so avoids
                // rebinding, when MEF or a caller assigns the same instance again.
                if (Equals(_productsPaneViewModel, value))
                {
                    return;
                }
                _productsPaneViewModel = value;
                OnPropertyChanged("ProductsPaneViewModel");
            }
        }

        [Import]
        public ServicePaneViewModel ServicesPaneViewModel
        {
            get { return _servicesPaneViewModel; }
            set
            {
                if (Equals(_servicesPaneViewModel, value))
                {
                    return;
                }
                _servicesPaneViewModel = value;
                OnPropertyChanged("ServicesPaneViewModel");
            }
        }

        [Import]
        public PriceListPaneViewModel PriceListPaneViewModel
        {
            get { return _priceListPaneViewModel; }
            set
            {
                if (Equals(_priceListPaneViewModel, value))
                {
                    return;
                }
                _priceListPaneViewModel = value;
                OnPropertyChanged("PriceListPaneViewModel");
            }
        }

        public DelegateCommand ShowProductsPaneCommand
        {
            get { return _showProductsPaneCommand; }
            set
            {
                if (Equals(_showProductsPaneCommand, value))
                {
                    return;
                }
                _showProductsPaneCommand = value;
                OnPropertyChanged("ShowProductsPaneCommand");
            }
        }

        public DelegateCommand ShowPriceListPaneCommand
        {
            get { return _showPriceListPaneCommand; }
            set
            {
                if (Equals(_showPriceListPaneCommand, value))
                {
                    return;
                }
                _showPriceListPaneCommand = value;
                OnPropertyChanged("ShowPriceListPaneCommand");
            }
        }

        public DelegateCommand ShowServicesPaneCommand
        {
            get { return _showServicesPaneCommand; }
            set
            {
                if (Equals(_showServicesPaneCommand, value))
                {
                    return;
                }
                _showServicesPaneCommand = value;
                OnPropertyChanged("ShowServicesPaneCommand");
            }
        }

        public DelegateCommand ShowInvoicePaneCommand
        {
            get { return _showInvoicePaneCommand; }
            set
            {
                if (Equals(_showInvoicePaneCommand, value))
                {
                    return;
                }
                _showInvoicePaneCommand = value;
                OnPropertyChanged("ShowInvoicePaneCommand");
            }
        }
       
        public DelegateCommand ShowOfferPaneCommand
        {
            get { return _showOfferPaneCommand; }
            set
            {
                if (Equals(_showOfferPaneCommand, value))
                {
                    return;
                }
                _showOfferPaneCommand = value;
                OnPropertyChanged("ShowOfferPaneCommand");
            }
        }

        public DelegateCommand ShowOrderPaneCommand
        {
            get { return _showOrderPaneCommand; }
            set
            {
                if (Equals(_showOrderPaneCommand, value))
                {
                    return;
                }
                _showOrderPaneCommand = value;
                OnPropertyChanged("ShowOrderPaneCommand");
            }
        }

        public DelegateCommand ShowReceiptPaneCommand
        {
            get { return _showReceiptPaneCommand; }
            set
            {
                if (Equals(_showReceiptPaneCommand, value))
                {
                    return;
                }
                _showReceiptPaneCommand = value;
                OnPropertyChanged("ShowReceiptPaneCommand");
            }
        }

        public DelegateCommand ShowCreditNotePaneCommand
        {
            get { return _showCreditNotePaneCommand; }
            set
            {
                if (Equals(_showCreditNotePaneCommand, value))
                {
                    return;
                }
                _showCreditNotePaneCommand = value;
                OnPropertyChanged("ShowCreditNotePaneCommand");
            }
        }

        public DelegateCommand InvoiceRouteCommand
        {
            get { return _invoiceRouteCommand; }
            set
            {
                if (Equals(_invoiceRouteCommand, value))
                {
                    return;
                }
                _invoiceRouteCommand = value;
                OnPropertyChanged("InvoiceRouteCommand");
            }
        }

        public DelegateCommand ShowSubscriptionTemplatePaneCommand
        {
            get { return _showSubscriptionTemplatePaneCommand; }
            set
            {
                if (Equals(_showSubscriptionTemplatePaneCommand, value))
                {
                    return;
                }
                _showSubscriptionTemplatePaneCommand = value;
                OnPropertyChanged("ShowSubscriptionTemplatePaneCommand");
            }
        }

        public DelegateCommand ImportTemplatePaneCommand
        {
            get { return _importTemplatePaneCommand; }
            set
            {
                if (Equals(_importTemplatePaneCommand, value))
                {
                    return;
                }
                _importTemplatePaneCommand = value;
                OnPropertyChanged("ImportTemplatePaneCommand");
            }
        }

        public bool PrintButtonVisible
        {
            get { return _printButtonVisible; }
            set
            {
                // Like the other flag setters, this setter raises PropertyChanged only on a real
                // change. MainAreaTabChanged can therefore assign all the flags on every tab
                // switch without flooding the ribbon with notifications.
                if (_printButtonVisible == value)
                {
                    return;
                }
                _printButtonVisible = value;
                OnPropertyChanged("PrintButtonVisible");
            }
        }

        public bool GenerateButtonVisible
        {
            get { return _generateButtonVisible; }
            set
            {
                if (_generateButtonVisible == value)
                {
                    return;
                }
                _generateButtonVisible = value;
                OnPropertyChanged("GenerateButtonVisible");
            }
        }

        public bool CancelButtonVisible
        {
            get { return _cancelButtonVisible; }
            set
            {
                if (_cancelButtonVisible == value)
                {
                    return;
                }
                _cancelButtonVisible = value;
                OnPropertyChanged("CancelButtonVisible");
            }
        }

        public bool IsPriceListPane
        {
            get { return _isPriceListPane; }
            set
            {
                if (_isPriceListPane == value)
                {
                    return;
                }
                _isPriceListPane = value;
                OnPropertyChanged("IsPriceListPane");
            }
        }

        public string CancelText
        {
            get { return _cancelText; }
            set
            {
                // The strings are compared ordinally, so a label that differs only in case still
                // counts as a change and is re-published.
                if (string.Equals(_cancelText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _cancelText = value;
                OnPropertyChanged("CancelText");
            }
        }
        public string PrintText
        {
            get { return _printText; }
            set
            {
                if (string.Equals(_printText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _printText = value;
                OnPropertyChanged("PrintText");
            }
        }

        public bool SendDocumentButtonVisible
        {
            get { return _sendDocumentButtonVisible; }
            set
            {
                if (_sendDocumentButtonVisible == value)
                {
                    return;
                }
                _sendDocumentButtonVisible = value;
                OnPropertyChanged("SendDocumentButtonVisible");
            }
        }

        public bool IssueNoteVisible
        {
            get { return _issueNoteVisible; }
            set
            {
                if (_issueNoteVisible == value)
                {
                    return;
                }
                _issueNoteVisible = value;
                OnPropertyChanged("IssueNoteVisible");
            }
        }
		
		public bool IsUploadToDocuWareVisible
        {
            get { return _isUploadToDocuWareVisible; }
            set
            {
                if (_isUploadToDocuWareVisible == value)
                {
                    return;
                }
                _isUploadToDocuWareVisible = value;
                OnPropertyChanged("IsUploadToDocuWareVisible");
            }
        }

        /// <summary>
        /// Runs on every main tab change, and the base handler runs first so that SelectedPane
        /// reflects the new tab before it is read. Each flag is assigned from scratch, so leaving a
        /// pane resets the buttons it turned on.
        /// </summary>
        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            base.MainAreaTabChanged(e);
            // The edit group appears for any pane whose type lives in a namespace containing
            // "WellaVo.Sales", not only for the panes named below. Moving a pane to another
            // namespace hides the group.
            EditRibbonGroupVisibility = SelectedPane != null && SelectedPane.GetType().Namespace.Contains("WellaVo.Sales");
            // Print shows only for invoice and credit note panes. Generate shows only for offer
            // and order panes.
            PrintButtonVisible = SelectedPane != null && (SelectedPane is InvoicePane || SelectedPane is CreditNotePane);
            GenerateButtonVisible = SelectedPane != null && (SelectedPane is OfferPane || SelectedPane is OrderPane);
            // The chained assignment gives IssueNoteVisible the same value just stored in
            // CancelButtonVisible, so both are shown only for an InvoicePane.
            IssueNoteVisible = CancelButtonVisible = SelectedPane != null && SelectedPane is InvoicePane;
            // No null check is needed here because the "is" test yields false when SelectedPane is
            // null.
            IsPriceListPane = SelectedPane is PriceListPane;
           // Send is shown for the invoice, credit note, offer and order panes. For a ProductPane
           // all four of these document flags end up false.
           SendDocumentButtonVisible= SelectedPane != null && (SelectedPane is InvoicePane || SelectedPane is CreditNotePane || SelectedPane is OfferPane || SelectedPane is OrderPane);
		   // This flag mirrors GenerateButtonVisible: it is true only for offer and order panes.
		   IsUploadToDocuWareVisible = SelectedPane != null && (SelectedPane is OfferPane || SelectedPane is OrderPane); 
            // The generic labels are assigned first, so switching away from an invoice pane
            // restores them. For example, going from InvoicePane to OfferPane replaces the
            // CancelInvoice and PrintInvoice texts with the Cancel and Print texts.
            CancelText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Cancel");
            PrintText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Print");
            // Only invoice panes get the specific labels. Credit note panes show Print but keep
            // the generic text.
            if (SelectedPane is InvoicePane)
            {
                CancelText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CancelInvoice");
                PrintText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PrintInvoice");
            }
        }

        /// <summary>
        /// Handler for the static template-created event. It makes the import command call
        /// CanExecute again, so the button can turn on as soon as a goods template is saved.
        /// </summary>
        public void OnCreateTempalte(object sender, EventArgs e)
        {
            ImportTemplatePaneCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Decides whether the import command is enabled. Each evaluation opens its own context and
        /// runs a query, so every RaiseCanExecuteChanged on the import command costs a database
        /// round trip.
        /// </summary>
        public bool CanExecute()
        {
           
            // If the connection string equals "Not set" (ignoring case), or is null, empty or
            // whitespace, the method returns false without creating a context. Without this early
            // exit it would try to open a connection with no usable configuration.
            if (string.Compare(WellaVoDbContext.ConnectionString, "Not set", true) == 0 || String.IsNullOrWhiteSpace(WellaVoDbContext.ConnectionString))
                return false;

            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                // Only templates whose TemplateTypeId matches the goods template type are loaded
                // into the context's Local cache. Any() on Local then reports whether at least one
                // such template was found.
                context.ExcelImportTemplate.Where(x=>x.TemplateTypeId== EnumConstants.GoodsTemplateType.Id).Load();
                return context.ExcelImportTemplate.Local.Any();
            }
        }

        /// <summary>
        /// After the base login handling runs, CanExecuteChanged is raised on every command so that
        /// bound buttons re-query IsLoggedIn, or CanExecute for import. A command added to the
        /// constructor must also be added here, or its button keeps the enabled state it had before
        /// login or logout.
        /// </summary>
        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            ShowProductsPaneCommand.RaiseCanExecuteChanged();
            ShowPriceListPaneCommand.RaiseCanExecuteChanged();
            ShowServicesPaneCommand.RaiseCanExecuteChanged();
            ShowInvoicePaneCommand.RaiseCanExecuteChanged();
            ShowCreditNotePaneCommand.RaiseCanExecuteChanged();
            ShowOfferPaneCommand.RaiseCanExecuteChanged();
            ShowOrderPaneCommand.RaiseCanExecuteChanged();
            ShowReceiptPaneCommand.RaiseCanExecuteChanged();
            InvoiceRouteCommand.RaiseCanExecuteChanged();
            ShowSubscriptionTemplatePaneCommand.RaiseCanExecuteChanged();
            ImportTemplatePaneCommand.RaiseCanExecuteChanged();
            
        }

        [CommandSecurity]
        private void OnShowServicesPaneCommand()
        {
            // Navigation uses the pane's PaneName as a relative URI in the main region, and
            // ActivatePane is then called with the same pane type. Each show handler below follows
            // this two-step pattern with its own pane.
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(ServicePane.PaneName, UriKind.Relative));
            ActivatePane(typeof(ServicePane));
        }

        [CommandSecurity]
        private void OnShowProductsPaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(ProductPane.PaneName, UriKind.Relative));
            ActivatePane(typeof(ProductPane));
        }

        [CommandSecurity]
        private void OnShowPriceListPaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(PriceListPane.PaneName, UriKind.Relative));
            ActivatePane(typeof(PriceListPane));
        }

        /// <summary>
        /// Runs invoice routing synchronously on the calling thread, with the wait cursor shown for
        /// its duration.
        /// </summary>
        [CommandSecurity]
        private void OnInvoiceRouteCommand()
        {
           
                 // Setting Mouse.OverrideCursor forces the wait cursor across the whole
                 // application until it is reset to null at the end of this handler.
                 Mouse.OverrideCursor = Cursors.Wait;
                // When WorksWithAzure is false, the InvoiceRoutes stored procedure runs through
                // raw SQL on a short-lived context. Otherwise the call goes through
                // DatabaseStoredProcedures.InvoiceRoutes.
                if (!ApplicationSettings.WorksWithAzure)
                {
                    using (var context = new WellaVoDbContext())
                    {
                        context.Database.ExecuteSqlCommand("exec dbo.InvoiceRoutes");
                    }
                }
                else
                {
                        DatabaseStoredProcedures.InvoiceRoutes();
                }

                // The reload event fires after the routing call returns, so grids that listen to
                // it reload once the routing work is done.
                ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);

                Mouse.OverrideCursor = null;
        }

        [CommandSecurity]
        private void OnShowInvoicePaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(InvoicePane.PaneName, UriKind.Relative));
            ActivatePane(typeof(InvoicePane));
        }

        [CommandSecurity]
        private void OnShowCreditNotePaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(CreditNotePane.PaneName, UriKind.Relative));
            ActivatePane(typeof(CreditNotePane));
        }

        [CommandSecurity]
        private void OnShowOfferPaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(OfferPane.PaneName, UriKind.Relative));
            ActivatePane(typeof(OfferPane));
        }

        [CommandSecurity]
        private void OnShowOrderPaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(OrderPane.PaneName, UriKind.Relative));
            ActivatePane(typeof(OrderPane));
        }

        [CommandSecurity]
        private void OnShowReceiptPaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(ReceiptPane.PaneName, UriKind.Relative));
            ActivatePane(typeof(ReceiptPane));
        }
        
        /// <summary>
        /// This handler is public, unlike the other show handlers, but otherwise follows the same
        /// navigate-then-activate pattern.
        /// </summary>
        [CommandSecurity]
        public void OnShowSubscriptionTemplatePaneCommand()
        {
            RegionManager.RequestNavigate(RegionNames.MainRegion, new Uri(SubscriptionTemplatePane.PaneName, UriKind.Relative));
            ActivatePane(typeof(SubscriptionTemplatePane));
        }

        [CommandSecurity]
        private void OnImportTemplatePaneCommand()
        {
            // The form is opened for a new ExcelImportTemplate with the goods template type id,
            // the same id that CanExecute filters on, and the remaining arguments are null.
            var form = new FormController<ExcelImportTemplate, ImportFileForm>(null, DataAction.New, null,
                EnumConstants.GoodsTemplateType.Id);

            // ShowDialog blocks until the form closes. Any resulting template creation reaches
            // this class through the OnTemplateCreate subscription made in the constructor.
            form.ShowDialog();
        }
    }
}
