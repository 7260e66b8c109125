/*
 * Shared view model for the number plate list pane. LoadData fills an observable collection from
 * the number plate detail set and keeps the selected row by Id. The add, edit and delete commands
 * each open NumberPlateForm as a modal dialog, reload the list, then select a row by Id again.
 * Edit and Delete are enabled only while a row is selected.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class NumberPlatePaneViewModel : PaneViewModelBase
    {
        private NumberPlateDetail selectedItem;
        private ObservableCollection<NumberPlateDetail> numberPlates;

        [ImportingConstructor]
        public NumberPlatePaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and Delete need a selection; the SelectedItem setter re-evaluates them.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
        }
        public NumberPlateDetail SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value)) return;

                this.SetProperty(ref selectedItem, value, "SelectedItem");
                (EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }
        public ObservableCollection<NumberPlateDetail> NumberPlates
        {
            get { return numberPlates; }
            set
            {
                if (Equals(numberPlates, value)) return;

                numberPlates = value;
                OnPropertyChanged("NumberPlates");
            }
        }
        protected override void LoadData(WellaVoDbContext db)
        {
            if (NumberPlates == null)
            {
                NumberPlates = new ObservableCollection<NumberPlateDetail>();
            }

            // Only the Id is kept, because the reload may hand back different objects; 0 means no
            // selection.
            int index = SelectedItem != null ? SelectedItem.Id : 0;
            db.NumberPlateDetail.Load();
            // Loads all rows, then passes the local set as the left source and the bound
            // collection as the right.
            MergeLeftToRight(db.NumberPlateDetail.Local, NumberPlates);

            if (index > 0 && NumberPlates != null)
            {
                // A deleted or missing Id makes SelectedItem null.
                SelectedItem = NumberPlates.SingleOrDefault(x => x.Id == index);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            // Expects LoadData to have created NumberPlates first.
            NumberPlates.Clear();
        }

        private void SelectRow(int id)
        {
            SelectedItem = NumberPlates.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The new plate's Id is not known here, so the previous selection is restored instead.
            NumberPlateDetail selItem = SelectedItem;

            new FormController<NumberPlate, NumberPlateForm>(0, DataAction.Add, null, null).ShowDialog();

            LoadViewModel();

            if (selItem != null)
            {
                SelectRow(selItem.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            int index;
            if (SelectedItem != null)
            {
                index = SelectedItem.Id;
                // The selected detail goes in as the form's first parameter; the form reads its
                // VehicleId.
                new FormController<NumberPlate, NumberPlateForm>(SelectedItem.Id, DataAction.Update, null, new object[] { SelectedItem }).ShowDialog();
                LoadViewModel();
                SelectRow(index);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            int index;
            if (SelectedItem != null)
            {
                index = SelectedItem.Id;
                new FormController<NumberPlate, NumberPlateForm>(SelectedItem.Id, DataAction.Delete, null, new object[] { SelectedItem }).ShowDialog();
                LoadViewModel();
                // After a delete the old Id no longer matches, so SelectRow clears the selection.
                SelectRow(index);
            }
        }
    }
}
