/*
 * Lists goods receipt notes (the WarehouseOperationEnum.Income note type) in a pane, and opens a
 * form dialog to add, edit or delete one. LoadData picks a query from PeriodChecked and
 * SearchLambdaExpression and loads the matching notes, with their related entities and lines, into
 * the context. It then merges the context's tracked notes into the bound collection and restores
 * the previous selection by Id. OnKeyUpCommand builds a search filter restricted to the income
 * note type when Return is pressed, then reloads. Each command shows its dialog modally, reloads
 * and reselects the row. CheckForMandatoryData adds notifications when this entity's number series
 * has expired or none is open.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Resources;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;
using WellaVo.Data.NumberSeries;
using System.Collections.ObjectModel;
using WellaVo.Data;
using Telerik.Windows.Data;


namespace WellaVo.Warehouse
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WarehouseGoodsReceiptNotePaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Entity name passed to both number series checks and used as the format argument of their
        /// messages.
        /// </summary>
        private const string NrSeriesEntityName = "WarehouseGoodsNoteReceipt";
        private WarehouseGoodsNote selectedItem;
        /// <summary>
        /// Income note type id, computed once in the constructor; both the period query and the
        /// search filter built in OnKeyUpCommand compare NoteType to it.
        /// </summary>
        private int categoryId;
        private ObservableCollection<WarehouseGoodsNote> warehouseNoteDetail;
        /// <summary>
        /// Localized text is read once, when the view model is created, and later used as a format
        /// string with the entity name.
        /// </summary>
        private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
        private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");



        public WarehouseGoodsReceiptNotePaneViewModel()
        {
            //Assign command handlers for the 'Add', 'Edit' and 'Delete' commands.
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and Delete can run only while a row is selected; the SelectedItem setter raises
            // CanExecuteChanged so their buttons follow the selection.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            IsFilterButtonsEnable = true;

            categoryId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.WarehouseOperation, (int)WarehouseOperationEnum.Income);
        }

        public ObservableCollection<WarehouseGoodsNote> WarehouseNoteDetail
        {
            get { return warehouseNoteDetail; }
            set
            {
                if (Equals(warehouseNoteDetail, value))
                {
                    return;
                }

                warehouseNoteDetail = value;
                OnPropertyChanged(nameof(WarehouseNoteDetail));
            }
        }

        public WarehouseGoodsNote SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Returning early means the command refresh below runs only when the selection
                // really changes.
                if (Equals(selectedItem, value))
                {
                    return;
                }

                SetProperty(ref selectedItem, value);

                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {

            // The collection is created on the first load so that MergeLeftToRight always has a
            // target.
            if (WarehouseNoteDetail == null)
            {
                WarehouseNoteDetail = new ObservableCollection<WarehouseGoodsNote>();
            }

            // The selected Id is kept before reloading so the same note can be selected again on
            // the refreshed instances; 0 means nothing was selected.
            var id = SelectedItem?.Id ?? 0;

            // There are three cases. True queries by date range and income type. False or null
            // uses the search expression if one exists. Otherwise no query runs and only notes the
            // context already tracks are merged.
            if (PeriodChecked.HasValue)
            {
                if (PeriodChecked.Value)
                {
                    // Load puts the matches into the context's tracked set instead of returning
                    // them. The Includes fetch the note's related entities and each line's
                    // currency details, item, measure unit and parent note in the same query.
                    db.WarehouseGoodsNote
                        .Where(x => x.Date >= StartDate && x.Date <= endDate && x.NoteType == categoryId)
                        .Include(x => x.Client)
                        .Include(x => x.Receiver)
                        .Include(x => x.Status)
                        .Include(x => x.Deliverer)
                        .Include(x => x.Supplier)
                        .Include(x => x.Warehouse)
                        .Include(x => x.Lines)
                        .Include(x => x.Lines.Select(z => z.CurrencyDetails))
                        .Include(x => x.Lines.Select(z => z.LineItem))
                        .Include(x => x.Lines.Select(z => z.LineMeasureUnit))
                        .Include(x => x.Lines.Select(z => z.GoodsNote))
                        .Load();
                }
                else if (SearchLambdaExpression != null)
                {
                    // The search expression is the only filter here; the income type check is
                    // already part of the expression built in OnKeyUpCommand.
                    db.WarehouseGoodsNote.Where(SearchLambdaExpression as Expression<Func<WarehouseGoodsNote, bool>>)
                        .Include(x => x.Client)
                        .Include(x => x.Receiver)
                        .Include(x => x.Status)
                        .Include(x => x.Deliverer)
                        .Include(x => x.Supplier)
                        .Include(x => x.Warehouse)
                        .Include(x => x.Lines)
                        .Include(x => x.Lines.Select(z => z.CurrencyDetails))
                        .Include(x => x.Lines.Select(z => z.LineItem))
                        .Include(x => x.Lines.Select(z => z.LineMeasureUnit))
                        .Include(x => x.Lines.Select(z => z.GoodsNote))
                        .Load();
                }
            }
            else if (SearchLambdaExpression != null)
            {
                db.WarehouseGoodsNote.Where(SearchLambdaExpression as Expression<Func<WarehouseGoodsNote, bool>>)
                    .Include(x => x.Client)
                    .Include(x => x.Receiver)
                    .Include(x => x.Status)
                    .Include(x => x.Deliverer)
                    .Include(x => x.Supplier)
                    .Include(x => x.Warehouse)
                    .Include(x => x.Lines)
                    .Include(x => x.Lines.Select(z => z.CurrencyDetails))
                    .Include(x => x.Lines.Select(z => z.LineItem))
                    .Include(x => x.Lines.Select(z => z.LineMeasureUnit))
                    .Include(x => x.Lines.Select(z => z.GoodsNote))
                    .Load();
            }
            // Local holds every WarehouseGoodsNote this context tracks, including any loaded
            // before this call, and serves as the source merged into the bound collection.
            MergeLeftToRight(db.WarehouseGoodsNote.Local, WarehouseNoteDetail);

            if (id > 0 && WarehouseNoteDetail != null)
            {
                // SingleOrDefault gives null when the note is no longer present, for example after
                // a delete, which clears the selection and disables Edit and Delete.
                SelectedItem = WarehouseNoteDetail.SingleOrDefault(x => x.Id == id);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            // Requires LoadData to have run once, since the collection is created there.
            WarehouseNoteDetail.Clear();
        }

        public override void CheckForMandatoryData()
        {
            // Uses its own short-lived context, separate from the one handed to LoadData.
            using (var ctx = new WellaVoDbContext())
            {
                // The two checks are independent, so both messages can be added in one call.
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(ctx, NrSeriesEntityName))
                {
                    string errorMessage = string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName);

                    NotificationMessages.Add(errorMessage);
                }

                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(ctx, NrSeriesEntityName))
                {
                    string errorMessage = string.Format(noOpenNumberSeries, NrSeriesEntityName);

                    NotificationMessages.Add(errorMessage);
                }
            }
        }
        [CommandSecurity]
        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only Return starts a search; every other key is ignored.
            if (e.Key != Key.Return)
            {
                return;
            }

            // With blank text the previous SearchLambdaExpression is kept and the view just
            // reloads.
            if (!string.IsNullOrWhiteSpace(SearchFilterText))
            {
                Expression<Func<WarehouseGoodsNote, bool>> lambda = GetLambdaExpression<WarehouseGoodsNote>();

                // The text filter's own parameter is reused so the combined body and the new
                // lambda share one ParameterExpression; a new parameter would leave the body
                // referring to an unbound one.
                var param = lambda.Parameters[0];

                MemberExpression isDeleted = Expression.Property(param, nameof(WarehouseGoodsNote.NoteType));

                // Example: with categoryId 5 the filter becomes x => x.NoteType == 5 && (text
                // filter body).
                SearchLambdaExpression = Expression.AndAlso(Expression.Equal(isDeleted, Expression.Constant(this.categoryId)), lambda.Body);

                // Wrapping the body back into a typed lambda lets LoadData's cast to
                // Expression<Func<WarehouseGoodsNote, bool>> succeed.
                SearchLambdaExpression = Expression.Lambda<Func<WarehouseGoodsNote, bool>>(SearchLambdaExpression, param);

            }
            LoadViewModel();
        }

        private void SetCanDelete()
        {
            if (SelectedItem == null)
            {
                return;
            }

            var id = SelectedItem.Id;

            using (var ctx = new WellaVoDbContext())
            {
                ctx.WarehouseGoodsNote.Where(x => x.Id == id).Load();

                ctx.WarehouseGoodsNote.Local.FirstOrDefault();
            }
        }

        private void SelectRow(int id)
        {
            // Gives null when no row has this Id, and throws if two rows share it.
            SelectedItem = WarehouseNoteDetail.SingleOrDefault(x => x.Id == id);
        }
        [CommandSecurity]
        private void OnAddCommand()
        {
            // Saved before the dialog, so after reloading the previously selected note is selected
            // again, not the newly added one.
            var currentSelection = SelectedItem;

            // Id 0 with DataAction.Add opens an empty form; ShowDialog blocks until it closes, so
            // the reload below sees whatever was saved.
            new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(0, DataAction.Add, null, WarehouseOperationEnum.Income).ShowDialog();

            LoadViewModel();

            if (currentSelection != null)
            {
                SelectRow(currentSelection.Id);
            }
        }
        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem != null)
            {
                // The Id is copied first because reloading can replace the SelectedItem instance.
                var selectedItem = SelectedItem.Id;

                new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(SelectedItem.Id, DataAction.Edit, null, WarehouseOperationEnum.Income).ShowDialog();

                LoadViewModel();

                SelectRow(selectedItem);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem != null)
            {
                var selectedItem = SelectedItem.Id;

                // If the note is deleted, SelectRow finds no match after the reload and clears the
                // selection.
                new FormController<WarehouseGoodsNote, WarehouseGoodsNoteForm>(SelectedItem.Id, DataAction.Delete, null, WarehouseOperationEnum.Income).ShowDialog();

                LoadViewModel();

                SelectRow(selectedItem);
            }
        }
    }
}
