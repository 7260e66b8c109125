/*
 * Sets up and persists one vehicle brand form. InitModel either builds a new brand numbered one
 * past the highest stored No, or loads the brand whose Id is EditObjectId. SaveChanges adds the
 * brand to the VehicleBrand set or removes it from that set, according to DataAction, before the
 * base save runs.
 */
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
	public class VehicleBrandFormViewModel : FormViewModelBase<VehicleBrand>
	{
        #region Methods

        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            if (DataAction == DataAction.New)
            {
                // Load pulls every stored brand into Local, so the highest No below is found in
                // memory over all brands.
                DbContext.VehicleBrand.Load();
                var lastBrand = DbContext.VehicleBrand.Local.OrderByDescending(x => x.No).FirstOrDefault();
                var no = lastBrand != null ? lastBrand.No : null;
                // For example, a highest No of 7 gives 8, while an empty table or a null No gives
                // 1.
                var newNo = no != null ? no + 1 : 1;
                EditObject = new VehicleBrand
                {
                    No = newNo
                };
            }
            else
            {
                // Single throws unless exactly one brand has this Id.
                EditObject = DbContext.VehicleBrand.Single(x => x.Id == EditObjectId);
            }
        }
        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.VehicleBrand.Add(EditObject);
                    break;
                // Other actions, such as editing, leave set membership alone and only change the
                // tracked entity itself.
                case DataAction.Delete:
                    DbContext.VehicleBrand.Remove(EditObject);
                    break;
            }
            base.SaveChanges();
        }
        protected override bool IsModelValid()
        {
            var validationResult = DbContext.Entry(EditObject).GetValidationResult();
            // The check needs both a valid entity and a false result from DisableSave(false).
            return validationResult.IsValid && !DisableSave(false);
        }

        #endregion
	}
}
