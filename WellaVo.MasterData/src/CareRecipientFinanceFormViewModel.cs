/*
 * Exports the care recipient finance form view model through MEF as a non-shared part; unlike the
 * care giver version it derives from the non-extended finance form base.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.MasterData
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CareRecipientFinanceFormViewModel : CompanyFinanceFormViewModelBase
    {
        /// <summary>
        /// The constructor of CareRecipientFinanceFormViewModel
        /// </summary>
        public CareRecipientFinanceFormViewModel()
            : base()
        {
        }
    }
}
