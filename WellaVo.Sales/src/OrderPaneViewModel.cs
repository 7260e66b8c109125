/*
 * Backs a shared pane that lists orders. LoadData fills OrderList from the database, filtered
 * either by a date period or by a search expression built when Enter is pressed, and keeps the
 * selected row by id across reloads. The add, edit, delete and generate-invoice commands open
 * modal forms and then reload. The SelectedItem setter re-evaluates every command whose
 * availability depends on a selection. Printing, the DocuWare upload and the mandatory-data checks
 * each act on the current selection or on the database through their own context.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Data.NumberSeries;
using System.Windows.Input;


namespace WellaVo.Sales
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class OrderPaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Number series entity names checked in CheckForMandatoryData. They are also passed as the
        /// format argument of the notification texts.
        /// </summary>
        private const string NrSeriesEntityOrderNoName = "OrderNo";
        private const string NrSeriesEntityInvoiceDraftName = "InvoiceDraftNo";
        private Order selectedItem;
        private ObservableCollection<Order> orderList;
        private bool inPrintMode;

        private System.EventHandler eventHandler;

        /// <summary>
        /// Resolved once when the view model is created. The two strings below are used as format
        /// templates that take a series name.
        /// </summary>
        private string companyFinanceRequiredNotificationMessage = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CompanyFinanceRequiredNotificationMessage");
        private string numberSeriesHasExpiredNotificationMessage = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private string noOpenNumberSeries = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

        /// <summary>
        /// Add and Print are always enabled. Edit, Delete, Generate and Upload can run only while
        /// an order is selected.
        /// </summary>
        [ImportingConstructor]
        public OrderPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            PrintCommand = new DelegateCommand(OnPrintCommand);
            SelectedItems = new ObservableCollection<object>();
            // Assigned through the property so that a change notification is raised.
            EventHandler = new System.EventHandler(ReloadGridHandler);
            GenerateCommand = new DelegateCommand(OnGenerateCommand, () => SelectedItem != null);
            GenerateButtonText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:GenerateInvoice");

            SetMonthFilter();
            UploadToDocuWareCommand = new DelegateCommand(OnUploadToDocuWareCommand, () => SelectedItem != null);
        }

        /// <summary>
        /// Opens an invoice form in Add mode with the selected order's id as the last argument. The
        /// list is not reloaded afterwards.
        /// </summary>
        private void OnGenerateCommand()
        {
            var id = SelectedItem.Id;
            new FormController<Invoice, InvoiceForm>(0, DataAction.Add, null, id).ShowDialog();
        }

        [CommandSecurity]
        private void OnPrintCommand()
        {
            try
            {
                // With an empty selection nothing is printed or reloaded, but the finally block
                // still runs.
                if (SelectedItems.Count != 0)
                {
                    // Orders already sent by email are kept out of printing and only listed in a
                    // message afterwards. The rest are printed as orders.
                    var sentDocuments =
                        (from x in SelectedItems.Select(x => x as Order)
                            where x.SentToEmail
                            select x).ToList();

                    // Only orders not yet sent by email are handed to the printer under the
                    // "Order" document name.
                    var orderPrint = (from x in SelectedItems.Select(x => x as Order)
                                      where !x.SentToEmail
                                      select x).ToList();

                    PrintDocumentAction.PrintDocuments(orderPrint, "Order");

                    if (sentDocuments.Any())
                    {
                        ShowSentDocumentMessage(sentDocuments);
                    }

                    // The selection is copied before reloading. ReloadSelectedItems then keeps
                    // only those orders in the reloaded OrderList that the copy contains, compared
                    // through Contains.
                    var temp = new ObservableCollection<object>(SelectedItems);

                    LoadViewModel();
                    ReloadSelectedItems(temp);
                }
            }
            finally
            {
                // Cleared even when printing throws, so ReloadGridHandler resumes reloading
                // afterwards.
                inPrintMode = false;
            }
        }

        private static void ShowSentDocumentMessage(
            List<Order> sentDocuments)
        {
            var sb = new StringBuilder(string.Empty);
            foreach (var item in sentDocuments)
            {
                sb.Append(item.No + ",");
            }
            // The alert shows only the localized text.
            var message = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocumentsAlreadySent");
            MessageService.ShowAlertMessage(message);

        }

        /// <summary>
        /// Setting an equal delegate (same target and method) raises no notification.
        /// </summary>
        public System.EventHandler EventHandler
        {
            get
            {
                return eventHandler;
            }
            set
            {
                if (Equals(eventHandler, value))
                {
                    return;
                }
                eventHandler = value;

                this.OnPropertyChanged("EventHandler");
            }
        }

        /// <summary>
        /// Exposes the single shared ReloadGridEvent instance.
        /// </summary>
        public ReloadGridEvent ReloadGrid
        {
            get { return ReloadGridEvent.Instance; }
        }

        public ObservableCollection<Order> OrderList
        {
            get
            {
                return orderList;
            }
            set
            {
                if (Equals(OrderList, value))
                {
                    return;
                }
                SetProperty(ref orderList, value);
            }
        }

        public Order SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                // The commands below are re-evaluated only after the new value is stored, because
                // their can-execute checks read SelectedItem.
                SetProperty(ref selectedItem, value);

                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
                GenerateCommand.RaiseCanExecuteChanged();
                ((DelegateCommand)SendDocumentCommand).RaiseCanExecuteChanged();
                UploadToDocuWareCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Skips the reload while inPrintMode is set. Otherwise it reloads through LoadViewModel.
        /// </summary>
        public void ReloadGridHandler(object sender, EventArgs args)
        {
            if (inPrintMode)
            {
                return;
            }
            LoadViewModel();
        }

        /// <summary>
        /// Queries with Load() into the context's local cache and then merges db.Order.Local into
        /// OrderList. When neither filter applies, no query runs here, so only orders already
        /// tracked by db reach the merge.
        /// </summary>
        protected override void LoadData(WellaVoDbContext db)
        {
            if (OrderList == null)
            {
                OrderList = new ObservableCollection<Order>();
            }

            // The selected id is taken before the merge, with 0 meaning no selection, so the same
            // order can be reselected afterwards.
            var id = SelectedItem != null ? SelectedItem.Id : 0;

            // A checked period takes precedence, so a search expression is ignored while the
            // period filter is on.
            if (PeriodChecked != null && PeriodChecked.Value)
            {
                // Eager-loads seller, buyer, status, currency and order lines, with each line's
                // sell item, measure unit and owning order, so the grid can show them without
                // further queries.
                db.Order.Where(x => x.Date >= StartDate && x.Date <= endDate)
                    .Include(x => x.Seller)
                    .Include(x => x.Buyer)
                    .Include(x => x.OrderStatus)
                    .Include(x => x.CurrencyDetail)
                    .Include(x => x.OrderLines)
                    .Include(x => x.OrderLines.Select(z => z.SellItem))
                    .Include(x => x.OrderLines.Select(z => z.MeasureUnit))
                    .Include(x => x.OrderLines.Select(z => z.Order))
                    .Load();
            }
            else if (SearchLambdaExpression != null)
            {
                db.Order.Where((Expression<Func<Order, bool>>)SearchLambdaExpression)
                        .Include(x => x.Seller)
                        .Include(x => x.Buyer)
                        .Include(x => x.OrderStatus)
                        .Include(x => x.CurrencyDetail)
                        .Include(x => x.OrderLines)
                        .Include(x => x.OrderLines.Select(z => z.SellItem))
                        .Include(x => x.OrderLines.Select(z => z.MeasureUnit))
                        .Include(x => x.OrderLines.Select(z => z.Order))
                        .Load();
            }

            MergeLeftToRight(db.Order.Local, OrderList);

            if (id > 0 && OrderList != null)
            {
                // Yields null if the order is no longer listed. SingleOrDefault throws if two
                // listed orders share the id.
                SelectedItem = OrderList.SingleOrDefault(x => x.Id == id);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            // Expects OrderList to exist already; LoadData creates it on the first load.
            OrderList.Clear();
        }

        public override void CheckForMandatoryData()
        {
            using (var db = new WellaVoDbContext())
            {
                // All company finance rows are loaded and then filtered in memory for the current
                // company.
                db.CompanyFinance.Load();
                var currentCompany = db.GetCurrentCompany();
                if (!db.CompanyFinance.Local.Where(x => x.CompanyId == currentCompany.Id)
                                            .ToList()
                                            .Any())
                {
                    NotificationMessages.Add(companyFinanceRequiredNotificationMessage);
                }

                // Each of the two series is checked for expiry and for an open series
                // independently. One series can therefore add two messages.
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityOrderNoName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityOrderNoName));
                }

                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityOrderNoName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityOrderNoName));
                }

                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityInvoiceDraftName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityInvoiceDraftName));
                }

                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityInvoiceDraftName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityInvoiceDraftName));
                }
            }

            // Copied from application settings on every check.
            HasDocuWareRights = ApplicationSettings.HasDocuWareRights;
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only the Return key triggers a search. Other keys leave the current filter
            // untouched.
            if (e.Key != Key.Return)
            {
                return;
            }

            // The expression is stored so that later reloads, such as after editing, apply the
            // same search.
            SearchLambdaExpression = GetLambdaExpression<Order>();
            LoadViewModel();
        }

        private void SelectRow(int id)
        {
            // Sets the selection to null when no listed order has the id, for example after a
            // delete.
            SelectedItem = OrderList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The previous selection is restored after the dialog, rather than the newly added
            // order being selected.
            var item = SelectedItem;
            new FormController<Order, OrderForm>(0, DataAction.Add, null, null).ShowDialog();
            LoadViewModel();

            if (item != null)
            {
                SelectRow(item.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem != null)
            {
                // The id is captured before the dialog because the reload may replace the
                // SelectedItem instance.
                var id = SelectedItem.Id;
                new FormController<Order, OrderForm>(SelectedItem.Id, DataAction.Edit, null, null).ShowDialog();
                LoadViewModel();
                SelectRow(id);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem != null)
            {
                var id = SelectedItem.Id;
                // After a successful delete, SelectRow finds no match and the selection becomes
                // null.
                new FormController<Order, OrderForm>(SelectedItem.Id, DataAction.Delete, null, null).ShowDialog();
                LoadViewModel();
                SelectRow(id);
            }
        }

        private void ReloadSelectedItems(ObservableCollection<object> temp)
        {
            // An empty or missing snapshot leaves SelectedItems unchanged.
            if (temp == null || temp.Count == 0)
            {
                return;
            }

            SelectedItems = new ObservableCollection<object>(OrderList.Where(x => temp.Contains(x)));
            // Raised explicitly so that the view picks up the new collection instance.
            OnPropertyChanged(() => SelectedItems);
        }

        private void OnUploadToDocuWareCommand()
        {
            // Picks the document type whose No is 4 as the DocuWare category.
            var typeCategory = WellaVo.Data.Models.EnumConstants.DocumentTypes.FirstOrDefault(x => x.No == 4);
            // Orders whose status No is 1, and orders that already have a DocuWare document id,
            // are left out. The query is deferred, so it runs again inside the database query
            // below.
            var selectedIds = SelectedItems.Where(x => (x as Order).OrderStatus.No != 1 && !(x as Order).DocuwareDocumentId.HasValue).Select(x => (x as Order).Id);
            if (!selectedIds.Any())
            {
                return;
            }
            // A wait cursor is shown for the whole upload and is reset in finally, even on error.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                using (var db = new WellaVoDbContext())
                {
                    var setOfOrder = db.Order.Where(x => selectedIds.Contains(x.Id)).ToList();
                    var culture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.Name;
                    // An empty or null result from ImportFiles counts as success, and whatever
                    // changes the import made through db are saved. Otherwise nothing is saved,
                    // and an alert shows the localized message followed by the category name.
                    if (String.IsNullOrEmpty(DocuWareImportFile.ImportFiles(typeCategory, setOfOrder.Cast<IDocuWareDocument>(), ValteMexSettings.DocuwareOrganisationName, db, culture)))
                    {
                        db.SaveChanges();
                    }
                    else
                    {
                        var categoryName = (new Infrastructure.Converters.CategoryToLocalizeConverter())
                            .Convert(typeCategory, typeof(ErrorType), null, null) as string;
                        var message = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingReportMessage");

                        MessageService.ShowAlertMessage(string.Format("{0} {1}", message, categoryName));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during lookup, import or save is shown in an error box instead of
                // propagating.
                MessageService.ShowErrorBox(ex);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
    }
}
