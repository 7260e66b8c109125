/*
 * Edits a VAT rate in a dialog form. InitModel loads countries and either prepares a new rate for
 * the company's country or fetches an existing one. SaveChanges adds or removes the entity
 * according to DataAction before delegating to the base save, and IsModelValid defers to Entity
 * Framework validation. The base class DbContext tracks the loaded countries, addresses and rates
 * across these calls, so InitModel must run before the command handler or a save.
 * SelectCountryCommand offers rate names only when the Austrian country is selected.
 */
using Microsoft.Practices.Prism.Commands;

using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class VatRateFormViewModel : FormViewModelBase<VatRate>
	{
		/// <summary>
		/// Country code OnSelectCountryCommand uses to find the one country for which rate names
		/// are offered.
		/// </summary>
		public const string AustriaCodeDefaultValue = "AT";

		private List<Country> countries;

		public VatRateFormViewModel()
		{
			SelectCountryCommand = new DelegateCommand(OnSelectCountryCommand);
		}

		public List<Country> Countries
		{
			get
			{
				return countries;
			}
			set
			{
				if (object.Equals(countries, value))
				{
					return;
				}

				SetProperty(ref countries, value, () => Countries);
			}
		}

		private string headerText;
		public string HeaderText
		{
			get { return headerText; }
			set
			{
				if (string.Equals(headerText, value)) return;
				SetProperty(ref headerText, value, () => HeaderText);
			}
		}

		private string amountRate;
		public string AmountRate
		{
			get { return amountRate; }
			set
			{
				if (string.Equals(amountRate, value)) return;
				amountRate = value;
				OnPropertyChanged(() => this.AmountRate);
			}
		}

		private System.Collections.ObjectModel.ObservableCollection<string> _amountRates;
		public System.Collections.ObjectModel.ObservableCollection<string> AmountRates
		{
			get
			{
				return _amountRates;
			}
			set
			{
				if (object.Equals(_amountRates, value))
				{
					return;
				}

				_amountRates = value;
				OnPropertyChanged(() => AmountRates);
			}
		}

		private ICommand selectCountryCommand;
		public ICommand SelectCountryCommand
		{
			get
			{
				return selectCountryCommand;
			}
			set
			{
				if (object.Equals(selectCountryCommand, value))
				{
					return;
				}

				selectCountryCommand = value;
				OnPropertyChanged(() => SelectCountryCommand);
			}
		}


		public override void InitModel()
		{
			// Starts false so the dialog reports no save unless SaveChanges runs and sets it to
			// true.
			base.DialogResult = false;
			DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name)
				.Load();

			// Countries is a copy of the tracked Local set, so later additions to the context do
			// not appear in the list.
			this.Countries = DbContext.Country.Local.ToList();

			if (DataAction == DataAction.New)
			{
				var company = DbContext.GetCurrentCompany();
				DbContext.CompanyAddress.Where(x => x.CompanyId == company.Id && x.IsPrimaryAddress && x.ThruDate == null)
					.Load();

				// Exactly one current primary address is expected: none throws the message below,
				// and SingleOrDefault itself throws if there is more than one.
				var companyAddress = DbContext.CompanyAddress.Local.SingleOrDefault(x => x.CompanyId == company.Id && x.IsPrimaryAddress && !x.ThruDate.HasValue);
				if (companyAddress == null)
				{
					throw new System.Exception("Please, fill up company address information.");
				}

				// A new rate starts with the country of the company's current primary address.
				EditObject = new VatRate() { CountryId = companyAddress.CountryId };
			}
			else
			{
				DbContext.VatRate.Load();
				EditObject = DbContext.VatRate.SingleOrDefault(x => x.Id == EditObjectId);
			}


			HeaderText = string.Format("{0} - {1}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VatRate"), this.EditObject.Code);

		}


		#region ICommand Methods


		public override void SaveChanges()
		{

			switch (base.DataAction)
			{
				case DataAction.New:
					// Only New and Delete change the set; any other DataAction adds or removes
					// nothing here.
					DbContext.VatRate.Add(base.EditObject);
					break;
				case DataAction.Delete:
					DbContext.VatRate.Remove(base.EditObject);
					break;
				default:
					break;
			}

			// Set before base.SaveChanges, so it is already true even if that call throws.
			base.DialogResult = true;
			base.SaveChanges();
		}

		protected override bool IsModelValid()
		{

			// Runs the entity's validation rules through its context entry; only the IsValid flag
			// is returned and the individual errors are dropped.
			return DbContext.Entry(base.EditObject).GetValidationResult().IsValid;

		}



		#endregion


		#region Events Handlers



		private void OnSelectCountryCommand()
		{
			// FirstOrDefault yields the default id value when no country has code AT, instead of
			// throwing.
			var austriaId = DbContext.Country.Where(x => x.Code == AustriaCodeDefaultValue).Select(x => x.Id).FirstOrDefault();
			if (base.EditObject.CountryId == austriaId)
			{
				// Rate choices are the member names of VatRateEnum as strings, ordered by their
				// enum values.
				var rates = System.Enum.GetNames(typeof(VatRateEnum)).ToList();
				this.AmountRates = new System.Collections.ObjectModel.ObservableCollection<string>(rates);

			}
			else
			{
				// Any other country clears the choices with an empty collection rather than null.
				this.AmountRates = new System.Collections.ObjectModel.ObservableCollection<string>();
			}
		}

		#endregion


	}
}
