/*
 * Lists cash desk receipts and prints the selected one through the first loaded report.
 * LoadViewModel fills ReceiptList from a fresh database context, filtered by the checked date
 * period or by the search expression built in OnKeyUpCommand, and then reselects the previous
 * receipt by id. OnEditCommand runs the first report and reloads, while SetParameters copies the
 * selected receipt's invoice number into a report. The export is shared, so one instance and one
 * ReceiptList serve every importer.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using Stimulsoft.Report;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ReceiptPaneViewModel : PaneViewModelBase
    {
        private CashDeskReceipt selectedItem;

        private ObservableCollection<CashDeskReceipt> receiptList;

        [ImportingConstructor]
        public ReceiptPaneViewModel()
        {
            // Both can-execute checks return false, so commands bound to Add and Delete stay
            // disabled and only Edit can run.
            AddCommand = new DelegateCommand(OnSaveCommand, () => false);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => false);
            EditCommand = new DelegateCommand(OnEditCommand);
        }

        public CashDeskReceipt SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                SetProperty(ref selectedItem, value);
            }
        }

        public ObservableCollection<CashDeskReceipt> ReceiptList
        {
            get { return receiptList; }
            set
            {
                if (Equals(receiptList, value))
                {
                    return;
                }
                SetProperty(ref receiptList, value);
            }
        }

        public override void SetParameters(StiReport report)
        {
            if (SelectedItem == null)
            {
                return;
            }
            // The invoice number goes into the report dictionary's first variable, found again by
            // its name; with no invoice or number that variable keeps its value.
            var parameter = report.Dictionary.Variables[0];
            var no = SelectedItem?.Invoice?.No;
            if (no != null)
            {
                report.Dictionary.Variables[parameter.Name].ValueObject = no;
            }
        }

        public override void LoadViewModel()
        {
            if (ReceiptList == null)
            {
                ReceiptList = new ObservableCollection<CashDeskReceipt>();
            }

            using (var ctx = new WellaVoDbContext())
            {
                // The reports, as the base class's load fills them: printing a receipt takes the first.
                LoadReports(ctx);
                // The id is kept because the reload brings new entity instances; 0 stands for no
                // selection and is skipped when restoring.
                var id = 0;
                if (SelectedItem != null)
                {
                    id = SelectedItem.Id;
                }
                // A checked period wins over the search expression; when neither applies no
                // receipts are queried.
                if (PeriodChecked != null && (bool) PeriodChecked)
                {
                    // Address, employee, invoice and currency detail are loaded eagerly so they
                    // stay readable after the context is disposed at the end of this block.
                    ctx.CashDeskReceipt.Where(x =>
                        x.Date >= StartDate && x.Date <= endDate)
                        .Include(x => x.CompanyAddress)
                        .Include(x => x.Invoice.CurrencyDetail)
                        .Include(x => x.Employee)
                        .Include(x => x.Invoice).Load();
                }
                else if (SearchLambdaExpression != null)
                {
                    // The stored expression counts only when typed for receipts; any other type
                    // casts to null, which Queryable.Where rejects with an exception.
                    ctx.CashDeskReceipt.Where(
                        SearchLambdaExpression as System.Linq.Expressions.Expression<Func<CashDeskReceipt, bool>>)
                        .Include(x => x.CompanyAddress)
                        .Include(x => x.Invoice.CurrencyDetail)
                        .Include(x => x.Employee)
                        .Include(x => x.Invoice).Load();
                }

                // Tracked receipts are merged into the existing ReceiptList, which is created only
                // when null, so bound views keep the same collection.
                MergeLeftToRight(ctx.CashDeskReceipt.Local, ReceiptList);

                if (id > 0 && ReceiptList != null)
                {
                    // SingleOrDefault yields null when the receipt is no longer listed and throws
                    // if two entries share the id.
                    SelectedItem = ReceiptList.SingleOrDefault(x => x.Id == id);
                }
                HasDocuWareRights = ApplicationSettings.HasDocuWareRights;
            }
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Return)
            {
                return;
            }
            // Other keys are ignored, and the new expression only takes effect while the period
            // filter is unchecked.
            SearchLambdaExpression = GetLambdaExpression<CashDeskReceipt>();
            LoadViewModel();
        }

        private void SelectRow(int id)
        {
            SelectedItem = ReceiptList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem != null && SelectedItem.Invoice != null)
            {
                var id = SelectedItem.Id;
                using (var ctx = new WellaVoDbContext())
                {
                    SelectedReportItem = Reports.FirstOrDefault();
                    string message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingReport");
                    // With no report loaded, the localized missing-report alert is shown and the
                    // list is not reloaded.
                    if (SelectedReportItem == null)
                    {
                        MessageService.ShowAlertMessage(message);
                        return;
                    }
                    OnReportExecute();
                }
                // After the report runs, the list is reloaded and the receipt with the saved id is
                // selected again.
                LoadViewModel();
                SelectRow(id);
            }
        }

        private void ShowMessage(string message)
        {
            // The alert is owned by the application's first open window.
            var windows = Application.Current.Windows;
            Telerik.Windows.Controls.RadWindow.Alert(new Telerik.Windows.Controls.DialogParameters
                {
                    Owner = windows[0],
                    Content = message
                }
            );
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
        }

        [CommandSecurity]
        private void OnSaveCommand()
        {
        }
    }
}
