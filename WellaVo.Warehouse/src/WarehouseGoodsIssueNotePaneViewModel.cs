/*
 * Lists warehouse goods issue notes in a pane and opens a dialog form to add, edit or delete them.
 * LoadData fills the shared collection in one of two ways: by a date period, or by a search
 * expression that OnKeyUpCommand builds. Both are limited to the note type held in categoryId.
 * Each command shows its form as a dialog, reloads the pane, and then selects the row that was
 * chosen before. CheckForMandatoryData reports missing or expired number series for both issue and
 * receipt notes.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Warehouse
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class WarehouseGoodsIssueNotePaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Number series entity names; CheckForMandatoryData checks both the issue and the receipt
        /// series.
        /// </summary>
        private const string NrSeriesEntityWarehouseGoodsNoteIssueName = "WarehouseGoodsNoteIssue";
        private const string NrSeriesEntityWarehouseGoodsNoteReceiptName = "WarehouseGoodsNoteReceipt";

        /// <summary>
        /// Format strings that take the series name as their argument in CheckForMandatoryData.
        /// </summary>
        string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

        private WarehouseGoodsNote selectedItem;
        private int categoryId;
        private System.Collections.ObjectModel.ObservableCollection<WarehouseGoodsNote> warehouseNoteDetail;

        public WarehouseGoodsIssueNotePaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and delete are enabled only while a row is selected; the SelectedItem setter
            // re-raises CanExecuteChanged so the buttons track that.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            IsFilterButtonsEnable = true;
            // NoteType value that every query here filters on, so this pane shows only notes of
            // this document type.
            categoryId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.WarehouseDocumentsType, (int)DocumentTypeEnum.WarehouseGoodsNote);
        }

        public System.Collections.ObjectModel.ObservableCollection<WarehouseGoodsNote> WarehouseNoteDetail
        {
            get { return warehouseNoteDetail; }
            set
            {
                if (Equals(warehouseNoteDetail, value)) return;
                warehouseNoteDetail = value;
                OnPropertyChanged("WarehouseNoteDetail");
            }
        }

        public WarehouseGoodsNote SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (WarehouseNoteDetail == null)
            {
                WarehouseNoteDetail = new System.Collections.ObjectModel.ObservableCollection<WarehouseGoodsNote>();
            }
            // Remembers the selected note's id so the same row can be selected again after
            // reloading; 0 means there was no selection.
            int idToFocus = SelectedItem?.Id ?? 0;
            if (PeriodChecked != null && PeriodChecked.Value)
            {
                // The Include calls load the client, receiver, status, deliverer, supplier,
                // warehouse and lines, plus each line's currency, item, unit and note, together
                // with the notes.
                db.WarehouseGoodsNote.Where(x => x.Date >= StartDate && x.Date <= endDate && x.NoteType == categoryId).Include(x => x.Client).Include(x => x.Receiver).Include(x => x.Status).Include(x => x.Deliverer).Include(x => x.Supplier).Include(x => x.Warehouse).Include(x => x.Lines).Include(x => x.Lines.Select(z => z.CurrencyDetails)).Include(x => x.Lines.Select(z => z.LineItem))
                    .Include(x => x.Lines.Select(z => z.LineMeasureUnit)).Include(x => x.Lines.Select(z => z.GoodsNote)).Load();
            }
            else if (SearchLambdaExpression != null)
            {
                // The stored expression already requires NoteType == categoryId, because
                // OnKeyUpCommand combines that test with the search text; if neither branch runs,
                // nothing is queried here.
                db.WarehouseGoodsNote.Where(SearchLambdaExpression as System.Linq.Expressions.Expression<Func<WarehouseGoodsNote, bool>>).Include(x => x.Client).Include(x => x.Receiver).Include(x => x.Status).Include(x => x.Deliverer).Include(x => x.Supplier).Include(x => x.Warehouse).Include(x => x.Lines).Include(x => x.Lines.Select(z => z.CurrencyDetails)).Include(x => x.Lines.Select(z => z.LineItem))
                    .Include(x => x.Lines.Select(z => z.LineMeasureUnit)).Include(x => x.Lines.Select(z => z.GoodsNote)).Load();
            }
           
            // Hands the notes tracked by this context, including those just loaded, to
            // MergeLeftToRight with the displayed collection.
            MergeLeftToRight(db.WarehouseGoodsNote.Local, WarehouseNoteDetail);
            if (idToFocus > 0 && WarehouseNoteDetail != null)
            {
                // Gives null if the remembered note is no longer listed, for example after a
                // delete; SingleOrDefault throws if two rows share the id.
                SelectedItem = WarehouseNoteDetail.SingleOrDefault(x => x.Id == idToFocus);
            }

        }

        public override void ResetViewModel()
        {
            // Clears the selection first, which also disables edit and delete through the setter.
            SelectedItem = null;
            WarehouseNoteDetail.Clear();
        }

        public override void CheckForMandatoryData()
        {

            // Uses its own short-lived context. Each of the four checks adds at most one message,
            // so up to four messages in all.
            using (WellaVoDbContext db = new WellaVoDbContext())
            {

                if (db.NumberSeriesHasExpired(NrSeriesEntityWarehouseGoodsNoteIssueName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityWarehouseGoodsNoteIssueName));
                }

                if (!db.HasOpenNumberSeries(NrSeriesEntityWarehouseGoodsNoteIssueName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityWarehouseGoodsNoteIssueName));
                }

                if (db.NumberSeriesHasExpired(NrSeriesEntityWarehouseGoodsNoteReceiptName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityWarehouseGoodsNoteReceiptName));
                }

                if (!db.HasOpenNumberSeries(NrSeriesEntityWarehouseGoodsNoteReceiptName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityWarehouseGoodsNoteReceiptName));
                }

            }
        }

        [CommandSecurity]
        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only the Return key starts a search and reload.
            if (e.Key == Key.Return)
            {
                if (!string.IsNullOrWhiteSpace(SearchFilterText))
                {
                    // Example: for search text "abc", the result is x => x.NoteType == categoryId
                    // && (the filter from GetLambdaExpression).
                    var exp = GetLambdaExpression<WarehouseGoodsNote>();

                    //combine the left and right expressions into a lambda
                    var param = exp.Parameters[0];
                    // Reuses the search lambda's own parameter so both sides of the AndAlso refer
                    // to the same x.
                    var left = System.Linq.Expressions.Expression.Property(param, "NoteType");
                    SearchLambdaExpression = System.Linq.Expressions.Expression.AndAlso(System.Linq.Expressions.Expression.Equal(left, System.Linq.Expressions.Expression.Constant(categoryId)), exp.Body);
                    SearchLambdaExpression = System.Linq.Expressions.Expression.Lambda<Func<WarehouseGoodsNote, bool>>(SearchLambdaExpression, param);
                }
                
                // When the text is blank, the previous SearchLambdaExpression is kept and the pane
                // simply reloads.
                LoadViewModel();
            }

           
        }

        private void SelectRow(int id)
        {
            // Leaves the selection null when no row has this id.
            SelectedItem = WarehouseNoteDetail.SingleOrDefault(x => x.Id == id);
        }
        [CommandSecurity]
        private void OnAddCommand()
        {
            // Held before the dialog opens, because LoadViewModel may replace the selected object;
            // afterwards the previous row is selected again, not the new note.
            var lastItem = SelectedItem;
            FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm> formcontroller =
                new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(0,DataAction.Add, null, WarehouseOperationEnum.WarehouseGoodsIssue);
            formcontroller.ShowDialog();
            LoadViewModel();
            if (lastItem != null)
            {
                SelectRow(lastItem.Id);
            }
        }
        [CommandSecurity]
        private void OnEditCommand()
        {

            if (SelectedItem != null)
            {
                // The id is captured before the dialog, so the same note can be selected again
                // after reloading.
                var id = SelectedItem.Id;
                FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm> formcontroller =
                    new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(SelectedItem.Id, DataAction.Edit, null, WarehouseOperationEnum.WarehouseGoodsIssue);
                formcontroller.ShowDialog();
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
                FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm> formcontroller =
                    new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(SelectedItem.Id, DataAction.Delete, null, WarehouseOperationEnum.WarehouseGoodsIssue);
                formcontroller.ShowDialog();
                LoadViewModel();
                // After a successful delete the note is gone, so the selection becomes null.
                SelectRow(id);
            }
        }
    }

}
