/*
 * View model for the payment-terms help dialog: it loads nothing, saves nothing and always reports
 * the model as valid.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
	/// <summary>
	/// MVVM модель формы PaymentTerms
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class PaymentTermsHelpFormViewModel : FormViewModelBase<PaymentTerms>
	{
		public override void InitModel()
		{
		}

		public override void SaveChanges()
		{
		}

		protected override Boolean IsModelValid()
		{
			return true;
		}
	}
}
