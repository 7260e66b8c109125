/*
 * Keeps a shared list of vehicle brands for a pane, together with the selected brand and add, edit
 * and delete commands. LoadData fills the bound collection from the context's brand set. It
 * remembers the selected brand's Id beforehand and selects that Id again in the collection
 * afterward. Each command opens a VehicleBrandForm dialog through FormController, calls
 * LoadViewModel once the dialog returns, and then reselects the earlier row by Id.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using System.Data.Entity;
using System.Linq;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class VehicleBrandPaneViewModel :
      PaneViewModelBase
    {

        /// <summary>
        /// Add can always execute. Edit and Delete can execute only while SelectedBrand is not
        /// null, and the SelectedBrand setter makes both re-query that condition.
        /// </summary>
        public VehicleBrandPaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedBrand != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedBrand != null);
        }

        public ObservableCollection<VehicleBrand> VehicleBrands
        {
            get { return brands; }
            set
            {
                if (Equals(VehicleBrands, value))
                {
                    return;
                }
                SetProperty(ref brands, value);
            }
        }

        public VehicleBrand SelectedBrand
        {
            get { return selectedBrand; }
            set
            {
                // An unchanged selection returns here, so neither command raises CanExecuteChanged
                // needlessly.
                if (Equals(selectedBrand, value))
                {
                    return;
                }
                SetProperty(ref selectedBrand, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (VehicleBrands == null)
            {
                VehicleBrands = new ObservableCollection<VehicleBrand>();
            }
            // An Id of 0 stands for no selection. For example, if the selected brand has Id 7, the
            // brand with Id 7 in the refreshed collection is selected after the load.
            var vehicleId = SelectedBrand?.Id ?? 0;

            // Load brings every brand row into the context's Local set, which then acts as the
            // source for MergeLeftToRight.
            db.VehicleBrand.Load();

            MergeLeftToRight(db.VehicleBrand.Local, VehicleBrands);

            if (vehicleId > 0 && VehicleBrands != null)
            {
                // SingleOrDefault gives null when the brand is no longer present, which clears the
                // selection. It throws if two entries share the Id.
                SelectedBrand = VehicleBrands.SingleOrDefault(x => x.Id == vehicleId);
            }
        }

        #region Private

        /// <summary>
        /// Looks the Id up in the current collection so that the selection refers to an element the
        /// grid actually holds.
        /// </summary>
        private void SelectRow(int id)
        {
            SelectedBrand = VehicleBrands.SingleOrDefault(x => x.Id == id);
        }

        #region Commands

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The previous selection is captured before the dialog so it can be restored by Id
            // after the reload. If nothing was selected, no reselection happens.
            var oldValue = SelectedBrand;
            var controller = new FormController<VehicleBrand, VehicleBrandForm>();
            controller.ShowDialog();
            LoadViewModel();
            if (oldValue != null)
            {
                SelectRow(oldValue.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedBrand != null)
            {
                // The Id is taken before the dialog and reload. After a delete, SelectRow finds no
                // match and the selection becomes null.
                var oldValue = SelectedBrand.Id;
                var controller = new FormController<VehicleBrand, VehicleBrandForm>(SelectedBrand.Id, DataAction.Edit);
                controller.ShowDialog();
                LoadViewModel();
                SelectRow(oldValue);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedBrand != null)
            {
                var oldValue = SelectedBrand.Id;
                var controller = new FormController<VehicleBrand, VehicleBrandForm>(SelectedBrand.Id, DataAction.Delete);
                controller.ShowDialog();
                LoadViewModel();
                SelectRow(oldValue);
            }
        }
        #endregion
        #endregion

        #region Fields

        private VehicleBrand selectedBrand;
        private ObservableCollection<VehicleBrand> brands;

        #endregion
    }
}
