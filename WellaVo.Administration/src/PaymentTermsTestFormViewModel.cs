/*
 * Backs the dialog that tries out a payment-terms code. Setting an invoice date asks the
 * calculator for the payment date and the discount dates under the entity's code. InitModel has to
 * run first because the setter uses the calculator, and it resets all three values. Nothing is
 * saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;

using WellaVo.Infrastructure;
using WellaVo.Data.Models;

namespace WellaVo.Administration
{
	/// <summary>
	/// MVVM модель формы PaymentTerms
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class PaymentTermsTestFormViewModel : FormViewModelBase<PaymentTerms>
	{
		private DateTime? invoiceDate;
		private DateTime? paymentDate;
		private PaymentTermsCalculator calculator;

		private List<DiscountDays> discountDates;

		public List<DiscountDays> DiscountDates
		{
			get
			{
				return this.discountDates;
			}

			set
			{
				if (Equals(discountDates, value))
				{
					return;
				}

				SetProperty(ref discountDates, value);
			}
		}


		public DateTime? InvoiceDate
		{
			get
			{
				return invoiceDate;
			}

			set
			{
				if (Equals(invoiceDate, value))
				{
					return;
				}

				SetProperty(ref invoiceDate, value);

				if (value.HasValue)
				{
					// GetPaymentDate takes the date first and GetDiscounts takes the code first;
					// when the date is cleared, neither is called and the previous results stay
					// shown.
					this.PaymentDate = this.calculator.GetPaymentDate(value.Value, this.EditObject.Code);
					this.DiscountDates = this.calculator.GetDiscounts(this.EditObject.Code, value.Value);
				}
			}
		}

		public DateTime? PaymentDate
		{
			get
			{
				return paymentDate;
			}

			set
			{
				if (Equals(paymentDate, value))
				{
					return;
				}

				SetProperty(ref paymentDate, value);
			}
		}

		public override void InitModel()
		{
			this.calculator = new PaymentTermsCalculator();
			this.PaymentDate = null;
			// Setting null here skips the calculation, so the outputs stay empty until a date is
			// picked.
			this.InvoiceDate = null;
			this.DiscountDates = null;
		}

		public override void SaveChanges()
		{
		}
	}
}
