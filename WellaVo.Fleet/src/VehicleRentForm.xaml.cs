/*
 * Backs a dialog that either starts a new vehicle rent or ends an active one, chosen by the second
 * parameter. The fields are edited on the view model and checked through IDataErrorInfo.
 * SaveChanges copies them onto the rent entity only after IsModelValid passes. A new rent is added
 * to the data context, while an active rent is only updated in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class VehicleRentForm : BaseWindow
	{
		public VehicleRentForm()
		{
			InitializeComponent();
		}

		[Import]
		public VehicleRentFormViewModel ViewModel
		{
			get { return DataContext as VehicleRentFormViewModel; }
			set { DataContext = value; }
		}
	}

	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class VehicleRentFormViewModel : FormViewModelBase<VehicleRent>, IDataErrorInfo
	{
		/// <summary>
		/// The localized messages are looked up once, when the view model is built.
		/// </summary>
		readonly string rentSinceRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RentSinceRequired");
        readonly string priceRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PriceRequired");
		readonly string customerRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CustomerRequired");
		readonly string timeRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TimeRequired");
		readonly string invalidDate = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidDate");
		/// <summary>
		/// These are the field names IsValid checks, each matching a case in GetValidationError;
		/// Note is not validated.
		/// </summary>
		readonly string[] validatedProperties = new[] { "StartDate", "EndDate", "Price", "CustomerId", "PricePerTimeId" };

		/// <summary>
		/// Taken from Parameters[1]; true means EditObject is an existing rent being ended, false
		/// means a new rent is created.
		/// </summary>
		private bool isActiveRent;
		#region properties

		public ObservableCollection<Company> Customers
		{
			get {
                // Builds a fresh collection from the database on every get and leaves out the
                // default cash-desk client.
                return new ObservableCollection<Company>(DbContext.Company.Where(x => !x.IsDefaultCashDeskClient));
			}
		}

		private ObservableCollection<Category> _rentPricePerTime;
		public ObservableCollection<Category> RentPricePerTime
		{
			get { return _rentPricePerTime; }
			set
			{
				if (_rentPricePerTime == value)
					return;

				_rentPricePerTime = value;
				OnPropertyChanged("RentPricePerTime");
			}
		}

		private DateTime? _endDate;
		public DateTime? EndDate
		{
			get { return _endDate; }
			set
			{
				if (_endDate == value)
					return;

				_endDate = value;
				// Raising "IsValid" and "Item" along with the field makes bindings re-query the
				// indexer and the overall validity. This way, changing one date also refreshes the
				// error shown on the other.
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("EndDate");
			}
		}

		private DateTime? _startDate;
		public DateTime? StartDate
		{
			get { return _startDate; }
			set
			{
				if (_startDate == value)
					return;

				_startDate = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("StartDate");
			}
		}
		
		private decimal? _price;
		public decimal? Price
		{
			get { return _price; }
			set
			{
				if (_price == value)
					return;

				_price = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("Price");
			}
		}

		private string _note;
		public string Note
		{
			get { return _note; }
			set
			{
				if (_note == value)
					return;

				_note = value;
				OnPropertyChanged("Note");
			}
		}

		private int _customerId;
		public int CustomerId
		{
			get { return _customerId; }
			set
			{
				if (_customerId == value)
					return;

				_customerId = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("CustomerId");
			}
		}

		private int? _pricePerTimeId;
		public int? PricePerTimeId
		{
			get { return _pricePerTimeId; }
			set
			{
				if (_pricePerTimeId == value)
					return;

				_pricePerTimeId = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("PricePerTimeId");
			}
		}
		
		#endregion

		#region interface IDataErrorInfo

		public bool IsValid
		{
			get
			{
				// Stops at the first field with an error.
				foreach (string property in this.validatedProperties)
				{
					if (!string.IsNullOrEmpty(GetValidationError(property)))
						return false;
				}

				return true;
			}
		}

		public string Error
		{
			// Null means there is no object-level error; all messages come per field through the
			// indexer.
			get { return null; }
		}

		public string this[string columnName]
		{
			get { return GetValidationError(columnName); }
		}

		#endregion

		#region Methods

		public override void InitModel()
		{
			// Parameter order: vehicle id, then the active-rent flag.
			var vehicleId = (int)Parameters[0];
			isActiveRent = (bool)Parameters[1];

			if (isActiveRent)
			{
				// Ending a rent defaults the end to now and copies the remaining fields from the
				// existing EditObject, which must already be set.
				EndDate = DateTime.Now;
				StartDate = EditObject.Start;
				CustomerId = EditObject.CustomerId;
				Price = EditObject.Price;
				Note = EditObject.Note;
				PricePerTimeId = EditObject.PricePerTimeId;
			}
			else
			{
				// The new rent takes the master company's currency; when there is none, both the
				// currency and its id stay null.
				var currency = DbContext.GetMasterCompanyCurrency();
				EditObject = new VehicleRent()
				{
					VehicleSaleId = vehicleId,
					PriceCurrencyId = currency != null ? currency.Id : (int?)null,
					PriceCurrency = currency
				};

				// EndDate stays null for a new rent, which passes validation because an end date
				// is optional.
				StartDate = DateTime.Now;
			}

			// The price-per-time categories are loaded in both branches.
			RentPricePerTime = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.PricePerTime);
		}

		protected override bool IsModelValid()
		{
			return IsValid;
		}

		public override void SaveChanges()
		{
            EditObject.End = EndDate;
            EditObject.Start = StartDate;
			EditObject.CustomerId = CustomerId;
			EditObject.Price = Price;
			EditObject.Note = Note;
			EditObject.PricePerTimeId = PricePerTimeId;

			// Only a new rent is added to the context; an active rent's EditObject is changed
			// where it stands.
			if (!isActiveRent)
			{
				DbContext.VehicleRent.Add(EditObject);
			}
		}

		string GetValidationError(string columnName)
		{
			switch (columnName)
			{
				case "StartDate":
					{
						if (!StartDate.HasValue)
							return rentSinceRequired;

						// Equal times fail both date rules because of >= here and <= under
						// EndDate. For example, start and end both at 10:00 mark both fields
						// invalid.
						if (EndDate.HasValue && StartDate.HasValue &&
							StartDate.GetValueOrDefault() >= EndDate.GetValueOrDefault())
							return invalidDate;
						break;
					}
				case "EndDate":
					{
						if (EndDate.HasValue && StartDate.HasValue &&
							EndDate.GetValueOrDefault() <= StartDate.GetValueOrDefault())
							return invalidDate;
						break;
					}
				case "Price":
					{
						if (!Price.HasValue)
							return priceRequired;
						break;
					}
				case "CustomerId":
					{
						// A CustomerId of 0, the int default, means no customer has been chosen.
						if (CustomerId < 1)
							return customerRequired;
						break;
					}
				case "PricePerTimeId":
					{
						if (!PricePerTimeId.HasValue)
							return timeRequired;
						break;
					}
			}

			return null;
		}

		#endregion
	}
}
