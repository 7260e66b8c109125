/*
 * Backs the dialog that creates, edits or deletes one payment-terms record. InitModel creates the
 * calculator and then either builds a new entity or loads the one matching EditObjectId. Editing
 * Code writes to the entity and runs the calculator's ValidateTerms, whose result sets
 * IsPatternValid. That flag in turn sets the localized error text and decides whether the check
 * command may run. The check and help commands open the test and help dialogs on the same entity,
 * and SaveChanges adds or removes it according to DataAction before the base save runs.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration
{
	/// <summary>
	/// MVVM модель формы PaymentTerms
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class PaymentTermsFormViewModel : FormViewModelBase<PaymentTerms>
	{
		/// <summary>
		/// Result of the last ValidateTerms call; it both gates CheckCodeCommand and picks the
		/// error text.
		/// </summary>
		private bool isPatternValid;
		private PaymentTermsCalculator calculator;
		private String code;
		private String errorPatternCode;
		private DelegateCommand checkCodeCommand;
		private DelegateCommand helpCommand;

		public PaymentTermsFormViewModel()
		{
			// Checking needs a non-blank code that the calculator accepted; the IsPatternValid
			// setter re-raises this predicate whenever the flag flips.
			CheckCodeCommand = new DelegateCommand(OnCheckCodeCommand, () => !String.IsNullOrWhiteSpace(this.Code) && this.IsPatternValid);
			HelpCommand = new DelegateCommand(OnHelpCommand);
		}

		public DelegateCommand CheckCodeCommand
		{
			get
			{
				return checkCodeCommand;
			}

			set
			{
				if (Equals(checkCodeCommand, value))
				{
					return;
				}

				checkCodeCommand = value;
				OnPropertyChanged("CheckCodeCommand");
			}
		}

		public DelegateCommand HelpCommand
		{
			get
			{
				return helpCommand;
			}

			set
			{
				if (Equals(helpCommand, value))
				{
					return;
				}

				helpCommand = value;
				OnPropertyChanged("HelpCommand");
			}
		}

		public String ErrorPatternCode
		{
			get
			{
				return errorPatternCode;
			}

			set
			{
				if (String.Equals(errorPatternCode, value, StringComparison.Ordinal))
				{
					return;
				}

				this.SetProperty(ref errorPatternCode, value);
			}
		}

		public String Code
		{
			get
			{
				return this.EditObject?.Code;
			}

			set
			{
				if (String.Equals(code, value, StringComparison.Ordinal))
				{
					return;
				}
				this.SetProperty(ref code, value);
				// The code is written straight into the entity, so the test and help dialogs,
				// which receive EditObject itself, see the current text before anything is saved.
				this.EditObject.Code = value;
				this.IsPatternValid = calculator.ValidateTerms(value);
			}
		}

		public bool IsPatternValid
		{
			get
			{
				return isPatternValid;
			}

			set
			{
				if (isPatternValid == value)
				{
					return;
				}

				this.SetProperty(ref isPatternValid, value);
				// A valid pattern clears the message to null; an invalid one loads the localized
				// string from the resource dictionary.
				this.ErrorPatternCode = value ? null : LocExtension.GetLocalizedValue<String>("WellaVo.Resources:Strings:ErrorPatternCode");
				// DelegateCommand re-evaluates its predicate only when told, so without this the
				// check button would keep its previous enabled state.
				this.CheckCodeCommand.RaiseCanExecuteChanged();
			}
		}

		public override void InitModel()
		{
			IsDetail = false;
			DialogResult = false;

			// Created before IsPatternValid or Code is touched, since the Code setter and the edit
			// branch below both call it.
			this.calculator = new PaymentTermsCalculator();
			// A new record therefore starts with checking disabled and the error text shown until
			// a valid code is typed.
			this.IsPatternValid = false;

			if (DataAction == DataAction.New)
			{
				EditObject = new PaymentTerms();
			}
			else
			{
				// Fills the context with all payment terms before the single record is picked by
				// id.
				DbContext.PaymentTerms.Load();
				EditObject = DbContext.PaymentTerms.SingleOrDefault(x => x.Id == this.EditObjectId);
				this.IsPatternValid = calculator.ValidateTerms(this.EditObject.Code);
			}
		}

		public override void SaveChanges()
		{
			switch (DataAction)
			{
				case DataAction.New:
					DbContext.PaymentTerms.Add(this.EditObject);
					break;

				case DataAction.Delete:
					DbContext.PaymentTerms.Remove(this.EditObject);
					break;
			}
			DialogResult = true;
			base.SaveChanges();
		}

		protected override Boolean IsModelValid()
		{
			return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;
		}

		private void OnCheckCodeCommand()
		{
			// The edited entity object is passed rather than its id, so the test form evaluates
			// the unsaved code.
			var window = new FormController<PaymentTerms, PaymentTermsTestForm>(this.EditObject, DataAction.Edit);
			window.ShowDialog();
		}

		private void OnHelpCommand()
		{
			var window = new FormController<PaymentTerms, PaymentTermsHelpForm>(this.EditObject, DataAction.Edit);
			window.ShowDialog();
		}
	}
}
