using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using MethodDecorator.Fody.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Warehouse
{
    /// <summary>
    /// Shared MEF export: one pane instance and one list exist for the whole container.
    /// </summary>
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class StockTakeSheetPaneViewModel : PaneViewModelBase
    {

        /// <summary>
        /// The number-series key for this document type; it is also shown in the notification text.
        /// </summary>
        private const string NrSeriesEntityName = "WarehouseStockTakeSheet";

        private StockTakeSheet selectedItem;
        private ObservableCollection<StockTakeSheet> sheet;

        private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

        public StockTakeSheetPaneViewModel()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.SelectedItem != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedItem != null);
            this.IsFilterButtonsEnable = true;
        }

        public ObservableCollection<StockTakeSheet> StockTakeSheets
        {
            get { return this.sheet; }
            set
            {
                if (object.Equals(this.sheet, value)) return;
                this.sheet = value;
                this.OnPropertyChanged("StockTakeSheets");
            }
        }

        public StockTakeSheet SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                // Commands only re-query CanExecute on a real change, so Edit and Delete enable or
                // disable with the selection.
                if (object.Equals(this.selectedItem, value)) return;
                this.SetProperty(ref this.selectedItem, value, "SelectedItem");
                ((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (this.StockTakeSheets == null)
                this.StockTakeSheets = new ObservableCollection<StockTakeSheet>();

            // The selected sheet's Id is saved now because the merge below may replace the
            // instances.
            var selectedId = SelectedItem?.Id ?? 0;

            // A checked period takes priority over the search expression. When neither applies,
            // nothing is queried, and only entities already tracked by this context are merged.
            if (this.PeriodChecked == true)
                db.StockTakeSheet.Where(x => (x.Date >= this.StartDate && x.Date <= this.endDate))
                   .Include(x => x.Warehouse)
                    .Include(x => x.Employee)
                    .Include(x => x.StockTakeSheetLines)   // Include StockTakeSheetLines relationships
                    .Include(x => x.StockTakeSheetLines.Select(z => z.MeasureUnit))  // Include MeasureUnit (line-Item base) relationship
                    .Include(x => x.StockTakeSheetLines.Select(z => z.LineItem)) // Include Item - Warehouse Items
                    .Include(x => x.StockTakeSheetLines.Select(z => z.LineItem.MeasureUnit)) // Include MeasureUnit - Warehouse Items
                    .Include(x => x.StockTakeSheetLines.Select(z => z.LineItem.VatRate)) // Include Vat - Warehouse Items
                    .Include(x => x.StockTakeSheetLines.Select(z => z.StockSheet)) // Include StockTakeSheet
                    .Load();
            else if (this.SearchLambdaExpression != null)
                db.StockTakeSheet.Where(this.SearchLambdaExpression as Expression<Func<StockTakeSheet, bool>>)
                    .Include(x => x.Warehouse)
                    .Include(x => x.Employee)
                    .Include(x => x.StockTakeSheetLines)   // Include StockTakeSheetLines relationships
                    .Include(x => x.StockTakeSheetLines.Select(z => z.MeasureUnit)) // Include MeasureUnit (line-Item base) relationship
                    .Include(x => x.StockTakeSheetLines.Select(z => z.LineItem)) // Include Item - Warehouse Items
                    .Include(x => x.StockTakeSheetLines.Select(z => z.LineItem.MeasureUnit)) // Include MeasureUnit - Warehouse Items
                    .Include(x => x.StockTakeSheetLines.Select(z => z.LineItem.VatRate)) // Include Vat - Warehouse Items
                    .Include(x => x.StockTakeSheetLines.Select(z => z.StockSheet)) // Include StockTakeSheet
                    .Load();

            this.MergeLeftToRight(db.StockTakeSheet.Local, this.StockTakeSheets);

            if (selectedId > 0 && this.StockTakeSheets != null)
            {
                // SingleOrDefault gives null when the sheet is no longer loaded and throws if two
                // sheets share an Id.
                this.SelectedItem = this.StockTakeSheets.SingleOrDefault(x => x.Id == selectedId);
            }
        }

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            this.StockTakeSheets.Clear();
        }

        public override void CheckForMandatoryData()
        {
            using (var db = new WellaVoDbContext())
            {
                // Check if the number series selected by the user has expired
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(db, NrSeriesEntityName))
                    this.NotificationMessages.Add(string.Format(this.numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));

                // Check if theres any open number series in the numberSeries record. Throw a warning if it has no open numberseries.
                // This is more for reminding the user that he is not gonna be able to create some record in that form if he doesn't have an open number series.
                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(db, NrSeriesEntityName))
                    this.NotificationMessages.Add(string.Format(this.noOpenNumberSeries, NrSeriesEntityName));
            }
        }

        [CommandSecurity]// method will fail if user has no clearance to execute command
        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;

            // The filter is rebuilt only when Return is pressed; other keys leave the last search
            // as it was.
            this.SearchLambdaExpression = this.GetLambdaExpression<StockTakeSheet>();
            this.LoadViewModel();
        }

        private void SelectRow(int id)
        {
            this.SelectedItem = this.StockTakeSheets.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]// method will fail if user has no clearance to execute command
        private void OnAddCommand()
        {
            var currentItem = this.SelectedItem;
            // The dialog is modal, so the reload runs only after it closes. The previous selection
            // is then restored, not the new sheet.
            new FormController<StockTakeSheet, StockTakeSheetForm>(0, DataAction.New).ShowDialog();
            this.LoadViewModel();
            if (currentItem != null) this.SelectRow(currentItem.Id);
        }

        [CommandSecurity]// method will fail if user has no clearance to execute command
        private void OnEditCommand()
        {
            if (this.SelectedItem == null) return;
            var id = this.SelectedItem.Id;
            new FormController<StockTakeSheet, StockTakeSheetForm>(this.SelectedItem.Id, DataAction.Update).ShowDialog();
            this.LoadViewModel();
            this.SelectRow(id);
        }

        [CommandSecurity]// method will fail if user has no clearance to execute command
        private void OnDeleteCommand()
        {
            if (this.SelectedItem == null) return;
            var id = this.SelectedItem.Id;
            // After a delete, SelectRow finds no match and the selection becomes null.
            new FormController<StockTakeSheet, StockTakeSheetForm>(this.SelectedItem.Id, DataAction.Delete).ShowDialog();
            this.LoadViewModel();
            this.SelectRow(id);
        }
    }
}
