/*
 * Handles the create, update or delete of one MeasureUnit through the shared DbContext. InitModel
 * loads every unit into the context's Local cache, then builds a new entity or picks the one
 * matching EditObjectId. SaveChanges adds or removes it according to DataAction before calling the
 * base save. MeasureUnits lists the categories whose CategoryTypeId is 2.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Mvvm;
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration {

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MeasureUnitsFormViewModel : FormViewModelBase<MeasureUnit> { 

		public ObservableCollection< Category > MeasureUnits 
        {
              get
              {

				DbContext.Category.Where(x => x.CategoryTypeId == 2).Load();
                return DbContext.Category.Local;
              }
        }

        public override void InitModel() {
			DbContext.MeasureUnit.Load();
            IsDetail = false;
            DialogResult = false;
			if (DataAction == DataAction.Create) {
				EditObject = new MeasureUnit();
				return;
			}
			 // Single throws if no loaded unit, or more than one, has this id.
			 EditObject = DbContext.MeasureUnit.Local.Single(x => x.Id == EditObjectId);  
        }

        /// <summary>
        /// True for Create and Delete; for Update, only when the unit is not a system unit.
        /// </summary>
        public bool CanUserEdit { get { return DataAction != DataAction.Update || !EditObject.IsSystem; }  }

       public override void SaveChanges() {
			switch (DataAction) {
				case DataAction.Create: 
					DbContext.MeasureUnit.Add(EditObject);
					break;
				case DataAction.Delete:
					DbContext.MeasureUnit.Remove(EditObject);
					break;
				// Update needs no call here because the entity was taken from the Local cache, so
				// its edits are already tracked.
				default:
					break;
			}
			base.SaveChanges();
		}

		protected override bool IsModelValid() {
			// Requires both Entity Framework validation to pass and DisableSave(false) to return
			// false.
			return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
		}
	}
}
