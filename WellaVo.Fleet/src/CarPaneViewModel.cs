/*
 * Car list pane: the constructor fixes the category to Car. Add, edit and delete each open a modal
 * CarForm through FormController, then reload the list and restore a selection.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    public class CarPaneViewModel : VehiclePaneViewModelBase
    {
        [ImportingConstructor]
        public CarPaneViewModel()
        {
            VehicleCategory = VehicleCategoryEnum.Car;
        }

        [CommandSecurity]
        protected override void OnAddCommand()
        {
            // The row selected before the add is reselected afterwards, not the new car; with no
            // prior selection nothing is selected.
            var vehicle = SelectedItem;
            var controller = new FormController<Vehicle, CarForm>(0, DataAction.add, parameters: VehicleCategoryEnum.Car);
            controller.ShowDialog();
            LoadViewModel();
            if (vehicle != null) SelectRow(vehicle.Id);
        }

        [CommandSecurity]
        protected override void OnEditCommand()
        {
            var id = 0;
            if (SelectedItem == null) return;
            id = SelectedItem.Id;
            // The array carries the category, then the plate number, which CarFormViewModel reads
            // at index 1.
            var controller = new FormController<Vehicle, CarForm>(SelectedItem.Id, DataAction.edit, parameters: new object[] { VehicleCategoryEnum.Car, SelectedItem.PlateNumber });
            controller.ShowDialog();
            LoadViewModel();
            // The id is captured before the dialog because LoadViewModel refreshes the items;
            // after a delete this id may no longer be in the list.
            SelectRow(id);
        }

        [CommandSecurity]
        protected override void OnDeleteCommand()
        {
            var id = 0;
            if (SelectedItem == null) return;
            id = SelectedItem.Id;
            var controller = new FormController<Vehicle, CarForm>(SelectedItem.Id, DataAction.delete, parameters: new object[] { VehicleCategoryEnum.Car, SelectedItem.PlateNumber });
            controller.ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }
    }
}
