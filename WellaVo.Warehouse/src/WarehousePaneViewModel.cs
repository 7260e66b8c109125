/*
 * Backs the warehouse list pane. LoadData fills a shared observable collection from the context's
 * Warehouse set and restores the selection by id. The Add, Edit and Delete commands each open the
 * warehouse wizard form as a dialog in the matching DataAction mode. After the dialog closes, each
 * handler calls LoadViewModel and reselects a row by the id it noted before the dialog opened.
 * Edit and Delete are enabled only while a warehouse is selected, and the SelectedWarehouse setter
 * keeps this current by re-raising their CanExecuteChanged.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using System.Collections.ObjectModel;
using System.Data.Entity;
using WellaVo.Infrastructure;

namespace WellaVo.Warehouse
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WarehousePaneViewModel : PaneViewModelBase
    {
        Data.Models.Warehouse selectedWarehouse;
        public WarehousePaneViewModel()
        {
            this.AddCommand = new DelegateCommand(this.OnAddCommand);
            // These predicates are checked again only when CanExecuteChanged is raised, which the
            // SelectedWarehouse setter does on each change.
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.SelectedWarehouse != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.SelectedWarehouse != null);
        }

        private ObservableCollection<Data.Models.Warehouse> warehouses;
        public ObservableCollection<Data.Models.Warehouse> Warehouses
        {
            get { return this.warehouses; }
            set
            {
                if (!object.Equals(this.warehouses, value))
                {
                    this.warehouses = value;
                    this.OnPropertyChanged("Warehouses");
                }
            }
        }

        public Data.Models.Warehouse SelectedWarehouse
        {
            get { return this.selectedWarehouse; }
            set
            {
                // Guarding on a real change stops the two commands from re-raising when the same
                // object is assigned again.
                if (!object.Equals(this.selectedWarehouse, value))
                {
                    this.SetProperty(ref this.selectedWarehouse, value, nameof(this.SelectedWarehouse));
                    ((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
                    ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public Data.Models.Warehouse SelectedItem => this.SelectedWarehouse;

        protected override void LoadData(WellaVoDbContext db)
        {
            if (this.Warehouses == null)
            {
                this.Warehouses = new ObservableCollection<Data.Models.Warehouse>();
            }
            // The id is taken before the reload so the row can be looked up again in the merged
            // collection; an id of 0 means nothing was selected and skips the lookup.
            int selectedId = this.SelectedWarehouse != null ? this.SelectedWarehouse.Id : 0;
            db.Warehouse.Load();
            this.MergeLeftToRight(db.Warehouse.Local, this.Warehouses);
            if (selectedId > 0 && this.Warehouses != null)
            {
                // If the row is gone after the reload, SingleOrDefault returns null and clears the
                // selection, which disables Edit and Delete.
                this.SelectedWarehouse = this.Warehouses.SingleOrDefault(x => x.Id == selectedId);
            }
        }

        public override void ResetViewModel()
        {
            this.SelectedWarehouse = null;
            // Expects Warehouses to exist already, as LoadData creates it on the first load.
            this.Warehouses.Clear();
        }

        private void SelectRow(int id)
        {
            // An id that is not in the list, for example one just deleted, gives null and leaves
            // no row selected; two rows with the same id would make SingleOrDefault throw.
            this.SelectedWarehouse = this.Warehouses.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The previous selection is restored after the dialog, so this handler does not select
            // a newly added warehouse.
            Data.Models.Warehouse selectedNote = this.SelectedWarehouse;

            var form = new FormController<Data.Models.Warehouse, WarehouseWizardForm>(0, DataAction.New);
            form.ShowDialog();

            this.LoadViewModel();
            if (selectedNote != null)
            {
                this.SelectRow(selectedNote.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (this.SelectedWarehouse != null)
            {
                var noteId = this.SelectedWarehouse.Id;
                var form = new FormController<Data.Models.Warehouse, WarehouseWizardForm>(this.SelectedWarehouse.Id, DataAction.Edit);
                form.ShowDialog();

                this.LoadViewModel();
                this.SelectRow(noteId);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (this.SelectedWarehouse != null)
            {
                var noteId = this.SelectedWarehouse.Id;
                var form = new FormController<Data.Models.Warehouse, WarehouseWizardForm>(this.SelectedWarehouse.Id, DataAction.Delete);
                form.ShowDialog();

                this.LoadViewModel();
                this.SelectRow(noteId);
            }
        }
    }

    public class AisleClass
    {
        public string Aisle { get; set; }
    }
}
