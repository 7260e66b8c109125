/*
 * Runs a dialog that adds, edits or deletes one VehicleModel belonging to a given VehicleBrand.
 * InitModel must run first. It takes the brand from Parameters, then either creates a new model
 * tied to that brand or loads the existing model by EditObjectId, and finally builds the header.
 * SaveChanges adds or removes the entity in the context according to DataAction and then calls the
 * base save. IsModelValid joins entity validation with DisableSave.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WPFLocalizeExtension.Extensions;


namespace WellaVo.Fleet
{
    /// <summary>
    /// View model for VehicleModelForm
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class VehicleModelFormViewModel : FormViewModelBase<VehicleModel>
    {
        #region Private Fields

        /// <summary>
        /// Set only by InitModel from the dialog parameters. For Add, its Id becomes the new
        /// model's BrandId.
        /// </summary>
        private VehicleBrand brand;

        /// <summary>
        /// Assigned only for Edit and Delete, so for Add it stays null.
        /// </summary>
        private VehicleModel vehicleModel;

        private string headerText;

        #endregion

        #region Public Methods

        /// <summary>
        /// Vehicle Brand of the selected Vehicle Model
        /// </summary>
        public VehicleBrand Brand
        {
            get { return brand; }
            set
            {
                if (Equals(brand, value))
                {
                    return;
                }
                brand = value;
                OnPropertyChanged("Brand");
            }
        }

        public VehicleModel VehicleModel
        {
            get { return vehicleModel; }
            set
            {
                if (Equals(vehicleModel, value))
                {
                    return;
                }
                vehicleModel = value;
                OnPropertyChanged("VehicleModel");
            }
        }

        /// <summary>
        /// Text to be shown in textbox
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                if (string.Equals(headerText, value))
                {
                    return;
                }
                headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        /// <summary>
        /// Current application culture
        /// </summary>
        public string Culture
        {
            // Read on each access from the thread's current culture, for example "de-DE".
            get { return System.Globalization.CultureInfo.CurrentCulture.Name; }
        }

        public ObservableCollection<VehicleType> VehicleTypeList
        {
            get
            {
                // Each read queries the database again and returns the context's Local collection.
                // The list and the edited entity therefore share one context.
                DbContext.VehicleType.Load();
                return DbContext.VehicleType.Local;
            }
        }

        public ObservableCollection<VehicleEmissionClass> VehicleEmissionClassList
        {
            get
            {
                DbContext.VehicleEmissionClass.Load();
                return DbContext.VehicleEmissionClass.Local;
            }
        }

        /// <summary>
        /// Initialize model depending on data action
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            // Parameters must be an object array with the brand at index 0. Otherwise the cast or
            // the index access throws.
            Brand = (VehicleBrand)((object[])Parameters)[0];

            if (DataAction == DataAction.Add)
            {
                // Only BrandId is set here; the form fills in the remaining fields.
                EditObject = new VehicleModel { BrandId = Brand.Id };
            }

            else
            {
                // The filtered Load pulls only the row with EditObjectId into Local. Single then
                // picks it, and Single throws if no such row exists.
                DbContext.VehicleModel.Where(x => x.Id == EditObjectId).Load();
                EditObject = DbContext.VehicleModel.Local.Single(x => x.Id == EditObjectId);
                VehicleModel = EditObject;
            }
            SetHeaderText();
        }

        /// <summary>
        /// Save changes
        /// </summary>
        public override void SaveChanges()
        {
            // Edit has no case because the loaded entity is already tracked by the context. Its
            // changes are saved by the base call alone.
            switch (DataAction)
            {
                case DataAction.Add:
                    DbContext.VehicleModel.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.VehicleModel.Remove(EditObject);
                    break;
            }
            base.SaveChanges();
        }

        /// <summary>
        /// Check model for validity
        /// </summary>
        /// <returns>True for valid, False otherwise</returns>
        protected override bool IsModelValid()
        {
            // Both conditions must hold. Validation runs against the entity's current property
            // values in the context.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }

        #endregion

        #region Private Methods

        private void SetHeaderText()
        {
            // Looks up the localized label for the current UI culture through its resource key.
            var vehicleModelText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VehicleModel", null, null);

            if (DataAction == DataAction.Add)
            {
                HeaderText = vehicleModelText;
            }
            else
            {
                // For example, label "Vehicle model", brand "Alpha" and model "X1" give "Vehicle
                // model: Alpha X1". This reads the Brand navigation of EditObject.
                HeaderText = $"{vehicleModelText}: {EditObject.Brand.Name} {EditObject.Name}";
            }
        }
        #endregion
    }
}
