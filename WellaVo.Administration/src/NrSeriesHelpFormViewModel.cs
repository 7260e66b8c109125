/*
 * NrSeries form whose InitModel and SaveChanges do nothing and whose IsModelValid always returns
 * true, so it loads, saves and checks nothing itself.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo.Administration {
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class NrSeriesHelpFormViewModel : FormViewModelBase<NrSeries> {
		
		public override void InitModel() {
		}

       public override void SaveChanges() {
		}

		protected override bool IsModelValid() {
			return true;
		}


	}
}
