/*
 * Shows price lists in a pane. LoadData eager-loads price lists with their lines and related
 * details into the context, optionally filtered by the search expression. It wraps each loaded
 * entity in a PriceListVM, flagged active when its Id is among the context's active price list
 * ids, and merges the result into the bound collection. Pressing Enter in the search box sets or
 * clears that filter and reloads. The add, edit, delete and copy commands open modal forms,
 * reload, and then reselect the previous row by Id.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using Omu.ValueInjecter;

namespace WellaVo.Sales
{
    /// <summary>
    /// MEF shares a single instance of this view model among all importers of the same container.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class PriceListPaneViewModel : PaneViewModelBase
    {
        private ObservableCollection<PriceListVM> priceListList;
        private PriceListVM selectedItem;
        private bool isLambdaEnable;

        [ImportingConstructor]
        public PriceListPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit, delete and copy can run only with a row selected; the SelectedItem setter
            // raises CanExecuteChanged so bound buttons refresh.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            CopyCommand = new DelegateCommand(OnCopyCommand, () => SelectedItem != null);
            SearchChecked = true;
            PeriodChecked = false;
            IsFilterButtonsEnable = false;
        }

        public ObservableCollection<PriceListVM> PriceListList
        {
            get { return priceListList; }
            set
            {
                if (Equals(priceListList, value)) return;
                SetProperty(ref priceListList, value);
            }
        }

        public PriceListVM SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Returning early on an unchanged value avoids re-raising CanExecuteChanged for
                // the three commands.
                if (Equals(selectedItem, value)) return;
                SetProperty(ref selectedItem, value);
                ((DelegateCommand) this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand) this.DeleteCommand).RaiseCanExecuteChanged();
                this.CopyCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Decides whether LoadData applies SearchLambdaExpression; OnKeyUpCommand sets it from the
        /// search text.
        /// </summary>
        public bool IsLambdaEnable
        {
            get { return isLambdaEnable; }
            set
            {
                if (isLambdaEnable == value) return;
                isLambdaEnable = value;
                OnPropertyChanged("IsLambdaEnable");
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (PriceListList == null)
                PriceListList = new ObservableCollection<PriceListVM>();

            // The current selection's Id is kept across the reload; 0 stands for no selection and
            // is never reselected.
            int selectionId = SelectedItem != null ? SelectedItem.Id : 0;
            
            // Both branches include the same navigation paths, so lines, items with their measure
            // units, currency, details and quantity units arrive with each price list; Load fills
            // the context's Local cache instead of returning a list.
            if (IsLambdaEnable)
                db.PriceList.Where(SearchLambdaExpression as Expression<Func<PriceList, bool>>)
                    .Include(x => x.LinesWithPicture)
                    .Include(x => x.LinesWithPicture.Select(z => z.ItemDetail))
                    .Include(x => x.LinesWithPicture.Select(z => z.ItemDetail.MeasureUnit))
                    .Include(x => x.LinesWithPicture.Select(z => z.CurrencyDetail))
                    .Include(x => x.LinesWithPicture.Select(z => z.PriceListDetail))
                    .Include(x => x.LinesWithPicture.Select(z => z.MinQuantityMeasureUnit))
                    .Include(x => x.LinesWithPicture.Select(z => z.RoundingStepMeasureUnit))
                    .Load();
            else
                db.PriceList
                    .Include(x => x.LinesWithPicture)
                    .Include(x => x.LinesWithPicture.Select(z => z.ItemDetail))
                    .Include(x => x.LinesWithPicture.Select(z => z.ItemDetail.MeasureUnit))
                    .Include(x => x.LinesWithPicture.Select(z => z.CurrencyDetail))
                    .Include(x => x.LinesWithPicture.Select(z => z.PriceListDetail))
                    .Include(x => x.LinesWithPicture.Select(z => z.MinQuantityMeasureUnit))
                    .Include(x => x.LinesWithPicture.Select(z => z.RoundingStepMeasureUnit))
                    .Load();

            var pIds = db.ActivePriceListsId();

            var curList = new ObservableCollection<PriceListVM>();
            // Reads the entities that Load placed in the context's Local cache.
            foreach (var r in db.PriceList.Local)
            {
                var pvm = new PriceListVM();
                // ValueInjecter copies same-named properties from the entity; IsActive is set
                // afterwards from the active id set.
                pvm.InjectFrom(r);
                
                pvm.IsActive = pIds.Contains(pvm.Id);
                curList.Add(pvm);
            }

            // The fresh list and the bound collection go to MergeLeftToRight; the bound collection
            // is not reassigned here.
            MergeLeftToRight(curList, priceListList);


            // If row 7 was selected, the row with Id 7 is selected again; if it no longer exists,
            // SingleOrDefault yields null and the selection clears.
            if (selectionId > 0 && priceListList != null)
                SelectedItem = priceListList.SingleOrDefault(x => x.Id == selectionId);
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            PriceListList.Clear();
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only Enter triggers a search; other keys leave filter and data unchanged.
            if (e.Key != Key.Enter)
                return;

            if (!string.IsNullOrWhiteSpace(SearchFilterText))
            {
                SearchLambdaExpression = GetLambdaExpression<PriceList>();
                IsLambdaEnable = true;
            }
            else
            {
                //default filter expression
                SearchLambdaExpression = Expression.Empty();
                IsLambdaEnable = false;
            }

            LoadViewModel();
        }

        /// <summary>
        /// Builds the predicate x =&gt; x.CategoryNo == 2 over ItemDetail; an item with CategoryNo
        /// 2 passes, one with 3 does not.
        /// </summary>
        private void SetProductEmptyLambda()
        {
            var argExpression = Expression.Parameter(typeof(ItemDetail));
            var categoryNoProp = Expression.Property(argExpression, "CategoryNo");
            const int categoryServices = 2;
            var toZeroEqual = Expression.Equal(categoryNoProp, Expression.Constant(categoryServices));
            SearchLambdaExpression = Expression.Lambda<Func<ItemDetail, bool>>(toZeroEqual, argExpression);
        }

        private void SelectRow(int id)
        {
            // Yields null when no row has the Id, and throws if several rows share it.
            SelectedItem = PriceListList.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            var category = new Category();
            // The selection is restored at the end whether or not the category dialog is
            // confirmed.
            var saveSelectedItem = SelectedItem;
            // The category dialog fills category, and its Id then seeds the new price list form.
            var fc = new FormController<Item, ItemCategoryForm>(0, DataAction.Add, null, category);
            if (fc.ShowDialog())
            {
                // The price list form opens only after the category dialog is confirmed.
                new FormController<PriceList, PriceListForm>(0, DataAction.Add, null, category.Id).ShowDialog();
                LoadViewModel();
            }
            if (saveSelectedItem != null) SelectRow(saveSelectedItem.Id);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem == null) return;

            // The Id is captured before the dialog and reload, which may replace or clear
            // SelectedItem.
            var savedId = SelectedItem.Id;

            new FormController<PriceList, PriceListForm>(SelectedItem.Id, DataAction.Edit).ShowDialog();
            LoadViewModel();
            SelectRow(savedId);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem == null) return;

            var savedId = SelectedItem.Id;

            new FormController<PriceList, PriceListForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();
            LoadViewModel();
            // After a delete the row is usually gone, so SelectRow leaves the selection null.
            SelectRow(savedId);
        }

        [CommandSecurity]
        private void OnCopyCommand()
        {
            if (SelectedItem == null) return;

            var savedId = SelectedItem.Id;

            new FormController<PriceList, PriceListForm>(SelectedItem.Id, DataAction.Copy).ShowDialog();
            LoadViewModel();
            // The source row is reselected, not the new copy.
            SelectRow(savedId);
        }
    }
}
