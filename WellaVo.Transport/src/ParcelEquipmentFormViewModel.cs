/*
 * View model behind the equipment usage window, built on the shared form base for
 * CargoEquipmentUsage entities. For a new usage, InitModel builds the entity from a parcel id
 * passed as the first parameter. SaveChanges only adds the entity to the DbContext or removes it,
 * then closes the dialog with a positive result; it does not commit the context. Validity comes
 * from Entity Framework entity validation. The Equipment list exposes every CargoEquipment entity
 * as a lookup source for the form.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Mvvm;

using Telerik.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using System.Data.Entity.Validation;


using WellaVo.Data.Models;
using System.Windows;

using System.Data.Entity;
using System.Linq.Expressions;
using System.Globalization;
using WellaVo.Resources;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using System.Diagnostics.Contracts;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ParcelEquipmentFormViewModel : FormViewModelBase<CargoEquipmentUsage>
    {
        public string Culture
        {
            get { return CultureInfo.CurrentCulture.Name; }
        }

        public ObservableCollection<CargoEquipment> Equipment
        {
            get
            {
                // Load pulls all CargoEquipment rows into the context. Local then returns the
                // observable collection of tracked entities, which bindings can follow.
                DbContext.CargoEquipment.Load();
                return DbContext.CargoEquipment.Local;
            }
        }

        public override void InitModel()
        {
            // Parameters[0] must be a boxed int parcel id, otherwise the cast throws. A new usage
            // starts with quantity 1.
            if (DataAction == DataAction.New)
                EditObject = new CargoEquipmentUsage { ParcelId = (int)Parameters[0], Quantity = 1};
        }

        public override void SaveChanges()
        {
            // Edits need no call here because the entity is already tracked by the DbContext; only
            // New and Delete change the context's sets.
            if (DataAction == DataAction.New)
                DbContext.CargoEquipmentUsage.Add(EditObject);

            if (DataAction == DataAction.Delete)
                DbContext.CargoEquipmentUsage.Remove(EditObject);

            DialogResult = true;
        }


        protected override bool IsModelValid()
        {
            // GetValidationResult runs Entity Framework's validation, such as data annotations, on
            // this one entity. Nothing is saved.
            var validation = DbContext.Entry(EditObject).GetValidationResult();

            return validation.IsValid;
        }
    }
}
