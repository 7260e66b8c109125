/*
 * Pane view model listing positions ordered by No, with add, edit and delete commands. Each
 * command opens a PositionForm dialog through FormController, reloads the data with LoadViewModel
 * and then reselects a row by Id. MEF keeps a single shared instance, so the Positions collection
 * and selection persist between loads. Edit and Delete are enabled only when a selected position
 * is not Reserved.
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
    public class PositionPaneViewModel : PaneViewModelBase
    {
        #region Constructor

        public PositionPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // CanExecute predicate. It is re-evaluated only when the SelectedItem setter calls
            // RaiseCanExecuteChanged.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null && !SelectedItem.Reserved);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null && !SelectedItem.Reserved);
        }

        #endregion

        #region Properties

        public ObservableCollection<Position> Positions
        {
            get { return positions; }
            set
            {
                if (Equals(positions, value)) return;
                positions = value;
                OnPropertyChanged("Positions");
            }
        }

        public Position SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;
                // The commands are re-queried after the new value is stored, so their predicates
                // see the new selection.
                SetProperty(ref selectedItem, value);
                ((DelegateCommand) EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand) DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Command Methods

        protected override void LoadData(WellaVoDbContext db)
        {
            // The collection is created once and then updated in place by MergeLeftToRight rather
            // than replaced.
            if (Positions == null)
            {
                Positions = new ObservableCollection<Position>();
            }
            // Captured before merging. An Id of 0 means nothing was selected, so the selection is
            // not restored.
            var index = SelectedItem != null ? SelectedItem.Id : 0;
            db.Position.OrderBy(x => x.No).Load();
            MergeLeftToRight(db.Position.Local, Positions);
            if (index > 0 && Positions != null)
            {
                // Yields null if the row is no longer present, which clears the selection and
                // disables Edit and Delete.
                SelectedItem = Positions.SingleOrDefault(x => x.Id == index);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            Positions.Clear();
        }

        private void SelectRow(int id)
        {
            // SingleOrDefault returns null when no row has this Id and throws if more than one
            // does.
            SelectedItem = Positions.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The previous selection is remembered because the reload may change it. After an add,
            // the old row is reselected, not the new one.
            var current = SelectedItem;
            // Id 0 together with Create opens an empty form.
            var form = new FormController<Position, PositionForm>(0, DataAction.Create);
            form.ShowDialog();

            LoadViewModel();
            if (current != null)
            {
                SelectRow(current.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem == null) return;

            // The Id is copied before the dialog so reselection does not depend on SelectedItem
            // after the reload.
            var id = SelectedItem.Id;
            var form = new FormController<Position, PositionForm>(SelectedItem.Id, DataAction.Update);
            form.ShowDialog();

            LoadViewModel();
            SelectRow(id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem == null) return;

            var id = SelectedItem.Id;
            var form = new FormController<Position, PositionForm>(SelectedItem.Id, DataAction.Remove);
            form.ShowDialog();

            LoadViewModel();
            // After a completed delete the row is gone and the selection becomes null. If the
            // dialog made no change, the same row is selected again.
            SelectRow(id);
        }

        #endregion

        #region Fields

        private Position selectedItem;
        private ObservableCollection<Position> positions;

        #endregion
    }
}
