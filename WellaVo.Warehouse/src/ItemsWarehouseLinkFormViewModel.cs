/*
 * Lets the user link goods items to cells of one warehouse in a dialog. The warehouse id arrives
 * as the first form parameter. InitModel reads that id, creates the add and delete commands, and
 * loads goods items with their warehouse links into the shared DbContext. InitItems then wraps
 * each tracked item in an ItemVM filtered to that warehouse, and loads the warehouse's cells. Add
 * and delete only stage changes in the context, and SaveChanges writes them only when every staged
 * link has a cell chosen.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Warehouse {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ItemsWarehouseLinkFormViewModel : FormViewModelBase<Item> {
        private string warehousesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WarehousesRequiredNotificationMessage", null, null);

        private ItemWarehouseCellLink selectedCellLink;
        private int selectedWarehousesId;
        private ObservableCollection<ItemVM> items;
        private ObservableCollection<WarehouseCell> cells;
        private DelegateCommand<ItemVM> addCommand;
        private DelegateCommand deleteCommand;

        public ItemsWarehouseLinkFormViewModel() {
            
        }

        /// <summary>
        /// Id of the warehouse whose links and cells are shown; it is set once from Parameters[0]
        /// in InitModel and then used to filter links and query cells.
        /// </summary>
        public int SelectedWarehousesId {
            get => selectedWarehousesId;
            set {
                if(selectedWarehousesId == value) {
                    return;
                }

                selectedWarehousesId = value;
                OnPropertyChanged("SelectedWarehousesId");
            }
        }

        public ObservableCollection<ItemVM> Items {
            get => items;
            set {
                if(System.Object.Equals(items, value)) {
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
        /// DeleteCommand's can-execute predicate reads this selection, so it is re-evaluated after
        /// every change; DeleteCommand must already exist, which InitModel ensures before the view
        /// can select anything.
        /// </summary>
        public ItemWarehouseCellLink SelectedCellLink {
            get => selectedCellLink;
            set {
                if(System.Object.Equals(selectedCellLink, value)) {
                    return;
                }

                SetProperty(ref selectedCellLink, value, "SelectedCellLink");

                DeleteCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Name of the current UI culture, for example "de-DE", exposed for binding.
        /// </summary>
        public string Culture {
            get => CultureInfo.CurrentCulture.Name;
        }

        public DelegateCommand<ItemVM> AddCommand {
            get => addCommand;
            set {
                if(Equals(addCommand, value)) {
                    return;
                }

                addCommand = value;
                OnPropertyChanged("AddCommand");
            }
        }

        public DelegateCommand DeleteCommand {
            get => deleteCommand;
            set {
                if(Object.Equals(deleteCommand, value)) {
                    return;
                }

                deleteCommand = value;
                OnPropertyChanged("DeleteCommand");
            }
        }

        public override void InitModel() {
            IsDetail = false;
            DialogResult = false;

            // Parameters[0] must hold a boxed int, otherwise the cast throws InvalidCastException.
            SelectedWarehousesId = (int)Parameters[0];

            AddCommand = new DelegateCommand<ItemVM>(OnAddCommand);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedCellLink != null);

            // Load fills DbContext.Item.Local, which InitItems iterates, so this must run first;
            // Include brings each item's WarehouseLinks in the same query.
            DbContext.Item.Include(x => x.WarehouseLinks).Where(x => x.CategoryId == EnumConstants.Goods.Id).Load();

            InitItems();
        }

        private void OnDeleteCommand() {
            if(SelectedCellLink != null) {
                // Remove only marks the link as deleted in the context; the row is deleted when
                // SaveChanges succeeds.
                DbContext.ItemWarehouseCellLink.Remove(SelectedCellLink);
            }
        }

        private void OnAddCommand(ItemVM itemVm) {
            if(itemVm != null) {
                // The new link gets only ItemId; WarehouseCellId stays 0 until the user picks a
                // cell, and IsModelValid blocks saving until then.
                var cellLink = new ItemWarehouseCellLink {
                    ItemId = itemVm.Item.Id
                };

                // The link is added to the item view model and a change is raised so the grid
                // shows the new row, then it is tracked by the context so saving inserts it.
                itemVm.ItemWarehouseLinks.Add(cellLink);

                itemVm.PropertyChangeItemWarehouseLinks();

                DbContext.ItemWarehouseCellLink.Add(cellLink);
            }
        }

        public override void SaveChanges() {
            // Resetting first keeps an earlier failure from sticking; an invalid model returns
            // with HasError false and nothing saved, while an exception from the base save is
            // shown in an error box and sets HasError.
            HasError = false;

            if(!IsModelValid()) {
                return;
            }

            try {
                base.SaveChanges();
            } catch(Exception ex) {
                MessageService.ShowErrorBox(ex);
                HasError = true;
            }
        }

        protected override bool IsModelValid() {
            // Local holds added and unchanged links but not deleted ones; for example, one freshly
            // added link still at cell 0 makes this return false and skips the save.
            if(DbContext.ItemWarehouseCellLink.Local.Any(x => x.WarehouseCellId == 0)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reuses the existing Items collection by clearing it, so bindings keep the same instance;
        /// every Item tracked by the context becomes one ItemVM.
        /// </summary>
        private void InitItems() {
            if(Items == null) {
                Items = new ObservableCollection<ItemVM>();
            } else {
                Items.Clear();
            }

            foreach(var itemDBO in DbContext.Item.Local) {
                ItemVM itemVm = new ItemVM(itemDBO);
                itemVm.FilterLinksByWarehouseId(SelectedWarehousesId);
                Items.Add(itemVm);
            }

            // Cells of the selected warehouse are queried from the database, ordered by Aisle,
            // then Bay, then Height.
            var tmpCells = DbContext.WarehouseCell.Where(x => x.WarehouseId == SelectedWarehousesId)
                .OrderBy(x => x.Aisle)
                .ThenBy(x => x.Bay)
                .ThenBy(x => x.Height)
                .ToList();

            Cells = new ObservableCollection<WarehouseCell>(tmpCells);
            OnPropertyChanged(() => Cells);
        }
    }
}
