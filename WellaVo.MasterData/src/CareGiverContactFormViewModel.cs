/*
 * Exports the care giver contact form view model through MEF, with a new instance per import; all
 * behaviour comes from CompanyContactExtendedViewModelBase.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.MasterData
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CareGiverContactFormViewModel : CompanyContactExtendedViewModelBase
    {

		/// <summary>
		/// The constructor of CareGiverContactFormViewModel
		/// </summary>
        public CareGiverContactFormViewModel() 
			: base()
		{
		}

    }
}
