/*
 * Exports the care giver finance form view model through MEF, creating a fresh instance for each
 * import because of the NonShared policy; its behaviour is inherited from the extended finance
 * form base.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Linq.Expressions;

namespace WellaVo.MasterData
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CareGiverFinanceFormViewModel : CompanyFinanceExtendedFormViewModelBase
    {
        /// <summary>
        /// The constructor of CareGiverFinanceFormViewModel
        /// </summary>
        public CareGiverFinanceFormViewModel()
            : base()
        {

        }
    }
}
