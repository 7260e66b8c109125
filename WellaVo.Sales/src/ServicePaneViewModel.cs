/*
 * Backs a pane listing ItemDetail rows whose CategoryNo is 1 and that are not system rows, with
 * add, edit and delete done through a modal item form. The filter kept in SearchLambdaExpression
 * is built at construction, rebuilt when Enter is pressed and applied by LoadData, which merges
 * the loaded rows into ItemList. After each command's dialog closes, the pane reloads and
 * reselects the previous row by id. Changing SelectedItem makes edit and delete re-check whether
 * they are enabled.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    /// <summary>
    /// MEF shares a single instance, so ItemList, the selection and the filter outlive any one view
    /// of the pane.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ServicePaneViewModel : PaneViewModelBase
    {
        private ItemDetail selectedItem;
        private ObservableCollection<ItemDetail> itemList;

        [ImportingConstructor]
        public ServicePaneViewModel()
        {
            // Delegate Command initialization
            AddCommand = new DelegateCommand(OnAddCommand);
            // Both commands need a selection; the SelectedItem setter raises CanExecuteChanged so
            // buttons update when it changes.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);

            // Default state
            SearchChecked = true;
            PeriodChecked = false;
            IsFilterButtonsEnable = false;

            // Ensures the first load is filtered to CategoryNo 1 even before any search.
            SetServiceEmptyLambda();
        }

        /// <summary>
        /// Gets or sets the selected task pane item.
        /// </summary>
        public ItemDetail SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                SetProperty(ref selectedItem, value);
                (EditCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                (DeleteCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<ItemDetail> ItemList
        {
            get { return itemList; }
            set
            {
                if (Equals(itemList, value)) return;
                SetProperty(ref itemList, value);
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (ItemList == null) ItemList = new ObservableCollection<ItemDetail>();
            // The id is read before the merge so the same row can be found again afterwards; 0
            // skips restoring.
            var id = SelectedItem != null ? SelectedItem.Id : 0;
            // Rows matching the filter and not marked IsSystem are loaded into the context's Local
            // set, then merged into the bound list; the cast requires the stored filter to be a
            // lambda over ItemDetail.
            db.ItemDetail.Include(x => x.CategoryItem).Where(SearchLambdaExpression as Expression<Func<ItemDetail, bool>>).Where(x => !x.IsSystem).Load();
            MergeLeftToRight(db.ItemDetail.Local, ItemList);
            // A row no longer present leaves SelectedItem null; duplicate ids would make
            // SingleOrDefault throw.
            if (id > 0 && ItemList != null) SelectedItem = ItemList.SingleOrDefault(x => x.Id == id); // Restore SelectedItem
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            ItemList.Clear();
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Keys other than Enter do nothing.
            if (e.Key != Key.Enter) return;
            if (!string.IsNullOrWhiteSpace(SearchFilterText))
            {
                var lambda = GetLambdaExpression<ItemDetail>();
                // The body from GetLambdaExpression refers to this parameter, so the new lambda
                // must use the same object to bind it.
                var param = lambda.Parameters[0];
                var prop = Expression.Property(param, "CategoryNo");
                // For example, with search text, x => body becomes x => x.CategoryNo == 1 && body;
                // with blank text the else branch restores the plain CategoryNo == 1 filter.
                SearchLambdaExpression = Expression.AndAlso(Expression.Equal(prop, Expression.Constant(1)), lambda.Body);
                SearchLambdaExpression = Expression.Lambda<Func<ItemDetail, bool>>(SearchLambdaExpression, param);
            }
            else
                SetServiceEmptyLambda();
            LoadViewModel();
        }

        private void SetServiceEmptyLambda()
        {
            var param = Expression.Parameter(typeof(ItemDetail));
            // CategoryNo has to be an int property, or Expression.Equal with the int constant
            // throws.
            var prop = Expression.Property(param, "CategoryNo");
            SearchLambdaExpression = Expression.Lambda<Func<ItemDetail, bool>>(
                        Expression.Equal(prop, Expression.Constant(1)), param);
        }

        // Restore SelectRow
        private void SelectRow(int id)
        {
            SelectedItem = ItemList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // Saved before the dialog because LoadViewModel afterwards can replace or clear the
            // selection.
            var item = SelectedItem;
            // Id 0 and Insert start a new record; the last argument is 1, the value this pane's
            // filter compares CategoryNo against.
            new FormController<Item, ItemForm>(0, DataAction.Insert, null, 1).ShowDialog();
            LoadViewModel();
            if (item != null) SelectRow(item.Id); // Restore SelectedItem after Refresh
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem != null)
            {
                int id = SelectedItem.Id;
                // The id is passed so the form opens the selected record for update.
                new FormController<Item, ItemForm>(SelectedItem.Id, DataAction.Update, null, 1).ShowDialog();
                LoadViewModel();
                SelectRow(id); // Restore SelectedItem after Refresh
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem != null)
            {
                int id = SelectedItem.Id;
                new FormController<Item, ItemForm>(SelectedItem.Id, DataAction.Delete, null, 1).ShowDialog();
                LoadViewModel();
                // If the delete succeeded, the id is no longer in ItemList and SelectRow sets
                // SelectedItem to null.
                SelectRow(id); // Restore SelectedItem after Refresh
            }
        }
    }
}
