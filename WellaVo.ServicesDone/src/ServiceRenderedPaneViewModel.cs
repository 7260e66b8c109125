/*
 * Shows service-rendered records in a grid pane and keeps the selection and the Edit and Delete
 * commands in step with what is loaded. LoadData picks one query from the period flag, the
 * All/credit-note/invoice flags and the date range, or from the typed search expression. It loads
 * the matching rows into the EF context and merges the context's Local set into the bound list.
 * The add, edit and delete commands open a modal form, then reload and try to reselect the row
 * that was selected before. The filter commands and the Enter key also trigger a reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.ResourceLoader;
using Microsoft.Practices.Prism.Commands;


namespace WellaVo.ServicesDone
{
    /// <summary>
    /// Shared creation with Export makes MEF give every importer of this type the same instance
    /// from a container, so its filters and selection are shared.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class ServiceRenderedPaneViewModel : PaneViewModelBase
    {
        private ObservableCollection<ServiceRendered> serviceRenderedDetail;
        private ServiceRendered selectedItem;
        private EventHandler eventHandler;


        [ImportingConstructor]
        public ServiceRenderedPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and Delete are enabled only while a row is selected; the SelectedItem setter
            // re-queries this condition.
            EditCommand = new DelegateCommand(OnEditCommand, () => selectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => selectedItem != null);
            AllFilterCommand = new DelegateCommand(OnAllFilterCommand);
            HasCreditNoteFilterCommand = new DelegateCommand(OnHasCreditNoteCommand);
            HasInvoiceFilterCommand = new DelegateCommand(OnHasInvoiceCommand);
            HasCreditNoteFilter = false;
            HasInvoiceFilter = false;
            AllFilter = true;
            MonthChecked = true;
            DayChecked = WeekChecked = false;
            // The range ends one second before the start plus one month, so a midnight start on
            // the first of a month covers that whole month inclusively. This relies on StartDate
            // already holding a value here, because Nullable.Value throws otherwise.
            endDate = StartDate.Value.AddMonths(1).AddSeconds(-1);
            IsFilterButtonsEnable = true;
            // Wires the reload callback so anything that invokes EventHandler refreshes the grid.
            EventHandler = ReloadGridHandler;
        }

        public string CareGiverText
        {
            get
            {
                // Returns an empty label until the setup resources report they are loaded, so
                // bindings read before loading see no text rather than failing.
                return !ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded
               ? string.Empty
               : ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareGiver");
            }
        }
        public string CareRecipientText
        {
            get
            {
                return !ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded
               ? string.Empty
               : ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareRecipient");
            }
        }

        public EventHandler EventHandler
        {
            get { return eventHandler; }
            set
            {
                if (Equals(eventHandler, value))
                {
                    return;
                }
                eventHandler = value;
                OnPropertyChanged("EventHandler");
            }
        }

        public ReloadGridEvent ReloadGrid => ReloadGridEvent.Instance;

        public ObservableCollection<ServiceRendered> ServiceRenderedDetailList
        {
            get { return serviceRenderedDetail; }
            set { if (Equals(ServiceRenderedDetailList, value))
                {
                    return;
                }
                SetProperty(ref serviceRenderedDetail, value); }
        }

        public ServiceRendered SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                // Raising CanExecuteChanged after the store tells bound buttons to re-check the
                // null test set up in the constructor.
                SetProperty(ref selectedItem, value);
                ((DelegateCommand) EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand) DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        public DateTime? EndDate
        {
            get { return endDate; }
            set
            {
                if (EqualityComparer<DateTime?>.Default.Equals(endDate, value))
                {
                    return;
                }
                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            // The list may be null after OnAllFilterCommand cleared it, so it is recreated before
            // merging.
            if (ServiceRenderedDetailList == null)
            {
                ServiceRenderedDetailList = new ObservableCollection<ServiceRendered>();
            }
            // Remembers the selected Id (0 when nothing is selected) so the selection can be
            // restored after the list is refreshed.
            int index = SelectedItem?.Id ?? 0;

            if (PeriodChecked.HasValue && PeriodChecked.Value)
            {
                // With All on, every row whose StartTime falls in the range is loaded, whatever
                // its invoice or credit-note state. Each flag is read through .Value, which throws
                // if it is null.
                if (PeriodChecked.Value && AllFilter.Value)
                {
                    db.ServiceRendered.Include(x => x.Client).Include(x => x.Service).Include(x => x.MeasureUnit)
                        .Include(x => x.SocialWorker).Include(x => x.Invoice).Include(x => x.CreditNote)
                        .Where(x => x.StartTime >= StartDate.Value && x.StartTime <= endDate).Load();
                }
                else if (PeriodChecked.Value && !AllFilter.Value && HasCreditNoteFilter.Value && !HasInvoiceFilter.Value)
                {
                    db.ServiceRendered.Include(x => x.Client).Include(x => x.Service).Include(x => x.MeasureUnit)
                        .Include(x => x.SocialWorker).Include(x => x.Invoice).Include(x => x.CreditNote)
                        .Where(x => x.StartTime >= StartDate.Value && x.StartTime <= endDate && x.CreditNoteId != null && x.InvoiceId == null)
                        .Load();
                }
                else if (PeriodChecked.Value && !AllFilter.Value && !HasCreditNoteFilter.Value && HasInvoiceFilter.Value)
                {
                    db.ServiceRendered.Include(x => x.Client).Include(x => x.Service).Include(x => x.MeasureUnit)
                        .Include(x => x.SocialWorker).Include(x => x.Invoice).Include(x => x.CreditNote)
                        .Where(x => x.StartTime >= StartDate.Value && x.StartTime <= endDate && x.CreditNoteId == null && x.InvoiceId != null)
                        .Load();
                }
                else if (PeriodChecked.Value && !AllFilter.Value && HasCreditNoteFilter.Value && HasInvoiceFilter.Value)
                {
                    db.ServiceRendered.Include(x => x.Client).Include(x => x.Service).Include(x => x.MeasureUnit)
                        .Include(x => x.SocialWorker).Include(x => x.Invoice).Include(x => x.CreditNote)
                        .Where(x => x.StartTime >= StartDate.Value && x.StartTime <= endDate && x.CreditNoteId != null && x.InvoiceId != null)
                        .Load();
                }
                else if (!HasCreditNoteFilter.Value && !HasInvoiceFilter.Value)
                {
                    db.ServiceRendered.Include(x => x.Client).Include(x => x.Service).Include(x => x.MeasureUnit)
                        .Include(x => x.SocialWorker).Include(x => x.Invoice).Include(x => x.CreditNote)
                        .Where(x => x.StartTime >= StartDate.Value && x.StartTime <= endDate && x.CreditNoteId == null && x.InvoiceId == null)
                        .Load();
                }
            }
            else
            {
                // The search expression is used only when the period flag is not set. If no search
                // has been built, nothing new is queried, but the merge below still runs on
                // whatever the context already tracks.
                if (SearchLambdaExpression != null)
                {
                    db.ServiceRendered.Include(x => x.Client).Include(x => x.Service).Include(x => x.MeasureUnit)
                        .Include(x => x.SocialWorker).Include(x => x.Invoice).Include(x => x.CreditNote)
                        .Where(SearchLambdaExpression as Expression<Func<ServiceRendered, bool>>).Load();
                }
            }
            // Local holds every ServiceRendered the context tracks, including rows from earlier
            // loads in the same context, and it is passed with the bound list to MergeLeftToRight.
            MergeLeftToRight(db.ServiceRendered.Local, ServiceRenderedDetailList);
            if (index > 0 && ServiceRenderedDetailList != null)
            {
                // SingleOrDefault returns null when the row no longer matches the filter, which
                // clears the selection and disables Edit and Delete. It throws if two rows share
                // the Id.
                SelectedItem = ServiceRenderedDetailList.SingleOrDefault(x => x.Id == index);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            // Clears the selection before emptying the list, so the commands are disabled before
            // the rows disappear.
            ServiceRenderedDetailList?.Clear();
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }
            // Only Enter rebuilds the search expression from the base class and reloads; other
            // keys are ignored.
            SearchLambdaExpression = GetLambdaExpression<ServiceRendered>();
            LoadViewModel();
        }

        public void ReloadGridHandler(object sender, EventArgs e)
        {
            LoadViewModel();
        }

        private void SelectRow(int id)
        {
            SelectedItem = ServiceRenderedDetailList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // Captures the current Id before the dialog because the reload replaces the list's
            // contents.
            int lastId = SelectedItem?.Id ?? 0;
            var controller = new FormController<ServiceRendered, ServiceRenderedForm>();
            controller.ShowDialog();
            LoadViewModel();
            if (lastId > 0)
            {
                SelectRow(lastId);
            }
        }
        [CommandSecurity]
        private void OnEditCommand()
        {
            int lastId = SelectedItem?.Id ?? 0;
            // SelectedItem is non-null here only because the command's can-execute guard blocks
            // execution without a selection.
            var controller = new FormController<ServiceRendered, ServiceRenderedForm>(SelectedItem.Id, DataAction.Edit);
            controller.ShowDialog();
            LoadViewModel();
            if (lastId > 0)
            {
                SelectRow(lastId);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            int lastId = SelectedItem?.Id ?? 0;
            var controller = new FormController<ServiceRendered, ServiceRenderedForm>(SelectedItem.Id, DataAction.Delete);
            controller.ShowDialog();
            LoadViewModel();
            if (lastId > 0)
            {
                // After a delete the old Id is usually gone, so SelectRow sets the selection to
                // null.
                SelectRow(lastId);
            }
        }

        private void OnAllFilterCommand()
        {
            // Selecting All clears both narrower flags. Turning All off sets the list to null,
            // which empties the grid until another filter triggers a load.
            HasCreditNoteFilter = false;
            HasInvoiceFilter = false;
            if (AllFilter.HasValue && AllFilter.Value)
            {
                LoadViewModel();
            }
            else
            {
                ServiceRenderedDetailList = null;
            }
        }

        private void OnHasInvoiceCommand()
        {
            LoadViewModel();
        }

        private void OnHasCreditNoteCommand()
        {
            LoadViewModel();
        }
    }
}
