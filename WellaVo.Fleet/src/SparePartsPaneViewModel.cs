/*
 * Lists vehicles in the spare-part category and handles add, edit and delete. Each action opens a
 * SparePartsForm dialog through a FormController, then reloads the pane and selects a row again.
 * Edit and delete do nothing when no row is selected.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Regions;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Represents the view model for spare parts.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class SparePartsPaneViewModel : VehiclePaneViewModelBase
    {
        #region Constructors
        [ImportingConstructor]
        public SparePartsPaneViewModel()
        {
            // Sets the pane's category to spare parts, the same category each form controller
            // below receives.
            VehicleCategory = VehicleCategoryEnum.Ersatzteil;
        }
        #endregion

        #region Methods

        [CommandSecurity]
        protected override void OnAddCommand()
        {
            // Captured before the dialog and reload so that the row selected before adding is
            // selected again, not the new item.
            var selectedVehicle = this.SelectedItem;

            var fc = new FormController<Vehicle, SparePartsForm>(0, DataAction.DataInsert, null, VehicleCategoryEnum.Ersatzteil);
            fc.ShowDialog();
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
            var id = SelectedItem.Id;

            // The form reads this plate number from Parameters[1] for non-insert actions.
            var fc = new FormController<Vehicle, SparePartsForm>(id, DataAction.DataUpdate, null, VehicleCategoryEnum.Ersatzteil, SelectedItem.PlateNumber);
            fc.ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }

        [CommandSecurity]
        protected override void OnDeleteCommand()
        {
            if (SelectedItem == null)
            {
                return;
            }
            var id = SelectedItem.Id;

            var fc = new FormController<Vehicle, SparePartsForm>(id, DataAction.DataDelete, null, VehicleCategoryEnum.Ersatzteil, SelectedItem.PlateNumber);
            // The dialog result is ignored, so reload and selection happen even if the user
            // cancels.
            fc.ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }
        #endregion
    }
}
