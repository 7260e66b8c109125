/*
 * Drives a dispatch pane that shows transports on a calendar and splits parcels into unassigned
 * and assigned lists, with commands to assign, edit and release parcels and to add, edit and
 * delete transports. LoadData fills the collections from a database context. Each command opens a
 * modal form or a confirmation, then reloads the pane and reselects the row it worked on by id.
 * The date range is held as StartDate plus a selected period: the day, week and month commands and
 * the back and next moves change one of them, then call SetEndDate to recompute EndDate and the
 * visible range. Selection setters raise CanExecuteChanged on the commands that depend on them, so
 * those commands must exist before any selection is set.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;
// ReSharper disable InconsistentNaming

namespace WellaVo.Transport
{
    /// <summary>
    /// Exported to MEF as one shared instance, so every importer in the same container sees the
    /// same pane state, selection and date range.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DispositionPaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Entity name passed to both number series checks and inserted into both notification
        /// texts.
        /// </summary>
        private const string NrSeriesEntityName = "Transport";
        /// <summary>
        /// Both texts are looked up once, when the instance is created, and are later used as
        /// format strings with the entity name as the only argument.
        /// </summary>
        private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");


        /// <summary>
        /// Commands are created first because the selection setters call RaiseCanExecuteChanged on
        /// them. Each CanExecute predicate reads the current selection, so a command stays disabled
        /// until its matching row is picked.
        /// </summary>
        public DispositionPaneViewModel()
        {
            // Views
            DayCommand = new DelegateCommand(OnDayDispositionPaneCommand);
            WeekCommand = new DelegateCommand(OnWeekDispositionPaneCommand);
            MonthCommand = new DelegateCommand(OnMonthDispositionPaneCommand);


            // Transport
            AllocatedParcelCommand = new DelegateCommand(OnAssignTransportCommand, () => SelectedIdleParcel != null);
            // Edit and release both act on the selected assigned parcel, so both test
            // SelectedParcel and are refreshed together in its setter.
            AllocatedParcelEditCommand = new DelegateCommand(OnAllocatedParcelEditCommand, () => SelectedParcel != null); 
            DeallocatedParcelCommand = new DelegateCommand(OnRemoveTransportCommand, () => SelectedParcel != null);
            AddTransportCommand = new DelegateCommand(OnAddTransportCommand);
            // Edit and delete need a selected transport. Add opens an empty form and has no
            // condition.
            EditTransportCommand = new DelegateCommand(OnEditTransportCommand, () => SelectedTransport != null);
            DeleteTransportCommand = new DelegateCommand(OnDeleteTransportCommand, () => SelectedTransport != null);


            // Move
            MoveBackCommand = new DelegateCommand(OnMoveBackDispositionPaneCommand);
            MoveNextCommand = new DelegateCommand(OnMoveNextDispositionPaneCommand);


            // Others
            DayChecked = false;
            MonthChecked = false;
            WeekChecked = true;
            // The pane opens on a seven-day week starting today; SetEndDate sets the visible range.
            StartDate = DateTime.Today;
            EndDate = DateTime.Today.AddDays(7);
            // selectedPeriod must be set before SetEndDate runs, because with its default None the
            // switch there leaves EndDate as it is. Here Week gives EndDate = today + 7, the same
            // value assigned just above.
            selectedPeriod = Period.Week;
            SetEndDate();

            // The backing field starts null, so this assignment passes the equality check and
            // explicitly sets GroupBy to null.
            IsGrouping = false;
        }

        // Calendar
        public SelectionRange<DateTime> VisiblePeriod
        {
            get => visiblePeriod;
            set => SetProperty(ref visiblePeriod, value);
        }


        /// <summary>
        /// Midnight of StartDate. It is set only by SetEndDate, which drops the time of day.
        /// </summary>
        public DateTime VisibleStart
        {
            get => visibleStart;
            set
            {
                if (Equals(visibleStart, value)) return;
                visibleStart = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Midnight of EndDate, set together with VisibleStart in SetEndDate.
        /// </summary>
        public DateTime VisibleEnd
        {
            get => visibleEnd;
            set
            {
                if (Equals(visibleEnd, value)) return;
                visibleEnd = value;
                OnPropertyChanged();
            }
        }


        // Dispatch
        public DelegateCommand AllocatedParcelCommand
        {
            get => allocatedParcelCommand;
            set
            {
                if (Equals(allocatedParcelCommand, value)) return;
                allocatedParcelCommand = value;
                OnPropertyChanged();
            }
        }


        public DelegateCommand AllocatedParcelEditCommand
        {
            get => allocatedParcelEditCommand;
            set
            {
                if (Equals(allocatedParcelEditCommand, value)) return;
                allocatedParcelEditCommand = value;
                OnPropertyChanged();
            }
        }


        public DelegateCommand DeallocatedParcelCommand
        {
            get => deallocatedParcelCommand;
            set
            {
                if (Equals(deallocatedParcelCommand, value)) return;
                deallocatedParcelCommand = value;
                OnPropertyChanged();
            }
        }


        public DelegateCommand AddTransportCommand
        {
            get => addTransportCommand;
            set
            {
                if (Equals(addTransportCommand, value)) return;
                addTransportCommand = value;
                OnPropertyChanged();
            }
        }


        public DelegateCommand EditTransportCommand
        {
            get => editTransportCommand;
            set
            {
                if (Equals(editTransportCommand, value))
                    return;
                editTransportCommand = value;
                OnPropertyChanged();
            }
        }


        public DelegateCommand DeleteTransportCommand
        {
            get => deleteTransportCommand;
            set
            {
                if (Equals(deleteTransportCommand, value)) return;
                deleteTransportCommand = value;
                OnPropertyChanged();
            }
        }


        public int? TransportId
        {
            get => transportId;
            set
            {
                if (Equals(transportId, value)) return;
                transportId = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Selected row of the unassigned list. The assign command can run only while it is set.
        /// </summary>
        public ParcelDetail SelectedIdleParcel
        {
            get => selectedIdleParcel;
            set
            {
                if (Equals(selectedIdleParcel, value)) return;
                SetProperty(ref selectedIdleParcel, value);
                AllocatedParcelCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// true groups by the PlateNumber column and false clears grouping. A null value is stored
        /// but leaves GroupBy unchanged.
        /// </summary>
        public override bool? IsGrouping
        {
            get => isGrouping;
            set
            {
                if (Equals(isGrouping, value)) return;
                 SetProperty(ref isGrouping, value);
                if(value != null && value.Value)
                    GroupBy = "PlateNumber";
                else if (value != null && !value.Value)
                    GroupBy = null;
            }
        }


        /// <summary>
        /// The period commands set the day, week and month flags together so that exactly one is
        /// true. These setters do not enforce that themselves.
        /// </summary>
        public override bool? MonthChecked
        {
            get => monthChecked;
            set
            {
                if (Equals(monthChecked, value)) return;
                monthChecked = value;
                OnPropertyChanged();
            }
        }


        public override bool? DayChecked
        {
            get => dayChecked;
            set
            {
                if (Equals(dayChecked, value)) return;
                dayChecked = value;
                OnPropertyChanged();
            }
        }


        public override bool? WeekChecked
        {
            get => weekChecked;
            set
            {
                if (Equals(weekChecked, value)) return;
                weekChecked = value;
                OnPropertyChanged();
            }
        }


        public override string GroupBy
        {
            get => groupBy;
            set
            {
                if (Equals(groupBy, value)) return;
                groupBy = value;
                OnPropertyChanged();
            }
        }


        public override DateTime? StartDate => startDate;


        /// <summary>
        /// End of the range: one day, seven days or one calendar month after StartDate, recomputed
        /// by SetEndDate.
        /// </summary>
        public DateTime EndDate
        {
            get => endDate;
            set
            {
                if (Equals(endDate, value)) return;
                endDate = value;
                OnPropertyChanged();
            }
        }


        public DateTime VisibleStartDate
        {
            get => visibleStartDate;
            set
            {
                if (Equals(visibleStartDate, value)) return;
                visibleStartDate = value;
                OnPropertyChanged();
            }
        }


        public DateTime VisibleEndDate
        {
            get => visibleEndDate;
            set
            {
                if (Equals(visibleEndDate, value)) return;
                visibleEndDate = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Parcels with no TransportId, rebuilt on each LoadData.
        /// </summary>
        public ObservableCollection<ParcelDetail> IdleParcelDetail
        {
            get => idleParcelDetail;
            set
            {
                if (Equals(idleParcelDetail, value)) return;
                idleParcelDetail = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Parcels that have a TransportId. Together with the idle list, every loaded parcel
        /// appears exactly once.
        /// </summary>
        public ObservableCollection<ParcelDetail> AllocatedParcelDetail
        {
            get => allocatedParcelDetail;
            set
            {
                if (Equals(allocatedParcelDetail, value)) return;
                allocatedParcelDetail = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Transport is bound to the context's live Local collection, while this is a separate copy
        /// taken at load time. SelectTransportRow looks rows up in this copy.
        /// </summary>
        public ObservableCollection<DispoViewDetail> TransportTimeline
        {
            get => transportTimeline;
            set
            {
                if (Equals(transportTimeline, value)) return;
                transportTimeline = value;
                OnPropertyChanged();
            }
        }


        public ObservableCollection<DispoViewDetail> Transport
        {
            get => transport;
            set
            {
                if (Equals(transport, value)) return;
                transport = value;
                OnPropertyChanged();
            }
        }


        public ObservableCollection<DriverTransportDetail> DriverTransportDetail
        {
            get => driverTransportDetail;
            set
            {
                if (Equals(driverTransportDetail, value)) return;
                driverTransportDetail = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Selecting a transport moves the calendar: a row with a start date becomes the new
        /// StartDate, and the range is recomputed for the current period. Setting null keeps both
        /// the dates and TransportId.
        /// </summary>
        public DispoViewDetail SelectedTransport
        {
            get => selectedTransport;
            set
            {
                if (Equals(selectedTransport, value)) return;
                SetProperty(ref selectedTransport, value);

                if (value != null)
                {
                    // Clearing the id first lets the next assignment pass the equality check. A
                    // change notification is then raised even when the same transport id is
                    // selected again.
                    TransportId = null;
                    TransportId = selectedTransport.TransportId;
                    if(value.StartDate != null)
                    {
                        StartDate = value.StartDate;
                        SetEndDate();
                    }
                }

                // Also raised on deselection, when TransportId itself was not touched.
                OnPropertyChanged(() => TransportId);
                EditTransportCommand.RaiseCanExecuteChanged();
                DeleteTransportCommand.RaiseCanExecuteChanged();
            }
        }


        public ParcelDetail SelectedParcel
        {
            get => selectedParcel;
            set
            {
                if (Equals(selectedParcel, value)) return;
                SetProperty(ref selectedParcel, value);
                AllocatedParcelEditCommand.RaiseCanExecuteChanged();
                DeallocatedParcelCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Looked up again on each read rather than cached.
        /// </summary>
        public string Duration => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Duration");


        /// <summary>
        /// Each set is loaded into its context's Local view before being read, so the Where filters
        /// and copies run in memory over what was just loaded.
        /// </summary>
        protected override void LoadData(WellaVoDbContext context)
        {
            context.DispoViewDetail.Load();
            Transport = context.DispoViewDetail.Local;
            TransportTimeline = new ObservableCollection<DispoViewDetail>(context.DispoViewDetail.Local);


            context.ParcelDetail.Load();
            // The split is on TransportId alone: null means unassigned.
            IdleParcelDetail = new ObservableCollection<ParcelDetail>(context.ParcelDetail.Local.Where(x => !x.TransportId.HasValue));
            AllocatedParcelDetail = new ObservableCollection<ParcelDetail>(context.ParcelDetail.Local.Where(x => x.TransportId.HasValue));

            context.DriverTransportDetail.Load();
            DriverTransportDetail = context.DriverTransportDetail.Local;
            // Raised again even when a setter saw the same reference and skipped its own
            // notification.
            OnPropertyChanged(() => Transport);
            OnPropertyChanged(() => TransportTimeline);
            OnPropertyChanged(() => IdleParcelDetail);
            OnPropertyChanged(() => AllocatedParcelDetail);
        }


        /// <summary>
        /// Both checks run on one short-lived context, and both can add a message. For example, an
        /// expired series and no open series at once give two notifications.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            using (var ctx = new WellaVoDbContext())
            {
                if (WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.NumberSeriesHasExpired(ctx, NrSeriesEntityName))
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));
                if (!WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.HasOpenNumberSeries(ctx, NrSeriesEntityName))
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityName));
            }
        }


        /// <summary>
        /// Runs the same handler as the edit command, so a transport must already be selected.
        /// </summary>
        public void OpenTransportEditDialog() => OnEditTransportCommand();


        [CommandSecurity]
        public void OnMoveBackDispositionPaneCommand()
        {
            // -1 steps back one unit of the current period. MoveDates does the arithmetic.
            MoveDates(-1);
        }


        [CommandSecurity]
        public void OnMoveNextDispositionPaneCommand()
        {
            MoveDates(1);
        }


        /// <summary>
        /// Reads StartDate.Value, so StartDate must have a value. Example: Week with StartDate 10
        /// March 14:30 gives EndDate 17 March 14:30, VisibleStart 10 March 00:00 and VisibleEnd 17
        /// March 00:00, while VisiblePeriod keeps the times. Month from 31 January gives 28 or 29
        /// February, because AddMonths clamps to the last valid day. With Period.None, EndDate is
        /// unchanged but the visible values are still rebuilt.
        /// </summary>
        private void SetEndDate()
        {
            switch (selectedPeriod)
            {
                case Period.Day:
                    EndDate = StartDate.Value.AddDays(1);
                    break;
                case Period.Week:
                    EndDate = StartDate.Value.AddDays(7);
                    break;
                case Period.Month:
                    EndDate = StartDate.Value.AddMonths(1);
                    break;
            }

            VisibleStart = new DateTime(StartDate.Value.Year, StartDate.Value.Month, StartDate.Value.Day);
            VisibleEnd = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day);
            VisiblePeriod = new SelectionRange<DateTime>(StartDate.Value, EndDate);
        }


        [CommandSecurity]
        private void OnAssignTransportCommand()
        {
            // false: the parcel starts in the idle list, so it is looked up there after the
            // dialog.
            OnAllocateEditParcelCommand(SelectedIdleParcel, false);
        }


        [CommandSecurity]
        private void OnAllocatedParcelEditCommand()
        {
            OnAllocateEditParcelCommand(SelectedParcel, true);
        }


        /// <summary>
        /// Opens the parcel form in edit mode with the selected transport id, or 0 when no
        /// transport is selected. After the modal dialog closes, the pane reloads and the parcel is
        /// looked up by id in the list named by the flag. If the dialog moved it to the other list,
        /// nothing is found and that selection becomes null.
        /// </summary>
        private void OnAllocateEditParcelCommand(ParcelDetail parcel, bool allocated)
        {
            var selectedParcelId = parcel.ParcelId;

            var transportId = SelectedTransport != null ? SelectedTransport.TransportId : 0;
            var pf = new FormController<Parcel, DispositionForm>(selectedParcelId, DataAction.Edit, null, transportId);
            pf.ShowDialog();

            LoadViewModel();
            // An id of 0 has no row to reselect.
            if (selectedParcelId != 0)
                SelectParcelRow(selectedParcelId, allocated);
        }


        [CommandSecurity]
        private void OnRemoveTransportCommand()
        {
            // Set from the Closed callback. The test below reads it after Confirm returns.
            bool? dialogResult = null;
            RadWindow.Confirm(new DialogParameters
            {
                Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:YouWillDeallocatedParcel"),
                OkButtonContent = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Yes"),
                CancelButtonContent = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:No"),
                Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Warning"),
                Closed = (confirmDialog, eventArgs) => { dialogResult = eventArgs.DialogResult; }
            });
            // Only an explicit true result goes on to release the parcel. A false or null result
            // returns here.
            if (dialogResult != true) return;
            {
                // The id is copied before the reload, which replaces the collections the selected
                // row came from.
                var parcelId = SelectedParcel.ParcelId;
                var transportId = SelectedTransport != null ? SelectedTransport.TransportId : 0;

                using (var ctx = new WellaVoDbContext())
                {
                    // Loads only this parcel into the context and takes it from Local. Clearing
                    // its TransportId and saving moves it to the unassigned list on the next load.
                    ctx.Parcel.Where(x => x.Id == SelectedParcel.ParcelId).Load();
                    var parcel = ctx.Parcel.Local.SingleOrDefault(x => x.Id == SelectedParcel.ParcelId);
                    parcel.TransportId = null;
                    ctx.SaveChanges();
                }
                LoadViewModel();
                // false because the released parcel is now in the idle list.
                SelectParcelRow(parcelId, false);
            }
        }


        [CommandSecurity]
        private void OnDeleteTransportCommand()
        {
            // Nothing is reselected after the dialog, because the row may no longer exist once the
            // delete goes through.
            var selectedTransportId = SelectedTransport.TransportId;
            var tf = new FormController<WellaVo.Data.Models.Transport, TransportForm>(selectedTransportId, DataAction.Delete);

            tf.ShowDialog();
            LoadViewModel();
        }


        [CommandSecurity]
        private void OnEditTransportCommand()
        {
            var selectedTransportId = SelectedTransport.TransportId;
            // After editing, the same transport is reselected by id, which also moves StartDate to
            // its start date.
            var tf = new FormController<WellaVo.Data.Models.Transport, TransportForm>(selectedTransportId, DataAction.Edit);

            tf.ShowDialog();
            LoadViewModel();
            SelectTransportRow(selectedTransportId);
        }


        [CommandSecurity]
        private void OnAddTransportCommand()
        {
            // The previous selection is kept and restored after the add, since the new record's id
            // is not known here.
            var selectedTransport = SelectedTransport;
            var tf = new FormController<WellaVo.Data.Models.Transport, TransportForm>(0, DataAction.Add);                        
            tf.ShowDialog();
            LoadViewModel();
            if(selectedTransport != null) SelectTransportRow(selectedTransport.TransportId);
        }


        /// <summary>
        /// SingleOrDefault gives null when no row matches and throws if the id appears more than
        /// once.
        /// </summary>
        private void SelectTransportRow(int id) => SelectedTransport = TransportTimeline.SingleOrDefault(x => x.TransportId == id);


        /// <summary>
        /// The flag chooses both which list to search and which selection property receives the
        /// result.
        /// </summary>
        private void SelectParcelRow(int id, bool allocated)
        {
            if (!allocated)
                SelectedIdleParcel = IdleParcelDetail.SingleOrDefault(x => x.ParcelId == id);
            else
                SelectedParcel = AllocatedParcelDetail.SingleOrDefault(x => x.ParcelId == id);
        }


        /// <summary>
        /// sign is +1 or -1, as passed by the move commands. Week moves 7 days. Month uses
        /// AddMonths, so 31 March back one month gives 28 or 29 February, and forward again gives
        /// the 28th or 29th of March, not the 31st. Period.None leaves StartDate unchanged, but
        /// SetEndDate still runs.
        /// </summary>
        private void MoveDates(int sign)
        {
            switch (selectedPeriod)
            {
                case Period.Day:
                    StartDate = StartDate.Value.AddDays(sign);
                    break;
                case Period.Week:
                    StartDate = StartDate.Value.AddDays(7 * sign);
                    break;
                case Period.Month:
                    StartDate = StartDate.Value.AddMonths(sign);
                    break;
            }
            SetEndDate();
        }


        /// <summary>
        /// Sets the three flags so only Month is true, stores the period, then recomputes the range
        /// from the current StartDate without moving it.
        /// </summary>
        private void OnMonthDispositionPaneCommand()
        {
            DayChecked = false;
            WeekChecked = false;
            MonthChecked = true;
            selectedPeriod = Period.Month;
            SetEndDate();
        }


        private void OnWeekDispositionPaneCommand()
        {
            DayChecked = false;
            WeekChecked = true;
            MonthChecked = false;
            selectedPeriod = Period.Week;
            SetEndDate();
        }


        private void OnDayDispositionPaneCommand()
        {
            DayChecked = true; 
            WeekChecked = false;
            MonthChecked = false;
            selectedPeriod = Period.Day;
            SetEndDate();
        }


        // Calendar fields
        public SelectionRange<DateTime> visiblePeriod;
        private DateTime visibleStart;
        private DateTime visibleEnd;
        // Dispatch fields.
        private ParcelDetail selectedParcel;
        private ParcelDetail selectedIdleParcel;
        private DispoViewDetail selectedTransport;
        /// <summary>
        /// Drives SetEndDate and MoveDates. Its default is None until the constructor sets Week.
        /// </summary>
        private Period selectedPeriod;
        private bool? isGrouping;
        private DelegateCommand allocatedParcelCommand;
        private DelegateCommand allocatedParcelEditCommand;
        private DelegateCommand deallocatedParcelCommand;
        private DelegateCommand addTransportCommand;
        private DelegateCommand editTransportCommand;
        private DelegateCommand deleteTransportCommand;
        private int? transportId;
        private bool? monthChecked;
        private bool? dayChecked;
        private bool? weekChecked;
        private string groupBy;
        private DateTime endDate;
        private DateTime visibleStartDate;
        private DateTime visibleEndDate;
        private ObservableCollection<ParcelDetail> idleParcelDetail;
        private ObservableCollection<ParcelDetail> allocatedParcelDetail;
        private ObservableCollection<DispoViewDetail> transportTimeline;
        private ObservableCollection<DispoViewDetail> transport;
        private ObservableCollection<DriverTransportDetail> driverTransportDetail;


        /// <summary>
        /// Unit for the visible range and for each back or next step. None matches no case in
        /// either switch.
        /// </summary>
        public enum Period
        {
            None = 0,
            Day = 1,
            Week = 2,
            Month = 3
        };
    }
}
