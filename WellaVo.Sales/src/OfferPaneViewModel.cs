/*
 * View model for a pane that lists offers and drives their add, edit, delete, print,
 * order-generation and DocuWare upload dialogs. LoadData fills a context with offers, chosen
 * either by a date period or by a search expression, together with their related entities, merges
 * them into OfferList, and restores the selection by Id. Each dialog-based command shows a
 * FormController, then calls LoadViewModel and reselects the affected row. SelectedItem drives
 * single-row commands, and SelectedItems holds the multi-row selection used for printing and
 * uploading.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using MessageService = WellaVo.Infrastructure.MessageService;
using WellaVo.Data.Models;
using System.Collections.Generic;
using WellaVo.Data;
using WPFLocalizeExtension.Extensions;
using System.Text;
using WellaVo.Data.NumberSeries;
using System.Linq.Expressions;

namespace WellaVo.Sales
{
    /// <summary>
    /// With a shared creation policy, MEF supplies one instance per container, so the list and
    /// selection survive repeated imports.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class OfferPaneViewModel : PaneViewModelBase
    {
        #region Fields

        private Offer selectedItem;
        /// <summary>
        /// These messages are resolved once, when the field initializers run, and are reused by
        /// CheckForMandatoryData.
        /// </summary>
        private string companyFinanceRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CompanyFinanceRequiredNotificationMessage");
        private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");
        /// <summary>
        /// These number series names are checked by CheckForMandatoryData and fill the placeholder
        /// of the formatted notifications.
        /// </summary>
        private const string NrSeriesEntityOfferNoName = "OfferNo";
        private const string NrSeriesEntityOrderNoName = "OrderNo";
        private ObservableCollection<Offer> offerList;
        /// <summary>
        /// While this is true, ReloadGridHandler ignores reload requests. OnPrintCommand resets it
        /// to false after its reload.
        /// </summary>
        private bool inPrintMode;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public OfferPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit, Generate and Upload are enabled only when a row is selected. Delete also
            // requires that the offer is not archived.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null && !SelectedItem.WasArchivated);
            PrintCommand = new DelegateCommand(OnPrintCommand);
            GenerateCommand = new DelegateCommand(OnGenerateCommand, () => SelectedItem != null);
            // This multi-row selection is kept separate from SelectedItem and is read by the print
            // and upload commands.
            SelectedItems = new ObservableCollection<object>();
            EventHandler = new EventHandler(ReloadGridHandler);
            GenerateButtonText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:GenerateOrder");
            SetMonthFilter();
            UploadToDocuWareCommand = new DelegateCommand(OnUploadToDocuWareCommand, () => SelectedItem != null);
        }
        
        #endregion

        #region Properties

        private EventHandler eventHandler;
        public EventHandler EventHandler
        {
            get
            {
                return eventHandler;
            }
            set
            {
                // Assigning the same delegate again returns early, so no PropertyChanged is
                // raised.
                if (object.Equals(eventHandler, value))
                    return;
                eventHandler = value;
                OnPropertyChanged("EventHandler");
            }
        }

        public ReloadGridEvent ReloadGrid => ReloadGridEvent.Instance;

        public ObservableCollection<Offer> OfferList
        {
            get { return offerList; }
            set
            {
                if (object.Equals(offerList, value))
                {
                    return;
                }
                SetProperty(ref offerList, value);
            }
        }
        public Offer SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (object.Equals(selectedItem, value))
                {
                    return;
                }

                // After the value is stored, each selection-dependent command re-evaluates its
                // CanExecute predicate, so its button enables or disables.
                SetProperty(ref selectedItem, value);

                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)GenerateCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)SendDocumentCommand).RaiseCanExecuteChanged();
                ((DelegateCommandBase)UploadToDocuWareCommand).RaiseCanExecuteChanged();
            }
        }
        #endregion

        public void ReloadGridHandler(object sender, EventArgs args)
        {
            // Reloads are skipped while printing.
            if (inPrintMode)
                return;

            LoadViewModel();
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            // The list is created lazily so the merge below always has a target.
            if (OfferList == null)
            {
                OfferList = new ObservableCollection<Offer>();
            }

            // The selection is remembered by Id, with 0 meaning none, so it can be restored after
            // the merge by value rather than by reference.
            var selectedItemId = SelectedItem?.Id ?? 0;

            //Load data by period
            if (PeriodChecked == true)
            {
                // The period filter is checked before the search expression, and both date bounds
                // are inclusive. The Includes load seller, buyer, status, currency and lines with
                // their items and units in the same query. If neither filter applies, no query
                // runs here.
                db.Offer.Where(x => x.Date >= StartDate && x.Date <= endDate).Include(x => x.Seller)
                    .Include(x => x.Buyer)
                    .Include(x => x.OfferStatus)
                    .Include(x => x.CurrencyDetail)
                    .Include(x => x.OfferLines)
                    .Include(x => x.OfferLines.Select(z => z.SellItem))
                    .Include(x => x.OfferLines.Select(z => z.MeasureUnit))
                    .Include(x => x.OfferLines.Select(z => z.Offer))
                    .Load();
            }
            else if (SearchLambdaExpression != null)
            {
                // This uses the expression that OnKeyUpCommand builds from the search inputs.
                db.Offer.Where(SearchLambdaExpression as Expression<Func<Offer, bool>>).Include(x => x.Seller)
                    .Include(x => x.Buyer)
                    .Include(x => x.OfferStatus)
                    .Include(x => x.CurrencyDetail)
                    .Include(x => x.OfferLines)
                    .Include(x => x.OfferLines.Select(z => z.SellItem))
                    .Include(x => x.OfferLines.Select(z => z.MeasureUnit))
                    .Include(x => x.OfferLines.Select(z => z.Offer))
                    .Load();
            }

            // The offers tracked by this context are passed as the source, and OfferList is the
            // target.
            MergeLeftToRight(db.Offer.Local, OfferList);

            if (selectedItemId > 0 && OfferList != null)
            {
                // SingleOrDefault returns null when the offer is no longer listed, which clears
                // the selection. It throws if two listed offers share the Id.
                SelectedItem = OfferList.SingleOrDefault(x => x.Id == selectedItemId);
            }

            HasDocuWareRights = ApplicationSettings.HasDocuWareRights;
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            OfferList.Clear();
        }

        public override void CheckForMandatoryData()
        {
            using (var db = new WellaVoDbContext())
            {
                // All CompanyFinance rows are loaded and then filtered in memory by the current
                // company.
                db.CompanyFinance.Load();
                var currentCompany = db.GetCurrentCompany();

                if (!db.CompanyFinance.Local.Where(x => x.CompanyId == currentCompany.Id).ToList().Any())
                {
                    NotificationMessages.Add(companyFinanceRequiredNotificationMessage);
                }
                // The OfferNo and OrderNo series are each checked twice. An expired series and a
                // missing open series add separate messages, so one series can produce both.
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityOfferNoName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityOfferNoName));
                }
                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityOfferNoName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityOfferNoName));
                }
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityOrderNoName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityOrderNoName));
                }
                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityOrderNoName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityOrderNoName));
                }
            }
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only the Enter key triggers a search. Because LoadData checks PeriodChecked first,
            // the search expression applies only when the period filter is off.
            if (e.Key != Key.Return)
            {
                return;
            }

            SearchLambdaExpression = GetLambdaExpression<Offer>();

            LoadViewModel();
        }

        private void SelectRow(int id)
        {
            // If the Id is not found, this sets the selection to null.
            SelectedItem = OfferList.SingleOrDefault(x => x.Id == id);
        }

        #region command implementations
        [CommandSecurity]
        private void OnAddCommand()
        {
            // The row selected before the dialog is reselected, not the newly added offer.
            var row = SelectedItem;

            var formController = new FormController<Offer, OfferForm>();
            formController.ShowDialog();

            LoadViewModel();

            if (row != null)
            {
                SelectRow(row.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // The Id is captured before the dialog because the reload can replace SelectedItem.
            var id = SelectedItem.Id;
            // Archived offers open read-only. Other offers open for update.
            if (SelectedItem.WasArchivated)
            {
                var formController = new FormController<Offer, OfferForm>(SelectedItem.Id, DataAction.Read);
                formController.ShowDialog();
            }
            else
            {
                var formController = new FormController<Offer, OfferForm>(SelectedItem.Id, DataAction.Update);
                formController.ShowDialog();
            }

            LoadViewModel();
            SelectRow(id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }

            var id = SelectedItem.Id;

            var formController = new FormController<Offer, OfferForm>(SelectedItem.Id, DataAction.Delete);
            formController.ShowDialog();

            LoadViewModel();
            // After a delete, SelectRow finds no match, so the selection becomes null.
            SelectRow(id);
        }

        /// <summary>
        /// When the tab is reloaded the selected items are being reset
        /// but we need to keep track of the selected items between tab change
        /// </summary>
        /// <param name="temp"></param>
        private void ReloadSelectedItems(ObservableCollection<object> temp)
        {
            if (temp == null || temp.Count == 0)
            {
                return;
            }

            // Only the items of OfferList that temp contains are kept, so rows that are no longer
            // listed drop out of the selection.
            SelectedItems = new ObservableCollection<object>(OfferList.Where(x => temp.Contains(x)));
            OnPropertyChanged(() => SelectedItems);
        }

        [CommandSecurity]
        private void OnGenerateCommand()
        {
            // SelectedItem is non-null here because of the CanExecute predicate. The offer's Id is
            // passed to a new order in create mode, and the pane is not reloaded afterwards.
            var selectedId = SelectedItem.Id;

            var formController = new FormController<Order, OrderForm>(0, DataAction.Create, null, selectedId);
            formController.ShowDialog();
        }

        [CommandSecurity]
        private void OnPrintCommand()
        {
            if (SelectedItems.Count == 0)
                return;

            // The selection is split by SentToEmail, and only unsent offers are printed. For
            // example, with three offers selected and one already sent, two are printed and one
            // alert follows.
            var sentDocuments = SelectedItems.Select(x => x as Offer).Where(x => x.SentToEmail).ToList();

            PrintDocumentAction.PrintDocuments(SelectedItems.Select(x => x as Offer).Where(x => !x.SentToEmail).ToList(), "Offer");

            if (sentDocuments.Any())
                ShowSentDocumentMessage(sentDocuments);

            // The selection is copied before the reload so it can be reapplied afterwards.
            var temp = new ObservableCollection<object>(SelectedItems);

            try
            {
                LoadViewModel();
            }
            finally
            {
                // The finally block clears the flag even if the reload throws.
                inPrintMode = false;
            }

            ReloadSelectedItems(temp);
        }

        private static void ShowSentDocumentMessage(List<Offer> sentDocuments)
        {
            var sb = new StringBuilder(string.Empty);
            foreach (var document in sentDocuments)
            {
                sb.Append(document.No + ",");
            }
            MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocumentsAlreadySent"));
        }

        private void OnUploadToDocuWareCommand()
        {
            // The category is the first document type whose No equals 3, or null if there is none.
            var category = EnumConstants.DocumentTypes.FirstOrDefault(x => x.No == 3);

            // Offers whose status No is 1 and offers that already have a DocuWare document Id are
            // excluded. This query is deferred, so it is evaluated both by Any and when building
            // the database query.
            var selectedIds = SelectedItems
                .Where(x => (x as Offer).OfferStatus.No != 1 && !(x as Offer).DocuwareDocumentId.HasValue)
                .Select(x => (x as Offer).Id);

            if (!selectedIds.Any())
                return;

            // The wait cursor is reset in the finally block, whatever the outcome.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            try
            {
                using (var db = new WellaVoDbContext())
                {
                    // The offers are reread in this context so that SaveChanges on it persists any
                    // changes made to them.
                    var selectedOffers = db.Offer.Where(x => selectedIds.Contains(x.Id)).ToList();

                    var culture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.Name;

                    var res = DocuWareImportFile.ImportFiles(category, selectedOffers, ValteMexSettings.DocuwareOrganisationName, db, culture);

                    // An empty result counts as success and triggers the save. Otherwise an alert
                    // combines the missing-report message with the localized category, and nothing
                    // is saved.
                    if (string.IsNullOrEmpty(res))
                    {
                        db.SaveChanges();
                    }
                    else
                    {
                        var translatedCat = new Infrastructure.Converters.CategoryToLocalizeConverter().Convert(category, typeof(ErrorType), null, null) as string;
                        var missingReport = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingReportMessage");
                        MessageService.MessageService.ShowAlertMessage($"{missingReport} {translatedCat}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown in an error box instead of propagating.
                MessageService.MessageService.ShowErrorBox(ex);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #endregion
    }
}
