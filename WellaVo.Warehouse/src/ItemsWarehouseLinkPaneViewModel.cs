/*
 * Keeps a shared pane that lists the non-cancelled warehouses. For the selected warehouse it also
 * shows goods items, with links filtered to that warehouse, and that warehouse's cells. Each
 * LoadViewModel call reads through a new WellaVoDbContext that is disposed when loading ends.
 * Choosing a warehouse triggers a reload. The edit command opens the link form dialog for the
 * warehouse's id and reloads afterwards, so changes saved there appear in the pane.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Warehouse {
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class ItemsWarehouseLinkPaneViewModel : PaneViewModelBase {
        private Data.Models.Warehouse selectedWarehouse;
        private ObservableCollection<Data.Models.Warehouse> warehouses;
        private ObservableCollection<ItemVM> items;
        private ObservableCollection<WarehouseCell> cells;

        public ItemsWarehouseLinkPaneViewModel() {
            // Add and Delete have predicates that return false, so they never execute; Edit is
            // enabled only while a warehouse is selected.
            AddCommand = new DelegateCommand(OnAddCommand, () => false);
            EditCommand = new DelegateCommand(OnEditCommand, () => (SelectedWarehouse != null));
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => false);

            IsFilterButtonsEnable = true;
        }

        public ObservableCollection<Data.Models.Warehouse> Warehouses {
            get => warehouses;
            set {
                if(Equals(warehouses, value)) {
                    return;
                }

                warehouses = value;
                OnPropertyChanged("Warehouses");
            }
        }

        public ObservableCollection<ItemVM> Items {
            get => items;
            set {
                if(Equals(items, value)) {
                    return;
                }

                items = value;
                OnPropertyChanged("Items");
            }
        }

        public ObservableCollection<WarehouseCell> Cells {
            get => cells;
            set {
                if(Equals(cells, value)) {
                    return;
                }

                cells = value;
                OnPropertyChanged("Cells");
            }
        }

        /// <summary>
        /// Each new selection re-evaluates the edit command and reloads the whole pane from the
        /// database; selecting null reloads the warehouse list and leaves Items empty.
        /// </summary>
        public Data.Models.Warehouse SelectedWarehouse {
            get => selectedWarehouse;
            set {
                if(Equals(selectedWarehouse, value)) {
                    return;
                }

                SetProperty(ref selectedWarehouse, value, "SelectedWarehouse");

                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();

                LoadViewModel();
            }
        }

        public override void LoadViewModel() {
            if(Items == null) {
                Items = new ObservableCollection<ItemVM>();
            }

            // Items is cleared on every load so rows from a previous warehouse or search do not
            // remain.
            Items.Clear();

            using(var context = new WellaVoDbContext()) {
                context.Warehouse.Where(x => !x.Cancelled).Load();

                // Local holds the non-cancelled warehouses loaded just above, so the list is
                // replaced with a fresh collection on each reload.
                Warehouses = context.Warehouse.Local;

                // With no selection only the warehouse list is filled and Items stays empty.
                if(SelectedWarehouse != null) {
                    InitItems(context);
                }
            }
        }

        [CommandSecurity]
        public override void OnKeyUpCommand(KeyEventArgs e) {

            // Only the Return key starts a search; other keys are ignored.
            if(e.Key != Key.Return) {
                return;
            }

            SearchLambdaExpression = GetLambdaExpression<ItemVM>();
            LoadViewModel();
        }

        [CommandSecurity]
        private void OnAddCommand() {

        }

        [CommandSecurity]
        private void OnEditCommand() {
            if(selectedWarehouse != null) {
                int selectedWarehousesId = selectedWarehouse.Id;
                // A warehouse with Id 0 opens no dialog, but the pane is still reloaded.
                if(selectedWarehousesId > 0) {
                    // The warehouse id is passed as the form's parameter; the link form reads its
                    // first parameter as that id.
                    new FormController<Item, ItemsWarehouseLinkForm>(parameters: selectedWarehousesId).ShowDialog();
                }

                // Reloading after the dialog closes, whether or not it saved, makes the pane
                // reflect the database again.
                LoadViewModel();
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand() {

        }

        private void InitItems(WellaVoDbContext context) {
            // Goods items are loaded with measure unit, supplier and warehouse links in one query
            // into this load's context, whose Local set is then iterated.
            context.Item.Include(x => x.MeasureUnit).Include(x => x.Supplier).Include(x => x.WarehouseLinks).Where(x => x.CategoryId == EnumConstants.Goods.Id).Load();

            foreach(var itemDBO in context.Item.Local) {
                var itemVm = new ItemVM(itemDBO);
                itemVm.FilterLinksByWarehouseId(selectedWarehouse.Id);
                Items.Add(itemVm);
            }

            // Cells are ordered by Aisle, then Bay, then Height, the same order the link form
            // uses.
            var tmpCells = context.WarehouseCell.Where(x => x.WarehouseId == selectedWarehouse.Id)
                .OrderBy(x => x.Aisle)
                .ThenBy(x => x.Bay)
                .ThenBy(x => x.Height)
                .ToList();

            Cells = new ObservableCollection<WarehouseCell>(tmpCells);
            OnPropertyChanged(() => Cells);
        }
        private bool CanEditCommand() {
            return SelectedWarehouse != null;
        }
    }
}
