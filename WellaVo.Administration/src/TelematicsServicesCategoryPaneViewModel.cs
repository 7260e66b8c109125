/*
 * Backs a shared pane that lists TelematicsServicesCategory rows and offers Add, Edit and Delete
 * commands. LoadData pulls every row from the database context into the bound collection and
 * restores the selection by Id. Each command opens a modal FormController dialog, then reloads the
 * pane and reselects a row by Id. Edit is enabled only while a row is selected, while Add and
 * Delete follow a flag.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;


namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    public class TelematicsServicesCategoryPaneViewModel : PaneViewModelBase
    {
        #region Fields & Properties root    
        private TelematicsServicesCategory selectedTelematicsServicesCategory;
        private ObservableCollection<TelematicsServicesCategory> telematicsServicesCategories;

        /// <summary>
        /// Sole input to the CanExecute of Add and Delete; starts true.
        /// </summary>
        private bool canDeleteAndAdd = true;
        #endregion

        #region Constructors

        public TelematicsServicesCategoryPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand, () => canDeleteAndAdd);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedTelematicsServicesCategory != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => canDeleteAndAdd);
        }

        #endregion

      
        public ObservableCollection<TelematicsServicesCategory> TelematicsServicesCategories
        {
            get => telematicsServicesCategories;
            set
            {
                if (Equals(telematicsServicesCategories, value)) return;
                telematicsServicesCategories = value;
                OnPropertyChanged();
            }
        }

        public TelematicsServicesCategory SelectedTelematicsServicesCategory
        {
            get => selectedTelematicsServicesCategory;
            set
            {
                if (Equals(selectedTelematicsServicesCategory, value)) return;
                selectedTelematicsServicesCategory = value;
                // Re-query Edit and Delete so their buttons follow the new selection.
                OnPropertyChanged();
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public TelematicsServicesCategory SelectedItem => SelectedTelematicsServicesCategory;

        #region Methods

        /// <summary>
        /// Reloads rows while keeping the selection: with Id 7 selected, Id 7 is reselected after
        /// the merge, or the selection becomes null if that row is gone.
        /// </summary>
        protected override void LoadData(WellaVoDbContext db)
        {
            if (TelematicsServicesCategories == null)
                TelematicsServicesCategories = new ObservableCollection<TelematicsServicesCategory>();

            // Captured before loading; 0 means nothing was selected.
            var id = SelectedTelematicsServicesCategory != null ? SelectedTelematicsServicesCategory.Id : 0;

            db.TelematicsServicesCategory.Load();
            // Local holds the entities the context now tracks, and the base helper merges them
            // into the bound collection.
            MergeLeftToRight(db.TelematicsServicesCategory.Local, TelematicsServicesCategories);

            // SingleOrDefault throws if two rows share the Id.
            if (id > 0 && TelematicsServicesCategories != null)
                SelectedTelematicsServicesCategory =
                    TelematicsServicesCategories.SingleOrDefault(x => x.Id == id);
        }

        private void SelectRow(int id)
        {
            SelectedTelematicsServicesCategory = TelematicsServicesCategories.SingleOrDefault(x => x.Id == id);
        }

        #endregion

        #region Commands

        [CommandSecurity]
        private void OnAddCommand()
        {
            
            // Add reselects the previously selected row, not the newly created one.
            var current = SelectedTelematicsServicesCategory;

            var form = new FormController<TelematicsServicesCategory, TelematicsServicesCategoryForm>();
            form.ShowDialog();

            // Reloaded whatever the dialog's outcome, as its result is not checked.
            LoadViewModel(); // обновляем
            if (current != null)
                SelectRow(current.Id);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedTelematicsServicesCategory != null)
            {
                // Saved before the dialog so the row can be found again after reloading.
                var id = SelectedTelematicsServicesCategory.Id;
                var form = new FormController<TelematicsServicesCategory, TelematicsServicesCategoryForm>(
                    SelectedTelematicsServicesCategory.Id, DataAction.Update);
                form.ShowDialog();

                LoadViewModel(); // обновляем
                SelectRow(id);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedTelematicsServicesCategory == null) return;
            var id = SelectedTelematicsServicesCategory.Id;
            new FormController<TelematicsServicesCategory, TelematicsServicesCategoryForm>(
                SelectedTelematicsServicesCategory.Id, DataAction.Delete).ShowDialog();

            LoadViewModel(); // обновляем
            // After a completed delete no row has this Id, so the selection ends as null.
            SelectRow(id);
        }

        #endregion
    }
}
