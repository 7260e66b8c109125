/*
 * Trailer list pane that fixes the vehicle category to Trailer and opens TrailerForm through a
 * modal FormController for add, edit and delete. After each dialog closes it reloads the list and
 * reselects a row.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class TrailerPaneViewModel : VehiclePaneViewModelBase
    {
        [ImportingConstructor]
        public TrailerPaneViewModel()
        {
            VehicleCategory = VehicleCategoryEnum.Trailer;
        }

        [CommandSecurity]
        protected override void OnAddCommand()
        {
            // Reselects the row that was selected before the dialog, not the added trailer; with
            // nothing selected, no row is selected after the reload.
            var selectedVehicle = SelectedItem;
            var formController = new FormController<Vehicle, TrailerForm>(0, DataAction.Add, null, VehicleCategory);
            formController.ShowDialog();
            LoadViewModel();
            if (selectedVehicle != null)
            {
                SelectRow(selectedVehicle.Id);
            }
        }

        [CommandSecurity]
        protected override void OnEditCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // The id is captured before the dialog and reload, which replace the list the current
            // SelectedItem came from.
            var selectedId = SelectedItem.Id;
            var formController = new FormController<Vehicle, TrailerForm>(SelectedItem.Id, DataAction.Edit, null, VehicleCategory);
            formController.ShowDialog();
            LoadViewModel();
            SelectRow(selectedId);
        }

        [CommandSecurity]
        protected override void OnDeleteCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // SelectRow still gets this id after a delete, even though the reloaded list may no
            // longer contain it.
            var selectedId = SelectedItem.Id;
            var formController = new FormController<Vehicle, TrailerForm>(SelectedItem.Id, DataAction.Delete, null, VehicleCategory);
            formController.ShowDialog();
            LoadViewModel();
            SelectRow(selectedId);
        }
    }
}
