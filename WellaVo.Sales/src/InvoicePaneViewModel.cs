/*
 * Backs a shared invoice list pane. LoadData fills InvoiceList from the invoices in the chosen
 * period, or else from the search filter that Enter triggers, eagerly loading sellers, buyers,
 * statuses, lines and their items. It merges them into the existing collection while keeping the
 * selected invoice by id. Each command opens a FormController dialog, then reloads and reselects,
 * while inPrintMode makes ReloadGridHandler ignore reload requests until printing finishes.
 * CheckForMandatoryData adds a notification for missing company finance data and for each number
 * series that has expired or has none open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Sales
{
    /// <summary>
    /// The invoice list: add, edit, delete, print (numbering and cash-desk receipts happen in
    /// PrintDocumentAction), cancel through InvoiceCancellationForm, and a goods issue note from
    /// the selected invoice.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class InvoicePaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Number series entity names, first for draft numbers and then for final invoice numbers;
        /// CheckForMandatoryData checks both and puts the name into its messages.
        /// </summary>
        private const string NrSeriesEntityName = "InvoiceDraftNo";
        private const string NrSeriesEntityInvoiceName = "Invoice";
        private Invoice selectedItem;
        private ObservableCollection<Invoice> invoiceList;
        /// <summary>
        /// True only inside OnPrintCommand, which does one reload of its own at the end.
        /// </summary>
        private bool inPrintMode;
        private EventHandler eventHandler;

        /// <summary>
        /// Localized once, when the view model is built.
        /// </summary>
        private string companyFinanceRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CompanyFinanceRequiredNotificationMessage");
        private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

        [ImportingConstructor]
        public InvoicePaneViewModel()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.SelectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedItem != null);
            this.PrintCommand = new DelegateCommand(this.OnPrintCommand);
            // Cancel and the goods issue note need a selected invoice, while Print works on
            // SelectedItems and just returns when that collection is empty.
            this.CancelCommand = new DelegateCommand(this.OnCancelCommand, () => this.SelectedItem != null);
            this.WarehouseIssueNoteCommand = new DelegateCommand(this.OnWarehouseIssueNoteCommand, () => this.SelectedItem != null);
            this.SelectedItems = new ObservableCollection<object>();
            // Reload requests go through ReloadGridHandler so that print mode can suppress them.
            this.EventHandler = this.ReloadGridHandler;
            this.SetMonthFilter();
        }

        public EventHandler EventHandler
        {
            get { return this.eventHandler; }
            set
            {
                if (Equals(this.eventHandler, value))
                {
                    return;
                }
                this.eventHandler = value;
                this.OnPropertyChanged("EventHandler");
            }
        }

        public ReloadGridEvent ReloadGrid
        {
            get { return ReloadGridEvent.Instance; }
        }

        public ObservableCollection<Invoice> InvoiceList
        {
            get { return this.invoiceList; }
            set
            {
                if (Equals(this.invoiceList, value))
                {
                    return;
                }
                this.SetProperty(ref this.invoiceList, value);
            }
        }

        public Invoice SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }
                // Each command that depends on the selection re-checks CanExecute here, including
                // SendDocumentCommand.
                this.SetProperty(ref this.selectedItem, value);
                ((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.CancelCommand).RaiseCanExecuteChanged();
                this.WarehouseIssueNoteCommand.RaiseCanExecuteChanged();
                ((DelegateCommand)this.SendDocumentCommand).RaiseCanExecuteChanged();
            }
        }

        public void ReloadGridHandler(object sender, EventArgs args)
        {
            // While printing, reload requests are dropped; OnPrintCommand reloads once and
            // restores the selection itself.
            if (this.inPrintMode)
            {
                return;
            }
            this.LoadViewModel();
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (this.InvoiceList == null)
            {
                this.InvoiceList = new ObservableCollection<Invoice>();
            }
            var id = this.SelectedItem != null ? this.SelectedItem.Id : 0;

            IQueryable<Invoice> query = null;
            // The period filter wins over the search. PeriodChecked must be true, not false or
            // null, and both bounds are inclusive.
            if (this.PeriodChecked == true)
            {
                query = db.Invoice.Where(x => x.Date >= this.StartDate && x.Date <= this.endDate);
            }
            else if (this.SearchLambdaExpression != null)
            {
                query = db.Invoice.Where((Expression<Func<Invoice, bool>>)this.SearchLambdaExpression);
            }
            // With neither filter, nothing new is queried and the merge works only on what the
            // context already tracks.
            if (query != null)
            {
                // The nested Includes bring each line's item and measure unit in the same query as
                // the invoices.
                query.Include(x => x.Seller)
                    .Include(x => x.Buyer)
                    .Include(x => x.InvoiceStatus)
                    .Include(x => x.PaymentMethod)
                    .Include(x => x.CurrencyDetail)
                    .Include(x => x.InvoiceLines)
                    .Include(x => x.InvoiceLines.Select(z => z.SellItem))
                    .Include(x => x.InvoiceLines.Select(z => z.MeasureUnit))
                    .Load();
            }

            this.MergeLeftToRight(db.Invoice.Local, this.InvoiceList);

            if (id > 0)
            {
                // SingleOrDefault gives null if that invoice is not in the list, which clears the
                // selection.
                this.SelectedItem = this.InvoiceList.SingleOrDefault(x => x.Id == id);
            }

            // Refreshed on every load, so a change of rights shows after the next reload.
            this.HasDocuWareRights = ApplicationSettings.HasDocuWareRights;
        }

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            this.InvoiceList.Clear();
        }

        public override void CheckForMandatoryData()
        {
            using (var db = new WellaVoDbContext())
            {
                // All finance rows are loaded and then searched in memory for the current
                // company's id.
                db.CompanyFinance.Load();
                var currentCompany = db.GetCurrentCompany();
                if (!db.CompanyFinance.Local.Any(x => x.CompanyId == currentCompany.Id))
                {
                    this.NotificationMessages.Add(this.companyFinanceRequiredNotificationMessage);
                }

                // Example: if the Invoice series has expired and has none open, two messages are
                // added, each formatted with "Invoice".
                foreach (var entityName in new[] { NrSeriesEntityName, NrSeriesEntityInvoiceName })
                {
                    if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, entityName))
                    {
                        this.NotificationMessages.Add(string.Format(this.numberSeriesHasExpiredNotificationMessage, entityName));
                    }
                    if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, entityName))
                    {
                        this.NotificationMessages.Add(string.Format(this.noOpenNumberSeries, entityName));
                    }
                }
            }
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                return;
            }
            // The filter is rebuilt with GetLambdaExpression and stored before the reload;
            // LoadData applies it when the period filter is off.
            this.SearchLambdaExpression = this.GetLambdaExpression<Invoice>();
            this.LoadViewModel();
        }

        private void SelectRow(int id)
        {
            this.SelectedItem = this.InvoiceList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // After the dialog, the previous selection is restored, not the newly created invoice.
            var selected = this.SelectedItem;
            new FormController<Invoice, InvoiceForm>(0, DataAction.Create, null).ShowDialog();
            this.LoadViewModel();
            if (selected != null)
            {
                this.SelectRow(selected.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (this.SelectedItem != null)
            {
                var id = this.SelectedItem.Id;
                new FormController<Invoice, InvoiceForm>(id, DataAction.Update, null).ShowDialog();
                this.LoadViewModel();
                // Reselect by the saved id, since the dialog may have changed the invoice and the
                // list was reloaded.
                this.SelectRow(id);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (this.SelectedItem != null)
            {
                var id = this.SelectedItem.Id;
                new FormController<Invoice, InvoiceForm>(id, DataAction.Delete, null).ShowDialog();
                this.LoadViewModel();
                // If the invoice was deleted and is gone from the list, SelectRow leaves nothing
                // selected.
                this.SelectRow(id);
            }
        }

        [CommandSecurity]
        private void OnPrintCommand()
        {
            if (this.SelectedItems.Count == 0)
            {
                return;
            }
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.inPrintMode = true;
                var invoices = this.SelectedItems.Select(x => x as Invoice).ToList();
                // Only invoices not yet sent by email are printed. For example, with three
                // invoices selected and one already sent, two are printed and one alert is shown.
                PrintDocumentAction.Print(invoices.Where(x => !x.SentToEmail).Select(x => x.Id).ToList(), true);
                if (invoices.Any(x => x.SentToEmail))
                {
                    MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocumentsAlreadySent"));
                }
                // The selection is copied before the reload, then rebuilt from the reloaded list,
                // keeping the rows that Contains finds in the copy.
                var temp = new ObservableCollection<object>(this.SelectedItems);
                this.LoadViewModel();
                this.SelectedItems = new ObservableCollection<object>(this.InvoiceList.Where(x => temp.Contains(x)));
            }
            finally
            {
                // The finally block clears the wait cursor and print mode even if printing throws.
                Mouse.OverrideCursor = null;
                this.inPrintMode = false;
            }
        }

        /// <summary>
        /// Asks for the way to cancel (a reversing invoice, or a credit note where the payment
        /// method allows it) and a reason, then cancels the selected invoice.
        /// </summary>
        [CommandSecurity]
        private void OnCancelCommand()
        {
            var invoice = this.SelectedItem;
            // The payment method's No is passed as its PaymentMethodEnum name, or as null when the
            // invoice has no payment method.
            var paymentMethod = invoice.PaymentMethod != null ? ((PaymentMethodEnum)invoice.PaymentMethod.No).ToString() : null;
            var form = new FormController<Invoice, InvoiceCancellationForm>(invoice.Id, DataAction.Update, null, paymentMethod);
            // Closing the form without confirming cancels nothing and skips the reload.
            if (!form.ShowDialog())
            {
                return;
            }
            // Item1 and Item2 are handed to CancelInvoice in that order.
            var choice = (Tuple<string, string>)form.FormReturnValue;
            if (InvoiceCancellation.CancelInvoice(invoice.Id, choice.Item1, choice.Item2))
            {
                // The shared reload event is raised only when CancelInvoice reports success; this
                // pane reloads either way.
                ReloadGridEvent.Instance.RaiseEvent(this, EventArgs.Empty);
            }
            this.LoadViewModel();
            this.SelectRow(invoice.Id);
        }

        /// <summary>
        /// Opens a new goods issue note filled from the selected invoice's lines.
        /// </summary>
        [CommandSecurity]
        private void OnWarehouseIssueNoteCommand()
        {
            using (var db = new WellaVoDbContext())
            {
                // A fresh context loads the invoice with its buyer, currency and lines; Single
                // throws if the selected invoice no longer exists.
                var invoice = db.Invoice.Include(x => x.Buyer)
                    .Include(x => x.CurrencyDetail)
                    .Include(x => x.InvoiceLines.Select(z => z.SellItem))
                    .Single(x => x.Id == this.SelectedItem.Id);
                // The dialog opens inside the using block, so the context is still open while the
                // form works with the invoice.
                new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(0, DataAction.New, null,
                    WarehouseOperationEnum.WarehouseGoodsIssue, invoice).ShowDialog();
            }
        }
    }
}
