/*
 * Backs the dialog that creates, edits or deletes one Account, using the DbContext, EditObject and
 * DataAction from FormViewModelBase. InitModel must run first: it builds a new account with a zero
 * balance or loads the existing one by EditObjectId. SaveChanges then adds or removes the entity
 * as the action requires and saves through the base class, retrying once if the save throws.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;

namespace WellaVo.Payments
{
    [PartCreationPolicy(CreationPolicy.NonShared), Export]
    public class AccountFormViewModel : FormViewModelBase<Account>
    {
        public ObservableCollection<Company> Owner
        {
            get
            {
                if (DataAction == DataAction.New)
                {
                    // For a new account, only companies whose Id is not already some account's
                    // OwnerId are loaded, so the list offers companies without an account; in
                    // other modes all companies are loaded so the existing owner is present.
                    DbContext.Company.Where(c => !(from b in DbContext.Account select b.OwnerId).Contains(c.Id)).Load();
                }
                else
                {
                    DbContext.Company.Load();
                }
                return DbContext.Company.Local;
            }
        }

        public Currency Currency => DbContext.GetMasterCompanyCurrency();

        public override void InitModel()
        {
            DialogResult = false;

            if (DataAction == DataAction.New)
            {
                // The number assigned here is replaced in SaveChanges, which asks the helper again
                // with its first flag set to true.
                EditObject = new Account { Balance = 0, No = NumberSeriesDatabaseHelper.GetNumberSeries( false, false, DbContext, "UserAccountNo") };
            }
            else
            {
                EditObject = DbContext.Account.Find(EditObjectId);
            }
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            bool tryAgain = false;
            bool retried = false;

            // Update has no case, because the entity found in InitModel is already tracked by
            // DbContext and its edits go out with the save.
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.Account.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.Account.Remove(EditObject);
                    break;
            }

            do
            {
                try
                {
                    // For a new account the number is fetched again on every attempt; after a failure tryAgain is
                    // passed as true so the helper can correct the series before the retry.
                    if (DataAction == DataAction.New)
                        EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, tryAgain, DbContext, "UserAccountNo");
                    // Cleared before each save so that a successful save ends the loop; only the
                    // catch block sets it again.
                    tryAgain = false;
                    base.SaveChanges();
                }
                catch // if neeeded it number series will be fixed.
                {
                    // The first exception repeats the loop once; a failure that recurs is passed on.
                    if (retried)
                        throw;
                    retried = true;
                    tryAgain = true;
                }
            } while (tryAgain);
        }



        /// <summary>
        /// Validity comes from Entity Framework's validation of EditObject's entry in the context.
        /// </summary>
        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }
    }
}
