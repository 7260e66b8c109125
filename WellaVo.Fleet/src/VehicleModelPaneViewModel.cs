/*
 * Backs a shared pane that lists the vehicle models of a chosen brand. Neither list is cached.
 * Each read of VehicleBrands or VehicleModels opens a new WellaVoDbContext, loads the rows and
 * returns that context's Local collection, so a change notification for VehicleModels makes
 * bindings query again. Changing SelectedBrand raises that notification and re-evaluates Add,
 * which needs a brand, while Edit and Delete need a selected model. Each command opens a
 * VehicleModelForm with the selected brand as parameter, then notifies VehicleModels and reselects
 * by Id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using System.Data.Entity;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;


namespace WellaVo.Fleet
{
    /// <summary>
    /// Pane view model for <see cref="VehicleModelPane"/>
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class VehicleModelPaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public VehicleModelPaneViewModel()
        {
            // Add checks the brand field, and Edit and Delete check the selected model. The setter
            // of each selection property re-evaluates the matching commands.
            AddCommand = new DelegateCommand(OnAddCommand, () => selectedBrand != null);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedModel != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedModel != null);
        }



        /// <summary>
        /// Currently selected Vehicle Brand
        /// </summary>
        public VehicleBrand SelectedBrand
        {
            get { return selectedBrand; }
            set
            {
                if (Equals(selectedBrand, value))
                {
                    return;
                }
                // After storing the brand, the VehicleModels notification makes the bound list
                // query models for the new brand. Any previous SelectedModel is not cleared here.
                SetProperty(ref selectedBrand, value);
                OnPropertyChanged(() => VehicleModels);
                ((DelegateCommand)AddCommand).RaiseCanExecuteChanged();
                OnPropertyChanged("VehicleModels");
            }
        }

        /// <summary>
        /// List of all <see cref="VehicleBrand"/>
        /// </summary>
        public ObservableCollection<VehicleBrand> VehicleBrands
        {
            get
            {
                // The context is disposed when the using block ends. The returned Local collection
                // keeps the entities that were already loaded.
                ObservableCollection<VehicleBrand> brands = null;
                using (var db = new WellaVoDbContext())
                {
                    db.VehicleBrand.Load();
                    brands = db.VehicleBrand.Local;
                }

                return brands;
            }
        }
        /// <summary>
        /// List of Vehicle Modules based on currrently selected Vehicle Brand
        /// </summary>
        public ObservableCollection<VehicleModel> VehicleModels
        {
            get
            {
                ObservableCollection<VehicleModel> models = null;

                // With no brand selected, the result is null rather than an empty collection.
                if (SelectedBrand == null)
                {
                    return models;
                }

                using (var db = new WellaVoDbContext())
                {
                    // The new context tracks nothing else, so Local holds only the filtered rows.
                    // For example, brand Id 3 yields only models whose BrandId is 3.
                    db.VehicleModel.Where(x => x.BrandId == SelectedBrand.Id).Load();
                    models = db.VehicleModel.Local;
                }

                return models;
            }
        }

        /// <summary>
        /// Currently selected Vehicle Model
        /// </summary>
        public VehicleModel SelectedModel
        {
            get
            {
                return selectedModel;
            }
            set
            {
                if (Equals(selectedModel, value))
                {
                    return;
                }

                SetProperty(ref selectedModel, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <inheritdoc/>
        public override void CheckForMandatoryData()
        {
            // Each call runs a fresh brand query. The message is added only when the query returns
            // no rows.
            if (!VehicleBrands.Any())
            {
                NotificationMessages.Add(vehicleBrandsRequiredNotificationMessage);
            }
        }
        #region Private Methods

        #region Misc

        private void SelectRow(int id)
        {
            // Reads VehicleModels, which runs a new query for the current brand, and picks the
            // entry by Id. SingleOrDefault gives null when the model no longer exists.
            SelectedModel = VehicleModels.SingleOrDefault(x => x.Id == id);
        }
        #endregion

        #region Commands

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The selection is captured before the dialog so it can be restored after the list is
            // re-queried. With no prior selection, nothing is reselected.
            var oldValue = SelectedModel;
            // Id 0 is passed with DataAction.Add. The brand goes along as the dialog parameter,
            // and the form view model reads it as the new model's BrandId.
            var controller = new FormController<VehicleModel, VehicleModelForm>(0, DataAction.Add, parameters: SelectedBrand);
            controller.ShowDialog();
            OnPropertyChanged(() => VehicleModels);
            if (oldValue != null)
            {
                SelectRow(oldValue.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedModel != null)
            {
                var oldValue = SelectedModel.Id;
                // The current brand goes along too, because the form expects a brand in its
                // parameters for every action.
                var controller = new FormController<VehicleModel, VehicleModelForm>(SelectedModel.Id, DataAction.Edit, parameters: SelectedBrand);
                controller.ShowDialog();
                OnPropertyChanged(() => VehicleModels);
                SelectRow(oldValue);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedModel != null)
            {
                // The Id is kept before the dialog. If the delete goes through, SelectRow finds no
                // match and SelectedModel becomes null.
                var oldValue = SelectedModel.Id;

                var controller = new FormController<VehicleModel, VehicleModelForm>(SelectedModel.Id, DataAction.Delete, parameters: SelectedBrand);
                controller.ShowDialog();

                OnPropertyChanged(() => VehicleModels);

                SelectRow(oldValue);

            }
        }

        #endregion

        #endregion

        #region Fields

        private VehicleBrand selectedBrand;
        private VehicleModel selectedModel;

        /// <summary>
        /// The message is resolved once per instance at construction, in the culture active at that
        /// moment.
        /// </summary>
        private string vehicleBrandsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VehicleBrandsRequiredNotificationMessage", null, null);

        #endregion
    }
}
