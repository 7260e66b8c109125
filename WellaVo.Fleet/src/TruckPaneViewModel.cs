/*
 * Drives the shared truck list pane, with the vehicle category fixed to Truck. Add, edit and
 * delete each open a modal truck form, then reload the list. Each handler keeps the selected row's
 * id before the dialog, because LoadViewModel refreshes the items. It then reselects that id
 * afterwards.
 */
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TruckPaneViewModel : VehiclePaneViewModelBase
    {

        [ImportingConstructor]
        public TruckPaneViewModel()
        {
            VehicleCategory = VehicleCategoryEnum.Truck;
        }


        [CommandSecurity]
        protected override void OnAddCommand()
        {
            // Add reselects the row selected before the dialog, not the new truck; with nothing
            // selected, no row is reselected.
            var selItem = SelectedItem;
            new FormController<Vehicle, TruckForm>(parameters: VehicleCategoryEnum.Truck).ShowDialog();
            LoadViewModel();
            if (selItem != null)
                SelectRow(selItem.Id);
        }

        [CommandSecurity]
        protected override void OnEditCommand()
        {
            
            // Edit and delete need a selected row; with none they do nothing.
            if (SelectedItem == null)
                return;
            int selItem = SelectedItem.Id;
            // The id is read before ShowDialog, since SelectedItem may no longer refer to the same
            // item after LoadViewModel.
            new FormController<Vehicle, TruckForm>(SelectedItem.Id, DataAction.Update, parameters: VehicleCategoryEnum.Truck).ShowDialog();
            LoadViewModel();
            SelectRow(selItem);
        }

        [CommandSecurity]
        protected override void OnDeleteCommand()
        {
            
            if (SelectedItem == null)
                return;

            int selItem = SelectedItem.Id;
            new FormController<Vehicle, TruckForm>(SelectedItem.Id, DataAction.Delete, parameters: VehicleCategoryEnum.Truck).ShowDialog();
            LoadViewModel();
            SelectRow(selItem);
        }
    }
}
