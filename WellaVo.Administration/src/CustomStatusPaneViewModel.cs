/*
 * Lists custom status details in a shared administration pane and drives the add, edit and delete
 * dialogs for them. Adding runs two dialogs: a category picker that writes its choice into a
 * shared Category object, then the status form for that category Id. After each command the data
 * is reloaded and the earlier row is re-selected by Id. Changing SelectedItem refreshes Edit and
 * Delete, and Delete is disabled for statuses in use.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CustomStatusPaneViewModel : Infrastructure.PaneViewModelBase
    {
        CustomStatusDetail selectedItem;
        private ObservableCollection<CustomStatusDetail> customStatus;

        public CustomStatusPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            // Delete stays disabled for statuses flagged IsInUse; both predicates are re-evaluated
            // when the SelectedItem setter raises CanExecuteChanged.
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null && !SelectedItem.IsInUse);
        }

        public ObservableCollection<CustomStatusDetail> CustomStatus
        {
            get { return customStatus; }
            set
            {
                if (Equals(customStatus, value))
                    return;

                SetProperty(ref customStatus, value);
            }
        }

        public CustomStatusDetail SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;

                SetProperty(ref selectedItem, value);

                // The as-cast with ?. skips the refresh for a command that is not a
                // DelegateCommand.
                var command = EditCommand as DelegateCommand;
                command?.RaiseCanExecuteChanged();

                command = DeleteCommand as DelegateCommand;
                command?.RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (CustomStatus == null)
            {
                CustomStatus = new ObservableCollection<CustomStatusDetail>();
            }

            // Captured before the merge so the selection can be looked up again by Id afterwards;
            // 0 means nothing to restore.
            var id = SelectedItem != null ? SelectedItem.Id : 0;

            // Load fills the context's Local cache, which MergeLeftToRight then reconciles into
            // the existing bound collection, so the collection instance is kept.
            db.CustomStatusDetail.Load();
            MergeLeftToRight(db.CustomStatusDetail.Local, CustomStatus);

            if (id > 0 && CustomStatus != null)
            {
                // If the row is gone, SingleOrDefault yields null and clears the selection; two
                // rows with the same Id would throw.
                SelectedItem = CustomStatus.SingleOrDefault(x => x.Id == id);
            }
        }

        private void SelectRow(int id)
        {
            SelectedItem = CustomStatus.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        void OnAddCommand()
        {
            var selectedItem = SelectedItem;
            // This empty Category goes to the category form, whose SaveChanges writes the chosen
            // Id into it; that Id then becomes the status form's parameter and so the new status's
            // TypeId.
            var category = new Category();

            if (new FormController<CustomStatus, CustomStatusCategoryForm>(0, DataAction.New, null, category)
                .ShowDialog())
            {
                new FormController<CustomStatus, CustomStatusForm>(0, DataAction.New, null, category.Id)
                    .ShowDialog();

                // Reloading depends only on the category step being confirmed; the status form's
                // result is not checked.
                LoadViewModel();
            }

            // Restores the row selected before the dialogs, not the newly added status.
            if (selectedItem != null)
            {
                SelectRow(selectedItem.Id);
            }
        }

        [CommandSecurity]
        void OnEditCommand()
        {
            if (SelectedItem == null)
                return;

            // The Id is kept in a local so the row can be re-selected by it after reloading.
            var id = SelectedItem.Id;
            new FormController<CustomStatus, CustomStatusForm>(SelectedItem.Id, DataAction.Modify)
                .ShowDialog();

            LoadViewModel();
            SelectRow(id);
        }

        [CommandSecurity]
        void OnDeleteCommand()
        {
            if (SelectedItem == null)
                return;

            var id = SelectedItem.Id;
            new FormController<CustomStatus, CustomStatusForm>(SelectedItem.Id, DataAction.Delete)
                .ShowDialog();

            LoadViewModel();
            // If the status was deleted, no row matches and the selection becomes null.
            SelectRow(id);
        }

        public override void ResetViewModel()
        {
            // Nulling SelectedItem also disables Edit and Delete; CustomStatus must already exist
            // (LoadData creates it) for Clear to succeed.
            SelectedItem = null;
            CustomStatus.Clear();
        }
    }
}
