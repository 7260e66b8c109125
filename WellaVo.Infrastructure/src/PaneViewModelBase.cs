/*
 * Serves as the shared WPF view-model base for panes. It holds bindable state such as selection,
 * period and filter flags, command slots, the report list and notification messages, and raises a
 * change notification for each. Loading runs through LoadViewModel, which queues PrepareDocuware,
 * LoadReports and the overridable LoadData on the dispatcher with one new database context. The
 * Day, Week, Month, MoveBack and MoveNext commands shift the protected startDate/endDate window
 * and reload. Free-text search goes from SearchFilterText through SearchTextProcess and
 * SelectProperties, which list candidate property paths by the type the text parses as, to
 * GetLambdaExpression, which keeps only paths bound to visible grid columns and ORs their
 * predicates. Reports are listed per view-model type name, filled from the selected item or a
 * date-range dialog and shown in the Stimulsoft viewer, and selected items can be sent as
 * documents to the companies read from them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

using Microsoft.Practices.Prism.Commands;

using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Microsoft.Practices.Prism.Mvvm;
using Omu.ValueInjecter;
using Stimulsoft.Report;
using Telerik.Windows.Controls;

using WellaVo.Data.Models;

#endregion

namespace WellaVo.Infrastructure
{
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// Derives from Prism's BindableBase, so OnPropertyChanged() with no argument uses the calling
    /// property's name, and SetProperty both assigns the field and raises the notification.
    /// </summary>
    public class PaneViewModelBase : BindableBase
    {
        #region Fields
        /// <summary>
        /// These names are used to raise SelectedItems notifications and to look up SelectedItems
        /// and SelectedItem by reflection on the runtime type. SelectedItem is not declared in this
        /// class, so a derived view model that uses sending or report parameters must expose a
        /// public property with exactly this name.
        /// </summary>
        public const string SelectedItemConstant = "SelectedItem";
        public const string SelectedItemsConstant = "SelectedItems";

        /// <summary>
        /// Backing field for HasDocuWareRights. Its setter also re-evaluates ShowDocuWareCommand.
        /// </summary>
        private bool hasDocuWareRights;

        /// <summary>
        /// True while a LoadViewModel pass is queued or running. A second call during that time
        /// returns at once instead of queuing another load.
        /// </summary>
        private bool loadingData;

        /// <summary>
        /// Static, so setting it to true suspends LoadViewModel for every view model derived from
        /// this class in the process, not only the current one, until it is set back to false.
        /// </summary>
        public static bool StopRefresh = false;
        #endregion

        #region Notification

        /// <summary>
        /// Messages gathered for CheckForNotifications. That method shows all of them in one
        /// notification and then clears this same collection, so the collection must be mutable.
        /// </summary>
        protected virtual ICollection<string> NotificationMessages
        {
            get { return _notificationMessages; }
            set
            {
                if (Equals(_notificationMessages, value))
                {
                    return;
                }
                _notificationMessages = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain flag with change notification. Nothing in this class reads or sets it apart from
        /// the property itself.
        /// </summary>
        public virtual bool IsCheckedForMandatoryData
        {
            get { return _isCheckedForMandatoryData; }
            set
            {
                if (_isCheckedForMandatoryData == value)
                {
                    return;
                }
                _isCheckedForMandatoryData = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Once true, CheckForNotifications returns without showing anything. Messages added later
        /// wait in NotificationMessages until this flag is reset to false.
        /// </summary>
        public virtual bool IsNotificationShown
        {
            get { return _isNotificationShown; }
            set
            {
                if (_isNotificationShown == value)
                {
                    return;
                }
                _isNotificationShown = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the report, period, search, key-up and send-document commands and sets the
        /// defaults: a one-day window starting today, in period mode rather than search mode.
        /// </summary>
        public PaneViewModelBase()
        {
            ReportExecuteCommand = new DelegateCommand(OnReportExecute);
            ReportCommand = new DelegateCommand(OnReportCommand);

            IsReportVisible = true;

            AllFilter = false;
            GenerateButtonText = string.Empty;
            // These five commands can run only while StartDate has a value, because their handlers
            // read StartDate.Value. The StartDate setter raises CanExecuteChanged on each of them
            // so the buttons follow it.
            MoveNextCommand = new DelegateCommand(OnMoveNextCommand, () => StartDate.HasValue);
            MoveBackCommand = new DelegateCommand(OnMoveBackCommand, () => StartDate.HasValue);
            DayCommand = new DelegateCommand(OnDayCommand, () => StartDate.HasValue);
            WeekCommand = new DelegateCommand(OnWeekCommand, () => StartDate.HasValue);
            MonthCommand = new DelegateCommand(OnMonthCommand, () => StartDate.HasValue);
            PeriodCommand = new DelegateCommand(OnPeriodCommand);
            SearchCommand = new DelegateCommand(OnSearchCommand);
            KeyUpCommand = new DelegateCommand<KeyEventArgs>(OnKeyUpCommand);

            // Day is the selected granularity at start, which matches the one-day endDate set
            // below.
            MonthChecked = WeekChecked = false;
            DayChecked = true;
            PeriodChecked = true;
            SearchChecked = false;
            IsFilterButtonsEnable = true;

            // StartDate is assigned only after the five dependent commands exist, because its
            // setter calls RaiseCanExecuteChanged on each of them. endDate is written to the field
            // directly and ends one second before the next midnight, giving a first window of
            // today 00:00:00 to 23:59:59.
            StartDate = DateTime.Today;
            endDate = DateTime.Today.AddDays(1).AddSeconds(-1);

            NotificationMessages = new List<string>();

            // Enabled when either selection property has a non-null value, read by reflection.
            // SelectedItems is declared here, so that lookup always finds the property.
            // SelectedItem may be missing on the runtime type, and the null-conditional then
            // treats it as null. CanExecuteChanged is not raised for this command anywhere in this
            // class.
            SendDocumentCommand = new DelegateCommand(OnSendDocumentCommand, () => GetType().GetProperty(SelectedItemsConstant)?.GetValue(this) != null || GetType().GetProperty(SelectedItemConstant)?.GetValue(this) != null);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passed to the integration URL builder in OnShowDocuWareCommand. A null or blank value
        /// there makes the browser show a blank page.
        /// </summary>
        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                if (string.Equals(_moduleName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _moduleName = value;
                OnPropertyChanged();
            }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
            set
            {
                if (Equals(_cancelCommand, value))
                {
                    return;
                }
                _cancelCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Raises its notification under SelectedItemsConstant, which is the same name
        /// OnSendDocumentCommand and the send command's can-execute check use to find this property
        /// by reflection. A non-null value, even an empty collection, takes precedence over
        /// SelectedItem when sending.
        /// </summary>
        public virtual ObservableCollection<object> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (Equals(_selectedItems, value))
                {
                    return;
                }
                _selectedItems = value;
                OnPropertyChanged(SelectedItemsConstant);
            }
        }

        #region DocuWare

        public bool ReceivingData
        {
            get { return _receivingData; }
            set
            {
                if (_receivingData == value)
                {
                    return;
                }
                _receivingData = value;
                OnPropertyChanged();
            }
        }



        public bool IsReportVisible
        {
            get { return _isReportVisible; }
            set
            {
                if (_isReportVisible == value)
                {
                    return;
                }
                _isReportVisible = value;
                OnPropertyChanged();
            }
        }

        public bool HasInitialReceipt
        {
            get { return _hasInitialReceipt; }
            set
            {
                if (_hasInitialReceipt == value)
                {
                    return;
                }
                _hasInitialReceipt = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Of the command slots below, the constructor creates only ReportCommand,
        /// ReportExecuteCommand, SendDocumentCommand, KeyUpCommand and the day, week, month, move,
        /// period and search commands. Any other command stays null unless a derived class assigns
        /// it.
        /// </summary>
        public ICommand AddCommand
        {
            get { return _addCommand; }
            set
            {
                if (Equals(_addCommand, value))
                {
                    return;
                }
                _addCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand EditCommand
        {
            get { return _editCommand; }
            set
            {
                if (Equals(_editCommand, value))
                {
                    return;
                }
                _editCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                if (Equals(_deleteCommand, value))
                {
                    return;
                }
                _deleteCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ReportCommand
        {
            get { return _reportCommand; }
            set
            {
                if (Equals(_reportCommand, value))
                {
                    return;
                }
                _reportCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand ReportExecuteCommand
        {
            get { return _reportExecuteCommand; }
            set
            {
                if (Equals(_reportExecuteCommand, value))
                {
                    return;
                }
                _reportExecuteCommand = value;
                OnPropertyChanged();
            }
        }

        public ICommand SendDocumentCommand
        {
            get { return _sendDocumentCommand; }
            set
            {
                if (Equals(_sendDocumentCommand, value))
                {
                    return;
                }
                _sendDocumentCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand CopyCommand
        {
            get { return _copyCommand; }
            set
            {
                if (Equals(_copyCommand, value))
                {
                    return;
                }
                _copyCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand RefreshCommand
        {
            get { return _refreshCommand; }
            set
            {
                if (Equals(_refreshCommand, value))
                {
                    return;
                }
                _refreshCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand RegisterCommandsCommand
        {
            get { return _registerCommandsCommand; }
            set
            {
                if (Equals(_registerCommandsCommand, value))
                {
                    return;
                }

                _registerCommandsCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand PrintCommand
        {
            get { return _printCommand; }
            set
            {
                if (Equals(_printCommand, value))
                {
                    return;
                }
                _printCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand GenerateCommand
        {
            get { return _generateCommand; }
            set
            {
                if (Equals(_generateCommand, value))
                {
                    return;
                }
                _generateCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<KeyEventArgs> KeyUpCommand
        {
            get { return _keyUpCommand; }
            set
            {
                if (Equals(_keyUpCommand, value))
                {
                    return;
                }
                _keyUpCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<WebBrowser> ShowDocuWareCommand
        {
            get { return _showDocuWareCommand; }
            set
            {
                if (Equals(_showDocuWareCommand, value))
                {
                    return;
                }
                _showDocuWareCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand RefreshWebBrowserCommand
        {
            get { return _refreshWebBrowserCommand; }
            set
            {
                if (Equals(_refreshWebBrowserCommand, value))
                {
                    return;
                }
                _refreshWebBrowserCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand UploadToDocuWareCommand
        {
            get { return _uploadToDocuWareCommand; }
            set
            {
                if (Equals(_uploadToDocuWareCommand, value))
                {
                    return;
                }
                _uploadToDocuWareCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Compares first and returns early, so SetProperty runs and raises only on a real change.
        /// ShowDocuWareCommand is then re-queried, because its can-execute may depend on these
        /// rights. The null check is needed because this class never creates that command.
        /// </summary>
        public virtual bool HasDocuWareRights
        {
            get { return this.hasDocuWareRights; }
            set
            {
                if (this.hasDocuWareRights == value)
                {
                    return;
                }
                this.SetProperty(ref this.hasDocuWareRights, value);
                if (this.ShowDocuWareCommand != null)
                {
                    this.ShowDocuWareCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Set by OnShowDocuWareCommand while the browser is navigating and cleared by
        /// Web_LoadCompleted. While it is true, new show requests only record their URL in LastUri.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stored in _docuWareUrl. OnShowDocuWareCommand sets it to null when it starts a
        /// navigation and to the newest URL when a request arrives mid-load. Web_LoadCompleted then
        /// navigates to it if it is non-empty.
        /// </summary>
        public string LastUri
        {
            get { return _docuWareUrl; }
            set
            {
                if (string.Equals(_docuWareUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                _docuWareUrl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Must be set before GetLambdaExpression runs. GetColumnListFromGrid reads its Columns and
        /// RowDetailsTemplate to decide which property paths a search may touch.
        /// </summary>
        public RadGridView GridView
        {
            get { return _gridView; }
            set
            {
                if (Equals(_gridView, value))
                {
                    return;
                }
                _gridView = value;
                OnPropertyChanged();
            }
        }

        public string GenerateButtonText
        {
            get { return _generateButtonText; }
            set
            {
                if (string.Equals(_generateButtonText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _generateButtonText = value;
                OnPropertyChanged();
            }
        }

        public virtual bool ShowRoute
        {
            get { return _showRoute; }
            set
            {
                if (_showRoute == value)
                {
                    return;
                }
                _showRoute = value;
                OnPropertyChanged();
            }
        }

        public bool RegisterCommandsVisibility
        {
            get { return _registerCommandsVisibility; }
            set
            {
                if (_registerCommandsVisibility == value)
                {
                    return;
                }
                _registerCommandsVisibility = value;
                OnPropertyChanged();
            }
        }

        public Report SelectedReportItem
        {
            get { return _selectedReportItem; }
            set
            {
                if (Equals(_selectedReportItem, value))
                {
                    return;
                }
                _selectedReportItem = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand DayCommand
        {
            get { return _dayCommand; }
            set
            {
                if (Equals(_dayCommand, value))
                {
                    return;
                }

                _dayCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand WeekCommand
        {
            get { return _weekCommand; }
            set
            {
                if (Equals(_weekCommand, value))
                {
                    return;
                }

                _weekCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand MonthCommand
        {
            get { return _monthCommand; }
            set
            {
                if (Equals(_monthCommand, value))
                {
                    return;
                }

                _monthCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (Equals(_searchCommand, value))
                {
                    return;
                }

                _searchCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand PeriodCommand
        {
            get { return _periodCommand; }
            set
            {
                if (Equals(_periodCommand, value))
                {
                    return;
                }

                _periodCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand FilterCareGiversCommand
        {
            get { return _filterCareGiversCommand; }
            set
            {
                if (Equals(_filterCareGiversCommand, value))
                {
                    return;
                }

                _filterCareGiversCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand FilterCareRecipientCommand
        {
            get { return _filterCareRecipientCommand; }
            set
            {
                if (Equals(_filterCareRecipientCommand, value))
                {
                    return;
                }

                _filterCareRecipientCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand FindRoute
        {
            get { return _findRoute; }
            set
            {
                if (Equals(_findRoute, value))
                {
                    return;
                }

                _findRoute = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand ClearRoute
        {
            get { return _clearRoute; }
            set
            {
                if (Equals(_clearRoute, value))
                {
                    return;
                }

                _clearRoute = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand FilterInternalTelematicsCommand
        {
            get { return _filterInternalTelematicsCommand; }
            set
            {
                if (Equals(_filterInternalTelematicsCommand, value))
                {
                    return;
                }

                _filterInternalTelematicsCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand AddPoint
        {
            get { return _AddPoint; }
            set
            {
                if (Equals(_AddPoint, value))
                {
                    return;
                }

                _AddPoint = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand WarehouseIssueNoteCommand
        {
            get { return _warehouseIssueNoteCommand; }
            set
            {
                if (Equals(_warehouseIssueNoteCommand, value))
                {
                    return;
                }

                _warehouseIssueNoteCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The period toggles are nullable to suit toggle-button binding. OnMoveBackCommand and
        /// OnMoveNextCommand treat null the same as false, so if all three are null or false, a
        /// move only reloads without shifting dates.
        /// </summary>
        public virtual bool? DayChecked
        {
            get { return _dayChecked; }
            set
            {
                if (Equals(_dayChecked, value))
                {
                    return;
                }
                _dayChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? WeekChecked
        {
            get { return _weekChecked; }
            set
            {
                if (Equals(_weekChecked, value))
                {
                    return;
                }
                _weekChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? MonthChecked
        {
            get { return _monthChecked; }
            set
            {
                if (Equals(_monthChecked, value))
                {
                    return;
                }
                _monthChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? SearchChecked
        {
            get { return _searchChecked; }
            set
            {
                if (Equals(_searchChecked, value))
                {
                    return;
                }
                _searchChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? PeriodChecked
        {
            get { return _periodChecked; }
            set
            {
                if (Equals(_periodChecked, value))
                {
                    return;
                }
                _periodChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool IsFilterButtonsEnable
        {
            get { return _isFilterButtonsEnable; }
            set
            {
                if (_isFilterButtonsEnable == value)
                {
                    return;
                }
                _isFilterButtonsEnable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds an expression that callers set and read. This class does not assign it itself.
        /// </summary>
        public Expression SearchLambdaExpression
        {
            get { return _searchLambdaExpression; }
            set
            {
                if (Equals(_searchLambdaExpression, value))
                {
                    return;
                }
                _searchLambdaExpression = value;
                OnPropertyChanged();
            }
        }

        public virtual string GroupBy
        {
            get { return _groupBy; }
            set
            {
                if (string.Equals(_groupBy, value, StringComparison.Ordinal))
                {
                    return;
                }

                _groupBy = value;
                OnPropertyChanged();
            }
        }

        public List<string> DocuWareSearchTextsList
        {
            get { return _docuWareSearchTextsList; }
            set
            {
                if (Equals(_docuWareSearchTextsList, value))
                {
                    return;
                }
                _docuWareSearchTextsList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Beyond the usual notification, it re-queries the five commands whose can-execute is
        /// StartDate.HasValue. Those commands must already exist when the setter first runs, which
        /// is why the constructor creates them before assigning StartDate.
        /// </summary>
        public virtual DateTime? StartDate
        {
            get { return startDate; }
            set
            {
                if (Equals(startDate, value))
                {
                    return;
                }
                startDate = value;
                OnPropertyChanged();
                MoveNextCommand.RaiseCanExecuteChanged();
                MoveBackCommand.RaiseCanExecuteChanged();
                DayCommand.RaiseCanExecuteChanged();
                WeekCommand.RaiseCanExecuteChanged();
                MonthCommand.RaiseCanExecuteChanged();
            }
        }

        public virtual bool? AllFilter
        {
            get { return _allFilter; }
            set
            {
                if (Equals(_allFilter, value))
                {
                    return;
                }
                _allFilter = value;
                OnPropertyChanged();
            }
        }

        public virtual bool StyletronicChecked
        {
            get { return _styletronicChecked; }
            set
            {
                if (_styletronicChecked == value)
                {
                    return;
                }
                _styletronicChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool IdemChecked
        {
            get { return _idemChecked; }
            set
            {
                if (_idemChecked == value)
                {
                    return;
                }
                _idemChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool TransAM
        {
            get { return _transAM; }
            set
            {
                if (_transAM == value)
                {
                    return;
                }
                _transAM = value;
                OnPropertyChanged();
            }
        }

        public virtual bool CashDeskChecked
        {
            get { return _cashDeskChecked; }
            set
            {
                if (_cashDeskChecked == value)
                {
                    return;
                }
                _cashDeskChecked = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? IsGrouping
        {
            get { return _isGrouping; }
            set
            {
                if (Equals(_isGrouping, value))
                {
                    return;
                }
                _isGrouping = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand MoveBackCommand
        {
            get { return _moveBackCommand; }
            set
            {
                if (Equals(_moveBackCommand, value))
                {
                    return;
                }
                _moveBackCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand MoveNextCommand
        {
            get { return _moveNextCommand; }
            set
            {
                if (Equals(_moveNextCommand, value))
                {
                    return;
                }
                _moveNextCommand = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? HasInvoiceFilter
        {
            get { return _openInvoicesFilter; }
            set
            {
                if (Equals(_openInvoicesFilter, value))
                {
                    return;
                }
                _openInvoicesFilter = value;
                OnPropertyChanged();
            }
        }

        public virtual bool? HasCreditNoteFilter
        {
            get { return _openCreditNoteFilter; }
            set
            {
                if (Equals(_openCreditNoteFilter, value))
                {
                    return;
                }
                _openCreditNoteFilter = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand HasInvoiceFilterCommand
        {
            get { return _hasOpenInvoicesCommand; }
            set
            {
                if (Equals(_hasOpenInvoicesCommand, value))
                {
                    return;
                }
                _hasOpenInvoicesCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand HasCreditNoteFilterCommand
        {
            get { return _hasOpenCreditNoteCommand; }
            set
            {
                if (Equals(_hasOpenCreditNoteCommand, value))
                {
                    return;
                }
                _hasOpenCreditNoteCommand = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand AllFilterCommand
        {
            get { return _allFilterCommand; }
            set
            {
                if (Equals(_allFilterCommand, value))
                {
                    return;
                }
                _allFilterCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<string> ViewFilterChangeCommand
        {
            get { return _viewFilterChangeCommand; }
            set
            {
                if (Equals(_viewFilterChangeCommand, value))
                {
                    return;
                }
                _viewFilterChangeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Input for GetLambdaExpression. Null or whitespace makes SearchTextProcess return null,
        /// so no search predicate is built.
        /// </summary>
        public string SearchFilterText
        {
            get { return _searchFilterText; }
            set
            {
                if (string.Equals(_searchFilterText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _searchFilterText = value;
                OnPropertyChanged();
            }
        }

        public List<string> Providers
        {
            get { return _providers; }
            set
            {
                if (Equals(_providers, value))
                {
                    return;
                }
                _providers = value;
                OnPropertyChanged();
            }
        }

        public bool OpenChecked
        {
            get { return _openChecked; }
            set
            {
                if (_openChecked == value)
                {
                    return;
                }
                _openChecked = value;
                OnPropertyChanged();
            }
        }

        public bool UninvoiceChecked
        {
            get { return _uninvoiceChecked; }
            set
            {
                if (_uninvoiceChecked == value)
                {
                    return;
                }
                _uninvoiceChecked = value;
                OnPropertyChanged();
            }
        }

        public string SelectedProvider
        {
            get { return _selectedProvider; }
            set
            {
                if (string.Equals(_selectedProvider, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedProvider = value;
                OnPropertyChanged();
            }
        }

        public bool AllChecked
        {
            get { return _allChecked; }
            set
            {
                if (_allChecked == value)
                {
                    return;
                }
                _allChecked = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The localized string is looked up again on each read and raises no change notification
        /// of its own.
        /// </summary>
        public string Configure { get { return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Configure", (IValueConverter)null, null); } }

        

        /// <summary>
        /// LoadReports replaces the whole collection rather than clearing it, so bindings receive a
        /// new instance each time reports are reloaded.
        /// </summary>
        public ObservableCollection<Report> Reports
        {
            get { return _reports; }
            set
            {
                if (Equals(_reports, value))
                {
                    return;
                }
                _reports = value;
                OnPropertyChanged();
            }
        }

        public virtual bool IsFilterEnable
        {
            get { return isFilterEnable; }
            set
            {
                if (isFilterEnable == value)
                {
                    return;
                }
                isFilterEnable = value;
                OnPropertyChanged();
            }
        }

        #region Offer Generation
        public DelegateCommand GenerateOfferCommand
        {
            get { return _generateOfferCommand; }
            set
            {
                if (Equals(_generateOfferCommand, value))
                {
                    return;
                }
                _generateOfferCommand = value;
                OnPropertyChanged();
            }
        }

       
        #endregion

        #region Invoice Generation

        public DelegateCommand GenerateInvoiceCommand
        {
            get { return _generateInvoiceCommand; }
            set
            {
                if (Equals(_generateInvoiceCommand, value))
                {
                    return;
                }
                _generateInvoiceCommand = value;
                OnPropertyChanged();
            }
        }


        #endregion


        #endregion

        #region Action Methods

        /// <summary>
        /// Opens the report-context dialog modally, then reloads the report list with a new
        /// context, so links changed in the dialog show up at once. Reports is raised once more
        /// after LoadReports has already raised it.
        /// </summary>
        public void OnReportCommand()
        {
            ReportContextForm();
            using (var db = new WellaVoDbContext())
            {
                LoadReports(db);
            }

            OnPropertyChanged(() => Reports);
        }

        /// <summary>
        /// Builds a predicate for one property path against the search text. It returns null when
        /// the path is not among the visible grid bindings. For strings it builds
        /// x.Path.Contains(value), for example x.Customer.Name.Contains("abc") for path
        /// Customer.Name. For other types it parses value to the property type and builds an
        /// equality. T is not used in the body; GetNestedListExpression closes it over the element
        /// type.
        /// </summary>
        public Expression GetExpression<T>(string propertyPath, string value, ParameterExpression prameter,
            Type propertyType, List<string> bindings)
        {
            Expression p = prameter;
            // The bindings check uses the path before the [] marker is removed, so nested paths
            // such as []Article.Name match only detail-grid bindings, which GetColumnListFromGrid
            // also stores with the [] prefix.
            if (!bindings.Contains(propertyPath))
            {
                return null;
            }

            // Strips the collection marker so the remaining dotted segments can be walked with
            // PropertyOrField from the parameter, which for nested lists is the element parameter.
            propertyPath = propertyPath.Replace("[]", string.Empty);

            if (propertyType == typeof(string))
            {
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                MethodInfo method = typeof(string).GetRuntimeMethod("Contains", new[] { typeof(string) });
                var constant = Expression.Constant(value);
                var callMethod = Expression.Call(p, method, constant);
                return callMethod;
            }

            Expression ee;
            // The column side is passed through DbFunctions.TruncateTime and compared as
            // DateTime?, so a stored value that carries a time of day still matches a search for
            // its date entered without a time. DbFunctions methods translate only inside Entity
            // Framework queries and throw when called directly in memory.
            if (propertyType == typeof(DateTime) || propertyType == typeof(DateTime?))
            {
                DateTime? d = DateTime.Parse(value);
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                MethodInfo mi = typeof(DbFunctions).GetMethods()
                    .First(x => x.Name == "TruncateTime" && x.ReturnType == typeof(DateTime?));

                p = Expression.Call(null, mi, Expression.Convert(p, typeof(DateTime?)));
                ee = Expression.Constant(d, typeof(DateTime?));
            }
            else if (propertyType == typeof(TimeSpan) || propertyType == typeof(TimeSpan?))
            {
                // Same exact dd.hh.mm pattern SearchTextProcess used to classify the input. For
                // example, 01.02.30 parses as 1 day, 2 hours and 30 minutes. The constant is typed
                // to match nullability so Expression.Equal gets operands of one type.
                TimeSpan? d = TimeSpan.ParseExact(value, "dd\\.hh\\.mm", CultureInfo.InvariantCulture);
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                ee = propertyType == typeof(TimeSpan?)
                    ? Expression.Constant(d, typeof(TimeSpan?))
                    : Expression.Constant(d.Value, typeof(TimeSpan));
            }
            else if (propertyType == typeof(decimal) || propertyType == typeof(decimal?))
            {
                // Parsed with the current culture, which matches how SearchTextProcess normalized
                // decimal input before passing it here.
                decimal dd = decimal.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                ee = propertyType == typeof(decimal?)
                    ? Expression.Constant(dd, typeof(decimal?))
                    : Expression.Constant(dd, typeof(decimal));
            }
            else if (propertyType == typeof(int) || propertyType == typeof(int?))
            {
                int intValue = int.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                ee = propertyType == typeof(int?)
                    ? Expression.Constant(intValue, typeof(int?))
                    : Expression.Constant(intValue, typeof(int));
            }
            else if (propertyType == typeof(Double) || propertyType == typeof(Double?))
            {
                // Double properties become candidates only when the input was classified as a
                // decimal. Whole-number input stops at the int check, so it never reaches double
                // or decimal columns.
                double doubleValue = double.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                ee = propertyType == typeof(Double?)
                    ? Expression.Constant(doubleValue, typeof(Double?))
                    : Expression.Constant(doubleValue, typeof(Double));
            }
            else if (propertyType == typeof(long) || propertyType == typeof(long?))
            {
                long lValue = long.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                ee = propertyType == typeof(long?)
                    ? Expression.Constant(lValue, typeof(long?))
                    : Expression.Constant(lValue, typeof(long));
            }
            else
            {
                // For any remaining type, the value is converted with Convert.ChangeType under the
                // invariant culture. A type without a conversion from string throws here.
                foreach (string member in propertyPath.Split('.'))
                {
                    p = Expression.PropertyOrField(p, member);
                }

                ee = Expression.Constant(Convert.ChangeType(value, propertyType, CultureInfo.InvariantCulture),
                    propertyType);
            }

            // Both operands share the same type, either nullable or not, because each branch above
            // typed its constant to the property's type.
            return Expression.Equal(p, ee);
        }

        /// <summary>
        /// Turns a collection path into an Any call. For Items[].Article.Name the split on ']'
        /// yields Items[ and .Article.Name, so the list property is Items and the inner path is
        /// Article.Name. The result is Queryable.Any((IQueryable&lt;Item&gt;)x.Items, y =&gt;
        /// y.Article.Name.Contains(value)), or null when the inner path is not a visible detail
        /// binding. The list property must be a generic type whose first type argument is the
        /// element type.
        /// </summary>
        public Expression GetNestedListExpression<T>(string parameter, string value, Type propertyType,
            ParameterExpression mainPrameter, List<string> bindings)
        {
            var d = parameter.Split(']');
            var listProperty = d[0].TrimEnd('[');
            var propertyPath = d[1].TrimStart('.');
            var type = mainPrameter.Type.GetProperty(listProperty).PropertyType;
            type = type.GetGenericArguments()[0];
            ParameterExpression par = Expression.Parameter(type, "y");
            // GetExpression is called through reflection so it can be closed over the element type
            // found at run time. The [] prefix is put back onto the inner path so its bindings
            // check matches detail-grid entries.
            object body2 = GetType().GetMethod("GetExpression")
                .MakeGenericMethod(type)
                .Invoke(this, new object[] { "[]" + propertyPath, value, par, propertyType, bindings });
            if(body2 == null) return null;
            // Finds the generic Expression.Lambda<TDelegate>(Expression, params
            // ParameterExpression[]) overload. It is then closed over Func<element, bool> so the
            // inner predicate becomes a typed lambda Queryable.Any can accept.
            MethodInfo anyMethod = typeof(Expression)
                .GetMethods().First(x =>
                    string.Compare(x.Name, "Lambda", true) == 0 && x.GetParameters().ToList().Count == 2
                                                                && x.GetParameters()[1].GetCustomAttributes<ParamArrayAttribute>()
                                                                    .Count() > 0 && x.IsGenericMethod);
            Type oType = typeof(Func<,>).MakeGenericType(type, typeof(bool));
            object lambda2 = anyMethod
                .MakeGenericMethod(oType)
                .Invoke(null, new object[] { body2 as Expression, new[] { par } });
            // The collection property is converted to IQueryable of the element type, because
            // Queryable.Any needs that source type alongside the expression-typed lambda.
            Expression exc =
                Expression.Convert(Expression.PropertyOrField(mainPrameter, listProperty),
                    typeof(IQueryable<>).MakeGenericType(type));
            return Expression.Call(typeof(Queryable), "Any", new[] { type }, exc, lambda2 as Expression);
        }

        /// <summary>
        /// Returns the binding paths a search may use. These are the paths of visible bound data
        /// columns in GridView, then either the paths of visible detail-grid columns prefixed with
        /// [], or the Text binding paths of text boxes found in the row-details content.
        /// </summary>
        public List<string> GetColumnListFromGrid()
        {
            var bindings = new List<string>();
            foreach (var gridViewColumn in GridView.Columns)
            {
                if (gridViewColumn is GridViewDataColumn objDataCol && objDataCol.IsVisible && objDataCol.DataMemberBinding != null)
                {
                    bindings.Add(objDataCol.DataMemberBinding.Path.Path);
                }
            }
            // LoadContent creates a new copy of the template's content each time, so this inspects
            // a fresh element tree, not the details rows shown on screen.
            var d = GridView?.RowDetailsTemplate?.LoadContent();
            if (d is RadGridView detGrid)
            {
                foreach (var gridViewColumn in detGrid.Columns)
                {
                    if (gridViewColumn is GridViewDataColumn objDataCol && objDataCol.IsVisible && objDataCol.DataMemberBinding != null)
                    {
                        bindings.Add("[]" + objDataCol.DataMemberBinding.Path.Path);
                    }
                }
            }
            else
            {
                // When the row details are not a grid, text-box paths are added without the []
                // prefix and without duplicates, so they can only match top-level or
                // reference-property paths such as Customer.Name.
                var textboxes = new List<TextBox>(VisualAndLogicalTreeHelper.FindLogicalChildren<TextBox>(d));
                if (textboxes.Count > 0)
                {
                    foreach (var textBox in textboxes)
                    {
                        var bb = textBox.GetBindingExpression(TextBox.TextProperty)?.ParentBinding;
                        if(bb != null && !string.IsNullOrWhiteSpace(bb.Path.Path) && !bindings.Contains(bb.Path.Path))
                            bindings.Add(bb.Path.Path);
                    }
                }
            }
            return bindings;
        }

        /// <summary>
        /// Builds the filter for T from SearchFilterText by ORing the predicate of each candidate
        /// path. For example, the text 42 on a type with an int Quantity and a string Name, both
        /// shown in the grid, gives x =&gt; x.Quantity == 42 || x.Name.Contains("42"). Null means
        /// there is no search text or no candidate survived the bindings check.
        /// </summary>
        public Expression<Func<T, bool>> GetLambdaExpression<T>()
        {
            var pname = "x";
            Expression condition = null;
            var candidates = SearchTextProcess(SearchFilterText, typeof(T));
            if (candidates == null) return null;
            ParameterExpression parameter = Expression.Parameter(typeof(T), pname);
            List<string> bindings = GetColumnListFromGrid();
            foreach (Tuple<string, string, Type> t in candidates)
            {
                Expression q;
                string pp = t.Item1;
                if (pp.Contains("[]"))
                {
                    q = GetNestedListExpression<T>(pp, t.Item2, t.Item3, parameter, bindings);
                }
                else
                {
                    q = GetExpression<T>(pp, t.Item2, parameter, t.Item3, bindings);
                }

                // Candidates whose paths are not bound to a visible column return null and are
                // skipped, so hidden columns never take part in the search.
                if (q == null) continue;
                if (condition == null)
                {
                    condition = q;
                }
                else
                {
                    // OrElse keeps the order in which SearchTextProcess listed the candidates:
                    // numeric or date paths first, then strings, then nested paths.
                    condition = Expression.OrElse(condition, q);
                }
            }

            if (condition == null) return null;
            return Expression.Lambda<Func<T, bool>>(condition, new[] { parameter });
        }

        /// <summary>
        /// Walks a dotted path one segment at a time and returns the last segment's PropertyInfo.
        /// For example, Customer, Address, City resolves Customer on the parent, then Address, then
        /// City. The passed list is emptied in the process. A missing segment makes GetProperty
        /// return null, and the next step then fails.
        /// </summary>
        public PropertyInfo GetNestedPropertyType(List<string> propetyList, Type parentType)
        {
            string propName = propetyList[0];
            propetyList.RemoveAt(0);
            PropertyInfo prop = parentType.GetProperty(propName);
            if (propetyList.Count > 0)
            {
                return GetNestedPropertyType(propetyList, prop.PropertyType);
            }

            return prop;
        }

        /// <summary>
        /// Runs the selected report and always clears SelectedReportItem afterwards. The clear
        /// means choosing the same report again is a change, so the setter raises its notification
        /// again.
        /// </summary>
        public void OnReportExecute()
        {
            if (SelectedReportItem != null)
            {
                Report rsrc = SelectedReportItem;
                var report = new StiReport();
                // The stored template bytes are read as UTF-8 text holding a packed report. All
                // data connections in the template are then replaced by one SQL connection named
                // Connection, using the application's connection string.
                report.LoadPackedReportFromString(System.Text.Encoding.UTF8.GetString(rsrc.Template));
                report.Dictionary.Databases.Clear();
                report.Dictionary.Databases.Add(new Stimulsoft.Report.Dictionary.StiSqlDatabase("Connection",
                    WellaVoDbContext.ConnectionString));
                SetParameters(report);
                // If localization throws, it is ignored and the report is still compiled and shown
                // in its stored language.
                try
                {
                    report.LocalizeReport(LocalizeDictionary.CurrentCulture.TwoLetterISOLanguageName);
                }
                catch (Exception)
                {
                    // ignored
                }

                // Compile must come before Render so the template's script is built. Render(false)
                // renders without showing a progress window.
                report.Compile();
                report.Render(false);

                WindowCollection col = Application.Current.Windows;
                // The viewer is owned by the first open application window and opened through the
                // current thread's dispatcher, so it appears after this command handler returns.
                Dispatcher.CurrentDispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    report.ShowWithWpfRibbonGUI(col[0], true);
                }));
            }


            SelectedReportItem = null;
        }

        /// <summary>
        /// Applies only to reports with exactly two variables that are both DateTime. It asks for
        /// the range in a ReportInputForm dialog and writes the chosen start and end into the first
        /// and second variables. Returns false when the shape does not match or the dialog is
        /// cancelled.
        /// </summary>
        private bool ShowReportPeriod(StiReport report)
        {
            if (report.Dictionary.Variables.Count != 2)
            {
                return false;
            }

            Stimulsoft.Report.Dictionary.StiVariable v1 = report.Dictionary.Variables[0];
            Stimulsoft.Report.Dictionary.StiVariable v2 = report.Dictionary.Variables[1];
            if (v1.Type != typeof(DateTime) || v2.Type != typeof(DateTime))
            {
                return false;
            }

            var form = new FormController<object, ReportInputForm>(0, DataAction.Create, null, null);
            if (!form.ShowDialog())
            {
                return false;
            }

            // The form is expected to return a pair of dates. The first value goes to variable 0
            // and the second to variable 1, in dictionary order rather than by variable name.
            var data = (Tuple<DateTime, DateTime>)form.FormReturnValue;
            v1.ValueObject = data.Item1;
            v2.ValueObject = data.Item2;

            return true;
        }

        /// <summary>
        /// Fills report variables either from the date-range dialog or, failing that, from the
        /// selected item. A cancelled dialog therefore falls back to the selected item. Each
        /// variable whose name matches a public property of the selected item gets that property's
        /// value. For example, a variable named Number takes SelectedItem.Number.
        /// </summary>
        public virtual void SetParameters(StiReport report)
        {
            if (ShowReportPeriod(report))
                return;
            // SelectedItem is read by name on the runtime type, so a derived view model must
            // declare it for this lookup to find it. A null selection leaves every variable at its
            // template default.
            object sel = GetType().GetProperty(SelectedItemConstant).GetValue(this);
            if (sel == null)
            {
                return;
            }
            foreach (Stimulsoft.Report.Dictionary.StiVariable rep in report.Dictionary.Variables)
            {
                PropertyInfo p = sel.GetType().GetProperty(rep.Name);
                dynamic o = null;
                if (p != null)
                {
                    o = p.GetValue(sel);
                }

                // Null property values are not written, so the template's default value for that
                // variable stays in place.
                if (o != null)
                {
                    report.Dictionary.Variables[rep.Name].ValueObject = o;
                }
            }
        }

        /// <summary>
        /// Queues the load at Background priority and returns before any data is read, so callers
        /// that raise notifications right after this run ahead of the load. The flag blocks
        /// overlapping queued loads, and StopRefresh blocks loading altogether.
        /// </summary>
        public virtual void LoadViewModel()
        {
            if (loadingData || StopRefresh)
            {
                return;
            }

            loadingData = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    PrepareDocuware();
                    // Reports and data share one context, which is disposed when this block ends.
                    // LoadData must therefore fully load whatever it needs before returning.
                    using (var db = new WellaVoDbContext())
                    {
                        LoadReports(db);
                        LoadData(db);
                    }
                }
                finally
                {
                    // The flag is reset when the load ends, whether it finished normally or not.
                    loadingData = false;
                }
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Overridable hook that runs on the dispatcher before the database context is created. It
        /// does nothing here.
        /// </summary>
        protected virtual void PrepareDocuware()
        {
        }


        public virtual void ResetViewModel()
        {
        }

        /// <summary>
        /// Overridable hook where a derived pane reads its data from the context LoadViewModel
        /// opened. It does nothing here.
        /// </summary>
        protected virtual void LoadData(WellaVoDbContext context)
        {
        }

        public virtual void OnKeyUpCommand(KeyEventArgs e)
        {
        }

        public virtual void CheckForMandatoryData()
        {
        }

        /// <summary>
        /// Shows the queued messages at most once until IsNotificationShown is reset, and does
        /// nothing when the list is empty. Showing, setting the flag and clearing the list happen
        /// together in one dispatcher callback.
        /// </summary>
        public virtual void CheckForNotifications()
        {
            if (IsNotificationShown)
            {
                return;
            }

            if (!NotificationMessages.Any())
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                NotificationService.ShowNotification(NotificationMessages, "NotificationInvalidData", "InvalidData");
                IsNotificationShown = true;
                NotificationMessages.Clear();
            }), DispatcherPriority.Normal);

        }

        /// <summary>
        /// Lists the reports linked to a context whose name equals this instance's runtime type
        /// name, so each derived view model sees its own set, sorted by report name. The whole
        /// ReportContextLink set is loaded into the local cache first, and the filter then runs in
        /// memory over it.
        /// </summary>
        protected void LoadReports(WellaVoDbContext db)
        {
            Reports = new ObservableCollection<Report>();

            db.ReportContextLink.Load();
            var link = db.ReportContextLink.Local.Where(x => x.ReportContext.Name == GetType().Name).OrderBy(x => x.Report.Name);
            foreach (ReportContextLink report in link)
            {
                Reports.Add(report.Report);
            }

            OnPropertyChanged(() => Reports);
        }

        #region Report context form

        private void ReportContextForm()
        {
            // The form types are resolved by assembly-qualified name at run time. If
            // WellaVo.Reporting cannot be loaded, Type.GetType returns null and CreateInstance
            // throws.
            dynamic form = Activator.CreateInstance(Type.GetType("WellaVo.Reporting.ReportContextForm, WellaVo.Reporting"));
            dynamic model = Activator.CreateInstance(Type.GetType("WellaVo.Reporting.ReportContextFormViewModel, WellaVo.Reporting"));

            form.Owner = Application.Current.Windows[0];
            form.ViewModel = model;
            // The form receives this view model as its only parameter and its own new context,
            // separate from any context LoadViewModel uses. InitModel is called only after both
            // are set.
            form.ViewModel.Parameters = new object[] { this };
            form.ViewModel.DbContext = new WellaVoDbContext();
            form.ViewModel.InitModel();

            form.ShowDialog();
        }

        #endregion

        /// <summary>
        /// Lists candidate (path, text, type) triples for the search. The input is classified once,
        /// in this order: int, then the exact dd.hh.mm time span, then DateTime with
        /// current-culture parsing, then decimal. Properties of the matching type are listed first.
        /// Every string property follows, and then properties of reference and collection members.
        /// For text that parses as none of these types, only string paths are produced.
        /// </summary>
        private List<Tuple<string, string, Type>> SearchTextProcess(string input, Type gridBindingType)
        {
            if (string.IsNullOrWhiteSpace(input) || gridBindingType == null)
            {
                return null;
            }

            int intValue;
            decimal decimalValue;
            DateTime dateTimeValue;
            TimeSpan timespanValue;
            var retVal = new List<Tuple<string, string, Type>>();
            PropertyInfo[] properties = gridBindingType.GetProperties();

            Type rangeValType = null, doubleValType = null, rangeValNullable = null, doubleNullable = null;
            // Order matters. Whole numbers such as 42 stop at int, so they never match decimal or
            // double columns, and a dd.hh.mm value is tried as a time span before any date
            // parsing.
            if (int.TryParse(input, out intValue))
            {
                rangeValType = typeof(int);
                rangeValNullable = typeof(int?);
            }
            else if (TimeSpan.TryParseExact(input, "dd\\.hh\\.mm", CultureInfo.InvariantCulture, out timespanValue))
            {
                rangeValType = typeof(TimeSpan);
                rangeValNullable = typeof(TimeSpan?);
            }
            else if (DateTime.TryParse(input, out dateTimeValue))
            {
                rangeValType = typeof(DateTime);
                rangeValNullable = typeof(DateTime?);
            }
            else if (decimal.TryParse(input, NumberStyles.Any, CultureInfo.CurrentCulture, out decimalValue))
            {
                rangeValType = typeof(decimal);
                rangeValNullable = typeof(decimal?);
                doubleValType = typeof(double);
                doubleNullable = typeof(double?);
                // The decimal text is rewritten in its current-culture form. For example,
                // 1,000.50, when it parses only as a decimal, is passed on as 1000.50, which
                // GetExpression parses again for both decimal and double columns.
                input = decimalValue.ToString(CultureInfo.CurrentCulture);
            }

            if (rangeValType != null)
            {
                foreach (PropertyInfo pp in properties)
                {
                    if (pp.PropertyType == rangeValType || pp.PropertyType == doubleValType ||
                        pp.PropertyType == rangeValNullable || pp.PropertyType == doubleNullable)
                    {
                        if (!SkipProperty(pp))
                        {
                            retVal.Add(new Tuple<string, string, Type>(pp.Name, input, pp.PropertyType));
                        }
                    }
                }
            }

            // String properties are always candidates, so a numeric or date search also runs a
            // Contains on every string column that is visible in the grid.
            foreach (PropertyInfo pp in properties)
            {
                if (pp.PropertyType == typeof(string) && !SkipProperty(pp))
                {
                    retVal.Add(new Tuple<string, string, Type>(pp.Name, input, typeof(string)));
                }
            }

            foreach (PropertyInfo pp in properties)
            {
                // Collection properties are matched through non-generic ICollection,
                // ICollection<T> or a property typed exactly as ICollection<T>. Only those with a
                // single generic argument go on; the others are skipped. The collection property
                // itself is not passed through SkipProperty.
                if (pp.PropertyType.GetInterface("ICollection") != null
                    || pp.PropertyType.GetInterface("ICollection`1") != null
                    || (pp.PropertyType.IsGenericType && pp.PropertyType.GetGenericTypeDefinition() == typeof(ICollection<>)))
                {
                    Type[] p = pp.PropertyType.GetGenericArguments();
                    if (p == null || p.Length != 1)
                    {
                        continue;
                    }
                    Type type = p[0];

                    SelectProperties(rangeValType, doubleValType, rangeValNullable, doubleNullable, input, type, retVal,
                        true, null, gridBindingType, pp);
                }
                else if (!pp.PropertyType.IsValueType && pp.PropertyType != typeof(string) && !SkipProperty(pp))
                {
                    // Non-string reference properties such as Customer contribute paths like
                    // Customer.Name one level down. Value types and strings were handled above.
                    SelectProperties(rangeValType, doubleValType, rangeValNullable, doubleNullable, input, null, retVal,
                        false, null, gridBindingType, pp);
                }
            }

            return retVal;
        }
        /// <summary>
        /// Adds candidates from the members of one reference or collection property. For a
        /// collection Items the prefix becomes Items[], giving paths such as Items[].Name. For a
        /// reference Customer it gives Customer.Name. With arrayName set, the prefix becomes
        /// arrayName.Property, so Items[] with Article gives Items[].Article.Name.
        /// </summary>
        private void SelectProperties(Type vType, Type doubleValType, Type nullable, Type doubleNullable, string value, Type pType,
            List<Tuple<string, string, Type>> output, bool isArrayElement,
            string arrayName, Type rootType, PropertyInfo pInfo)
        {
            // For collection elements the element type passed in supplies the members. For plain
            // references the property's own type does.
            PropertyInfo[] properties = (pType != null) ? pType.GetProperties() : pInfo.PropertyType.GetProperties();

            string pName = null;
            if (!string.IsNullOrWhiteSpace(arrayName))
            {
                pName = arrayName + "." + pInfo.Name;
            }
            else
            {
                pName = pInfo.Name + (isArrayElement ? "[]" : string.Empty);
            }

            if (vType != null)
            {
                foreach (PropertyInfo p in properties)
                {
                    if (p.PropertyType == vType || p.PropertyType == doubleValType || p.PropertyType == doubleNullable ||
                        p.PropertyType == nullable)
                    {
                        if (!SkipProperty(p))
                        {
                            output.Add(new Tuple<string, string, Type>(pName + "." + p.Name, value, p.PropertyType));
                        }
                    }
                }
            }

            for (int iterator = 0; iterator < properties.Length; iterator++)
            {
                if (properties[iterator].PropertyType == typeof(string) && !SkipProperty(properties[iterator]))
                {
                    output.Add(new Tuple<string, string, Type>(pName + "." + properties[iterator].Name, value,
                        typeof(string)));
                }
            }

            // Goes one more level only below collection elements, because the recursive call
            // passes isArrayElement false. The root type is skipped so a back-reference to the
            // searched entity does not list its own properties again.
            foreach (PropertyInfo p in properties)
            {
                if (!p.PropertyType.IsValueType && p.PropertyType != rootType && !SkipProperty(p) && isArrayElement)
                {
                    SelectProperties(vType, doubleValType, nullable, doubleNullable, value, null, output, false, pName, rootType, p);
                }
            }
        }

        /// <summary>
        /// Leaves out properties named Error, ModifyUser or ModifyDate, properties marked
        /// NotMapped, indexers and any name ending in Id, case-insensitive, except RfId. For
        /// example, CustomerId and Paid are both excluded by the Id rule, while RfId stays.
        /// </summary>
        private bool SkipProperty(PropertyInfo prop)
        {
            return string.Compare(prop.Name, "Error", true) == 0
                   || string.Compare(prop.Name, "ModifyUser", true) == 0
                   || string.Compare(prop.Name, "ModifyDate", true) == 0
                   || prop.GetCustomAttribute<NotMappedAttribute>() != null
                   || (prop.GetIndexParameters()?.Any() ?? false)
                   || (prop.Name.EndsWith("Id", StringComparison.OrdinalIgnoreCase) && string.Compare(prop.Name, "RfId", true) != 0);
        }

        #region Period filter commands

        /// <summary>
        /// Switches to period mode and reloads. The setters already notify on change, and the
        /// explicit notifications raise both properties again even when their values did not
        /// change.
        /// </summary>
        protected void OnPeriodCommand()
        {
            SearchChecked = false;
            PeriodChecked = true;
            OnPropertyChanged(() => SearchChecked);
            OnPropertyChanged(() => PeriodChecked);
            LoadViewModel();
        }

        protected void OnSearchCommand()
        {
            SearchChecked = true;
            PeriodChecked = false;
            OnPropertyChanged(() => SearchChecked);
            OnPropertyChanged(() => PeriodChecked);
            LoadViewModel();
        }

        /// <summary>
        /// Month, Week and Day keep StartDate and set endDate one second before the same time one
        /// month, seven days or one day later. For example, a start at midnight on the 15th gives
        /// an end at 23:59:59 on the 14th of the next month. These handlers read StartDate.Value,
        /// which their can-execute guarantees. The toggles are raised after LoadViewModel has only
        /// queued the load.
        /// </summary>
        protected void OnMonthCommand()
        {
            DayChecked = WeekChecked = false;
            MonthChecked = true;
            endDate = StartDate.Value.AddMonths(1).AddSeconds(-1);
            LoadViewModel();
            OnPropertyChanged(() => DayChecked);
            OnPropertyChanged(() => WeekChecked);
            OnPropertyChanged(() => MonthChecked);
        }

        protected void OnWeekCommand()
        {
            DayChecked = MonthChecked = false;
            WeekChecked = true;
            endDate = StartDate.Value.AddDays(7).AddSeconds(-1);
            LoadViewModel();
            OnPropertyChanged(() => DayChecked);
            OnPropertyChanged(() => WeekChecked);
            OnPropertyChanged(() => MonthChecked);
        }

        protected void OnDayCommand()
        {
            MonthChecked = WeekChecked = false;
            DayChecked = true;
            endDate = StartDate.Value.AddDays(1).AddSeconds(-1);
            LoadViewModel();
            OnPropertyChanged(() => DayChecked);
            OnPropertyChanged(() => WeekChecked);
            OnPropertyChanged(() => MonthChecked);
        }

        /// <summary>
        /// Shifts StartDate back by one unit of the checked granularity and rebuilds endDate from
        /// the new start. AddMonths clamps to month end, so moving back from the 31st into a 30-day
        /// month lands on the 30th, and later moves keep the 30th.
        /// </summary>
        protected void OnMoveBackCommand()
        {
            if (DayChecked.HasValue && DayChecked.Value)
            {
                StartDate = StartDate.Value.AddDays(-1);
                endDate = StartDate.Value.AddDays(1).AddSeconds(-1);
            }
            else if (WeekChecked.HasValue && WeekChecked.Value)
            {
                StartDate = StartDate.Value.AddDays(-7);
                endDate = StartDate.Value.AddDays(7).AddSeconds(-1);
            }
            else if (MonthChecked.HasValue && MonthChecked.Value)
            {
                StartDate = StartDate.Value.AddMonths(-1);
                endDate = StartDate.Value.AddMonths(1).AddSeconds(-1);
            }
            LoadViewModel();
            OnPropertyChanged(() => StartDate);
        }

        /// <summary>
        /// Forward counterpart of OnMoveBackCommand with the same rules. Setting StartDate first
        /// matters, because endDate is derived from the already shifted value.
        /// </summary>
        protected void OnMoveNextCommand()
        {
            if (DayChecked.HasValue && DayChecked.Value)
            {
                StartDate = StartDate.Value.AddDays(1);
                endDate = StartDate.Value.AddDays(1).AddSeconds(-1);
            }
            else if (WeekChecked.HasValue && WeekChecked.Value)
            {
                StartDate = StartDate.Value.AddDays(7);
                endDate = StartDate.Value.AddDays(7).AddSeconds(-1);
            }
            else if (MonthChecked.HasValue && MonthChecked.Value)
            {
                StartDate = StartDate.Value.AddMonths(1);
                endDate = StartDate.Value.AddMonths(1).AddSeconds(-1);
            }

            LoadViewModel();
            OnPropertyChanged(() => StartDate);
        }

        #endregion

        /// <summary>
        /// Starts the window on the first of the current month. The last-day endDate set here is
        /// then replaced by OnMonthCommand with 23:59:59 on the month's last day, and
        /// OnMonthCommand also switches the toggles to month and reloads.
        /// </summary>
        protected void SetMonthFilter()
        {
            StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            int days = DateTime.DaysInMonth(StartDate.Value.Year, StartDate.Value.Month);
            endDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, days);
            OnMonthCommand();
            OnPropertyChanged(() => StartDate);
        }

        #region sendDocument

        /// <summary>
        /// Sends the chosen reports for one item. A VehicleDetail asks for recipients in a dialog
        /// and stops on an empty choice. Any other item sends to the company read from it. The
        /// report choice is passed by ref, so when sending several items the dialog appears for the
        /// first one and later items reuse the same reports. If the dialog returns null, nothing is
        /// sent and the next item asks again.
        /// </summary>
        protected virtual void SendDocument(object selectedItem, ref IEnumerable<Report> selectedReports)
        {
            ICollection<Company> recipients = new List<Company>();
            if (selectedItem is VehicleDetail)
            {
                recipients = GetClientsToSend();
                if (!recipients.Any())
                {
                    return;
                }
            }
            else
            {
                Company buyer = GetCompanyFromItem(selectedItem);

                recipients.Add(buyer);
            }

            if (selectedReports == null)
            {
                selectedReports = GetReportsToSend();
            }

            if (selectedReports == null)
            {
                return;
            }

            SendDocumentAction.Send(selectedItem, selectedReports, recipients);
        }

        /// <summary>
        /// SelectedItems wins when it is non-null: an empty collection ends the command there
        /// without falling back to SelectedItem. Each selected item is sent in turn and shares one
        /// report choice through the ref variable.
        /// </summary>
        protected virtual void OnSendDocumentCommand()
        {
            IEnumerable<Report> selectedReports = null;
            object sendItems = GetType().GetProperty(SelectedItemsConstant).GetValue(this);
            if (sendItems != null)
            {
                ObservableCollection<object> items = sendItems as ObservableCollection<object>;
                if (items == null || items.Count == 0)
                {
                    return;
                }

                foreach (object selectedItem in items)
                {
                    SendDocument(selectedItem, ref selectedReports);
                }
            }
            else
            {
                object selectedItem = GetType().GetProperty(SelectedItemConstant).GetValue(this);
                if (selectedItem == null)
                {
                    return;
                }

                SendDocument(selectedItem, ref selectedReports);
            }

        }

        /// <summary>
        /// Opens the send-document dialog modally with this view model's type name as its
        /// parameter, so the offered reports can depend on the pane. The result is read after the
        /// dialog closes and may be null.
        /// </summary>
        protected IEnumerable<Report> GetReportsToSend()
        {
            dynamic form = Activator.CreateInstance(Type.GetType("WellaVo.Reporting.SendDocumentForm, WellaVo.Reporting"));
            dynamic model = Activator.CreateInstance(Type.GetType("WellaVo.Reporting.SendDocumentFormViewModel, WellaVo.Reporting"));

            form.Owner = Application.Current.Windows[0];
            form.ViewModel = model;
            form.ViewModel.Parameters = new object[] { GetType().Name };
            form.ViewModel.DbContext = new WellaVoDbContext();
            form.ViewModel.InitModel();
            form.ShowDialog();
            return form.ViewModel.ReturnResult;
        }

        /// <summary>
        /// Shows the client picker modally with its own new context and copies its result into a
        /// list. An empty list makes SendDocument skip the item.
        /// </summary>
        protected ICollection<Company> GetClientsToSend()
        {
            var form = new SelectClientsForm();
            form.Owner = Application.Current.Windows[0];
            form.ViewModel = new SelectClientsFormViewModel();
            form.ViewModel.DbContext = new WellaVoDbContext();
            form.ViewModel.InitModel();
            form.ShowDialog();
            return form.ViewModel.ReturnResult.ToList();
        }

        /// <summary>
        /// Read through dynamic, so the item's runtime type must have a Seller member when it is a
        /// CreditNote and a Buyer member otherwise.
        /// </summary>
        private static Company GetCompanyFromItem(object selectedItem)
        {
            dynamic item = selectedItem;
            var buyer = (Company)(selectedItem is CreditNote ? item.Seller : item.Buyer);
            return buyer;
        }

        #endregion

        /// <summary>
        /// Makes b match a while keeping b's instances. Items present in both get a's values copied
        /// onto b's instance with ValueInjecter, items not in a are removed, and items only in a
        /// are added at the end. For example, a = [1,2,4] and b = [1,2,3] gives b = [1,2,4], with 1
        /// and 2 updated in place. Matching uses T's Equals, so T's equality defines which items
        /// correspond.
        /// </summary>
        protected void MergeLeftToRight<T>(ObservableCollection<T> a, ObservableCollection<T> b) where T : class
        {
            if (b == null)
            {
                b = new ObservableCollection<T>();
            }
            var aFilter = new List<T>(b.Count);

            for (int i = 0; i < a.Count; i++)
            {
                if (!b.Contains(a[i]))
                {
                    aFilter.Add(a[i]);
                    continue;
                }
                for (var _i = 0; _i < b.Count; _i++)
                {
                    if (!a[i].Equals(b[_i]))
                        continue;
                    b[_i].InjectFrom(a[i]);
                    break;
                }
            }

            // The index advances only when nothing was removed, because RemoveAt shifts the
            // following items down into the current slot.
            for (int i = 0; i < b.Count;)
            {
                if (!a.Contains(b[i]))
                {
                    b.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            foreach (T item in aFilter)
            {
                b.Add(item);
            }
        }

        /// <summary>
        /// Detaches itself so it handles only the navigation OnShowDocuWareCommand started, then
        /// clears IsLoading. If a newer request arrived during the load, LastUri holds its URL and
        /// the browser goes there. That navigation attaches no handler, so IsLoading stays false.
        /// </summary>
        protected void Web_LoadCompleted(object sender, NavigationEventArgs e)
        {
            var wb = sender as WebBrowser;

            if (wb != null)
            {
                wb.LoadCompleted -= Web_LoadCompleted;
            }
            IsLoading = false;

            if (!string.IsNullOrEmpty(LastUri))
            {
                wb.Navigate(LastUri);
            }
        }

        /// <summary>
        /// Shows a blank page when there are no search texts, no browser or no module name. While a
        /// load is running, a new request only records its URL in LastUri for Web_LoadCompleted to
        /// pick up.
        /// </summary>
        [CommandSecurity]
        protected virtual void OnShowDocuWareCommand(WebBrowser web)
        {
            if (DocuWareSearchTextsList == null || DocuWareSearchTextsList.Count == 0 || web == null || string.IsNullOrWhiteSpace(ModuleName))
            {
                web?.Navigate("about:blank");
                return;
            }
            if (IsLoading)
            {
                LastUri = DocuwareConnectionHelper.NavigateWebBrowserToIntegrationUrl(DocuWareSearchTextsList, ModuleName, false, ValteMexSettings.DocuwareOrganisationName, ValteMexSettings.DocuwarePassphrase);
                return;
            }
            IsLoading = true;
            LastUri = null;

            string uri = DocuwareConnectionHelper.NavigateWebBrowserToIntegrationUrl(DocuWareSearchTextsList, ModuleName, false, ValteMexSettings.DocuwareOrganisationName, ValteMexSettings.DocuwarePassphrase);
            // The load-completed handler is attached only for a real URL. For about:blank
            // IsLoading is cleared at once, so a later request is not treated as arriving
            // mid-load.
            if (string.Compare("about:blank", uri) != 0)
            {
                web.LoadCompleted += Web_LoadCompleted;
            }
            else
            {
                IsLoading = false;
            }

            web.Navigate(uri);
        }

        #endregion

        #region Private fields
        /// <summary>
        /// The query window shared with derived classes. The constructor and the period and move
        /// commands keep endDate one second before the end of the chosen day, week or month.
        /// </summary>
        protected DateTime? startDate, endDate;
        private ObservableCollection<object> _selectedItems;
        private bool _receivingData;
        private bool _isReportVisible;
        private bool _hasInitialReceipt;
        private string _moduleName;

        #region DocuWare
        private ICommand _cancelCommand;
        private string _docuWareUrl;
        private bool _isLoading;

        #endregion

        /// <summary>
        /// Looked up once when the instance is created, so it keeps the language that was active at
        /// construction.
        /// </summary>
        private readonly string sendDocumentMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SendingDocumentMessage", (IValueConverter)null, null);
        private ICommand _addCommand;
        private ICommand _editCommand;
        private ICommand _deleteCommand;
        private ICommand _reportCommand;
        private DelegateCommand _printCommand;
        private DelegateCommand _generateCommand;
        private DelegateCommand _copyCommand;
        private DelegateCommand _refreshCommand;
        private DelegateCommand _registerCommandsCommand;
        private DelegateCommand<WebBrowser> _showDocuWareCommand;
        private DelegateCommand _refreshWebBrowserCommand;
        private DelegateCommand _uploadToDocuWareCommand;
        private DelegateCommand<KeyEventArgs> _keyUpCommand;
        private string _generateButtonText;
        private ICommand _reportExecuteCommand;
        private RadGridView _gridView;
        private string _groupBy;
        private bool _showRoute;
        private bool _registerCommandsVisibility;
        private Report _selectedReportItem;
        private DelegateCommand _dayCommand;
        private DelegateCommand _weekCommand;
        private DelegateCommand _monthCommand;
        private DelegateCommand _searchCommand;
        private DelegateCommand _periodCommand;
        private DelegateCommand _filterCareGiversCommand;
        private DelegateCommand _filterCareRecipientCommand;
        private DelegateCommand _findRoute;
        private DelegateCommand _clearRoute;
        private DelegateCommand _filterInternalTelematicsCommand;
        private DelegateCommand _AddPoint;
        private DelegateCommand _warehouseIssueNoteCommand;
        private bool? _dayChecked;
        private bool? _weekChecked;
        private bool? _monthChecked;
        private bool? _periodChecked;
        private bool? _searchChecked;
        private bool _isFilterButtonsEnable;
        private Expression _searchLambdaExpression;
        private bool? _allFilter;
        private DelegateCommand _moveBackCommand;
        private DelegateCommand _moveNextCommand;
        private List<string> _docuWareSearchTextsList;
        private bool? _openInvoicesFilter;
        private bool? _openCreditNoteFilter;
        private DelegateCommand _hasOpenInvoicesCommand;
        private DelegateCommand _hasOpenCreditNoteCommand;
        private DelegateCommand _allFilterCommand;
        private DelegateCommand<string> _viewFilterChangeCommand;
        private ICommand _sendDocumentCommand;
        private string _searchFilterText;
        private bool _styletronicChecked = false;
        private bool _idemChecked = false;
        private bool _transAM = false;
        private bool _cashDeskChecked = false;
        private DelegateCommand _generateInvoiceCommand;
        private List<string> _providers;
        /// <summary>
        /// Starts as true, unlike the other filter flags, which start false.
        /// </summary>
        private bool _openChecked = true;
        private bool _uninvoiceChecked;
        private string _selectedProvider;
        private bool _allChecked;
        private bool? _isGrouping;
        private ObservableCollection<Report> _reports;
        private DelegateCommand _generateOfferCommand;
        /// <summary>
        /// Starts as true, so IsFilterEnable is on until something turns it off.
        /// </summary>
        private bool isFilterEnable = true;
        private ICollection<string> _notificationMessages;
        private bool _isCheckedForMandatoryData;
        private bool _isNotificationShown;
        #endregion
    }
}
