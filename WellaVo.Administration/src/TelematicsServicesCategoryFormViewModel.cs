/*
 * Backs the modal form for creating, updating or deleting one TelematicsServicesCategory.
 * InitModel runs first and sets EditObject, either as a new category numbered after the highest No
 * or as the stored row with EditObjectId. SaveChanges adds or removes it before the base class
 * saves, and IsModelValid combines entity validation with DisableSave.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Data.Entity;

namespace WellaVo.Administration {

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TelematicsServicesCategoryFormViewModel : FormViewModelBase<TelematicsServicesCategory> {
        public override void InitModel() {
            IsDetail = false;
            DialogResult = false;
            if(DataAction == DataAction.Create) {
                DbContext.TelematicsServicesCategory.Load();
                // No is nullable here, so Max yields null when there are no categories or no
                // numbered ones, and the new category then gets No 1. If the highest No is 4, the
                // new one gets 5.
                var maxNo = DbContext.TelematicsServicesCategory.Local.Max(x => x.No);
                var no = maxNo.HasValue ? (maxNo.Value + 1) : 1;
                EditObject = new TelematicsServicesCategory { No = no };
                return;
            }
            // Single throws when no category has EditObjectId, so update and delete expect an
            // existing row.
            EditObject = DbContext.TelematicsServicesCategory.Single(x => x.Id == EditObjectId);
        }

        public override void SaveChanges() {
            // Update has no case because the object fetched in InitModel is already tracked by
            // DbContext.
            switch(DataAction) {
                case DataAction.Create:
                    DbContext.TelematicsServicesCategory.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.TelematicsServicesCategory.Remove(EditObject);
                    break;
            }
            base.SaveChanges();
        }
        protected override bool IsModelValid() {
            // Saving is allowed only when Entity Framework validation passes for EditObject and
            // DisableSave(false) returns false.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }
    }
}
