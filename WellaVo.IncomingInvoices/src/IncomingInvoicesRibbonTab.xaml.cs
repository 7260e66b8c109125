/*
 * Supplies the incoming-invoices ribbon tab and its view model, which MEF brings together by
 * importing the view model into the tab and storing it as the tab's DataContext. The view model
 * builds four navigation commands that are enabled only while IsLoggedIn returns true. Each
 * command navigates "MainRegion" to a pane by URI and then activates that pane type. On every
 * login or logout it re-queries the commands' enabled state, and on login it reads the local
 * DocuWare settings to set the DocuWare and per-form visibility flags. When the main-area tab
 * changes, it switches the refresh, period and edit ribbon parts on or off according to the
 * selected pane's type name and namespace.
 */
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using Telerik.Windows.Controls;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    /// Interaction logic for IncomingInvoicesRibbonTab.xaml
    /// </summary>
    [ViewSortHint("12")]
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport(RegionName = "RibbonRegion")]
    public partial class IncomingInvoicesRibbonTab : RadRibbonTab
    {
        public IncomingInvoicesRibbonTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF calls the setter after construction, so the view model becomes the DataContext; the
        /// getter casts DataContext back and yields null if DataContext holds any other type.
        /// </summary>
        [Import]
        private IncomingInvoicesRibbonTabViewModel ViewModel
        {
            get
            {
                return DataContext
                    as IncomingInvoicesRibbonTabViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
        /// <summary>
        /// Every key-up is forwarded with its event args. The ?. skips the call when no pane view
        /// model is selected, but ViewModel itself is not checked, so this relies on the import
        /// having set DataContext.
        /// </summary>
        private void SearchText_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The selected pane filters its list when Enter is pressed in the search text.
            this.ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }

        /// <summary>
        /// Sets btnReport.IsOpen to false, closing that drop-down once the configure menu item is
        /// clicked.
        /// </summary>
        private void RadMenuItemConfigure_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            btnReport.IsOpen = false;
        }

        /// <summary>
        /// Closes the same btnReport drop-down when a mouse button is pressed on the list box.
        /// </summary>
        private void RadListBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btnReport.IsOpen = false;
        }
    }

    [Export]
    public class IncomingInvoicesRibbonTabViewModel : RibbonTabViewModelBase
    {
        /// <summary>
        /// Visibility flags that only CheckDocuWareSettings writes, when a login happens; they
        /// drive which DocuWare items the tab shows.
        /// </summary>
        bool _isDocuWareVisible;
        bool _hasToPaySetting;
        bool _hasToCheckSetting;
        bool _hasToBookSetting;

        Microsoft.Practices.Prism.Commands.DelegateCommand _showIncomingInvoicePaneCommand;
        Microsoft.Practices.Prism.Commands.DelegateCommand _showToPayPaneCommand;
        Microsoft.Practices.Prism.Commands.DelegateCommand _showToCheckPaneCommand;
        Microsoft.Practices.Prism.Commands.DelegateCommand _showToBookPaneCommand;

        /// <summary>
        /// IsLoggedIn is passed as each command's CanExecute. A DelegateCommand asks it again only
        /// after RaiseCanExecuteChanged, which is why LoginEventHandler raises it for all four
        /// commands.
        /// </summary>
        public IncomingInvoicesRibbonTabViewModel()
        {
            ShowIncomingInvoicePaneCommand = new DelegateCommand(OnShowIncomingInvoicePaneCommand, IsLoggedIn);
            ShowToPayPaneCommand = new DelegateCommand(OnShowToPayPaneCommand, IsLoggedIn);
            ShowToCheckPaneCommand = new DelegateCommand(OnShowToCheckPaneCommand, IsLoggedIn);
            ShowToBookPaneCommand = new DelegateCommand(OnShowToBookPaneCommand, IsLoggedIn);
        }

        public bool IsDocuWareVisible
        {
            get
            {
                return _isDocuWareVisible;
            }
            set
            {
                // This setter, like the other setters below, returns early when the value is
                // unchanged, so PropertyChanged fires only on a real change.
                if (_isDocuWareVisible == value)
                    return;

                _isDocuWareVisible = value;
                OnPropertyChanged("IsDocuWareVisible");
            }
        }

        public bool HasToPaySetting
        {
            get
            {
                return _hasToPaySetting;
            }
            set
            {
                if (_hasToPaySetting == value)
                    return;

                _hasToPaySetting = value;
                OnPropertyChanged("HasToPaySetting");
            }
        }

        public bool HasToCheckSetting
        {
            get
            {
                return _hasToCheckSetting;
            }
            set
            {
                if (_hasToCheckSetting == value)
                    return;

                _hasToCheckSetting = value;
                OnPropertyChanged("HasToCheckSetting");
            }
        }

        public bool HasToBookSetting
        {
            get
            {
                return _hasToBookSetting;
            }
            set
            {
                if (_hasToBookSetting == value)
                    return;

                _hasToBookSetting = value;
                OnPropertyChanged("HasToBookSetting");
            }
        }

        /// <summary>
        /// The constructor assigns all four command properties once. The setters still notify so
        /// that bindings would pick up a replaced command.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand ShowIncomingInvoicePaneCommand
        {
            get
            {
                return _showIncomingInvoicePaneCommand;
            }
            set
            {
                if (Equals(_showIncomingInvoicePaneCommand, value))
                    return;

                _showIncomingInvoicePaneCommand = value;
                OnPropertyChanged("ShowIncomingInvoicePaneCommand");
            }
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand ShowToPayPaneCommand
        {
            get
            {
                return _showToPayPaneCommand;
            }
            set
            {
                if (Equals(_showToPayPaneCommand, value))
                    return;

                _showToPayPaneCommand = value;
                OnPropertyChanged("ShowToPayPaneCommand");
            }
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand ShowToCheckPaneCommand
        {
            get
            {
                return _showToCheckPaneCommand;
            }
            set
            {
                if (Equals(_showToCheckPaneCommand, value))
                    return;

                _showToCheckPaneCommand = value;
                OnPropertyChanged("ShowToCheckPaneCommand");
            }
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand ShowToBookPaneCommand
        {
            get
            {
                return _showToBookPaneCommand;
            }
            set
            {
                if (Equals(_showToBookPaneCommand, value))
                    return;

                _showToBookPaneCommand = value;
                OnPropertyChanged("ShowToBookPaneCommand");
            }
        }

        bool _periodRibbonGroupVisibility;
        public bool PeriodRibbonGroupVisibility
        {
            get
            {
                return _periodRibbonGroupVisibility;
            }
            set
            {
                if (_periodRibbonGroupVisibility == value)
                    return;

                _periodRibbonGroupVisibility = value;
                OnPropertyChanged("PeriodRibbonGroupVisibility");
            }
        }

        /// <summary>
        /// Shows the refresh button only on panes whose type name contains "DocuWare", and shows
        /// the period and edit groups only on other panes from the WellaVo.IncomingInvoices
        /// namespace. With no selected pane, all three are hidden.
        /// </summary>
        protected override void MainAreaTabChanged(Infrastructure.Forms.MainAreaTabChangedEventArgs e)
        {
            // The base handler runs first, presumably updating SelectedPane, which the checks
            // below read.
            base.MainAreaTabChanged(e);

            var isDocuWarePane = false;

            // Matching by name means any pane type whose name contains "DocuWare" counts, for
            // example DocuWareToPayPane.
            if (SelectedPane != null)
                isDocuWarePane = SelectedPane.GetType().Name.Contains("DocuWare");

            RefreshButtonVisibility = isDocuWarePane;

            // The chained assignment gives both groups the same value. For example,
            // IncomingInvoicesPane in namespace WellaVo.IncomingInvoices gives Refresh false and
            // Period/Edit true, while DocuWareToBookPane gives Refresh true and Period/Edit false.
            // Contains also accepts nested namespaces.
            PeriodRibbonGroupVisibility = EditRibbonGroupVisibility =
                SelectedPane != null &&
                !isDocuWarePane &&
                SelectedPane.GetType().Namespace.Contains("WellaVo.IncomingInvoices");

            // This raises the notification again even when the setter skipped it because the value
            // did not change.
            OnPropertyChanged(() => PeriodRibbonGroupVisibility);
        }

        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);

            // Makes bound ribbon buttons re-evaluate IsLoggedIn, so they turn on after login and
            // off after logout.
            ShowIncomingInvoicePaneCommand.RaiseCanExecuteChanged();
            ShowToPayPaneCommand.RaiseCanExecuteChanged();
            ShowToBookPaneCommand.RaiseCanExecuteChanged();
            ShowToCheckPaneCommand.RaiseCanExecuteChanged();

            // Settings are read only on login. On logout the DocuWare flags keep whatever values
            // they last had.
            if (login)
            {
                CheckDocuWareSettings();

            }

        }


        [CommandSecurity]
        void OnShowToPayPaneCommand()
        {
            // Requests navigation of "MainRegion" to the view registered as "DocuWareToPayPane",
            // then activates the pane of that type. The three handlers below follow the same two
            // steps for their own pane.
            RegionManager.RequestNavigate("MainRegion", new Uri("DocuWareToPayPane", UriKind.Relative));
            ActivatePane(typeof(DocuWareToPayPane));
        }

        [CommandSecurity]
        void OnShowToCheckPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("DocuWareToCheckPane", UriKind.Relative));
            ActivatePane(typeof(DocuWareToCheckPane));
        }

        [CommandSecurity]
        void OnShowToBookPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("DocuWareToBookPane", UriKind.Relative));
            ActivatePane(typeof(DocuWareToBookPane));
        }

        [CommandSecurity]
        void OnShowIncomingInvoicePaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("IncomingInvoicesPane", UriKind.Relative));
            ActivatePane(typeof(IncomingInvoicesPane));
        }

        void CheckDocuWareSettings()
        {
            // Starts out visible and is switched off by either failing check. On a normal login
            // this can raise two notifications.
            IsDocuWareVisible = true;

            var docuwareSettings = Infrastructure.DocuwareConnectionHelper.GetLocalDocuwareSettings();

            // The third argument, true, makes the comparison ignore case, so "none" or "NONE" also
            // hide DocuWare. A null or empty IncomingInvoiceSettings list hides it as well.
            if (string.Compare(docuwareSettings.ConnectionType, "None", true) == 0 || 
                docuwareSettings.IncomingInvoiceSettings == null || docuwareSettings.IncomingInvoiceSettings.Count == 0)
                IsDocuWareVisible = false;
            else
            {
                // Each lookup matches FormName against the enum member's name exactly and with
                // case. If no entry matches, FirstOrDefault returns null. BookedInvoice feeds the
                // to-pay flag, BookingProposal the to-book flag and VendorProposal the to-check
                // flag.
                var incomingSetting = docuwareSettings.IncomingInvoiceSettings.FirstOrDefault(x => string.Compare(WellaVo.Data.IncomingInvoiceForm.BookedInvoice.ToString(), x.FormName) == 0);
                var toBookSetting = docuwareSettings.IncomingInvoiceSettings.FirstOrDefault(x => string.Compare(WellaVo.Data.IncomingInvoiceForm.BookingProposal.ToString(), x.FormName) == 0);
                var toCheckSetting = docuwareSettings.IncomingInvoiceSettings.FirstOrDefault(x => string.Compare(WellaVo.Data.IncomingInvoiceForm.VendorProposal.ToString(), x.FormName) == 0);

                HasToPaySetting = incomingSetting.HasSettigs();
                HasToCheckSetting = toCheckSetting.HasSettigs();
                HasToBookSetting = toBookSetting.HasSettigs();

                // DocuWare stays visible only if at least one of the three forms reports settings.
                if (!HasToPaySetting && !HasToCheckSetting && !HasToBookSetting)
                    IsDocuWareVisible = false;
            }
        }




    }

}
