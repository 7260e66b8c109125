/*
 * Backs a dialog for adding or editing one line of a vehicle service log: a time span, a
 * description and a customer. The customer is either picked from active care recipients or typed
 * as free text. The window opens the customer autocomplete drop-down on focus or click.
 * IDataErrorInfo validation gates SaveChanges, which writes either the customer link or the free
 * text onto the entity. New lines are added to the data context.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using System.Windows;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using Telerik.Windows.Data;

namespace WellaVo.Fleet
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class VehicleServiceLogForm : BaseWindow
	{
		public VehicleServiceLogForm()
		{
			InitializeComponent();
		}

		[Import]
		public VehicleServiceLogFormViewModel ViewModel
		{
			get { return DataContext as VehicleServiceLogFormViewModel; }
			set { DataContext = value; }
		}

		void RadAutoCompleteBox_GotFocus(object sender, RoutedEventArgs e)
		{
			var rAutoComplete = sender as RadAutoCompleteBox;
			// Opens the suggestions only if they are closed, by running a search on whatever text
			// is already typed.
			if (rAutoComplete != null && !rAutoComplete.IsDropDownOpen)
			{
				rAutoComplete.Populate(rAutoComplete.SearchText);
			}
		}

		void RadAutoCompleteBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// Mouse-ups that start on a RadButton or a TextBlock are ignored; only other clicks
			// reopen the list.
			if (e.OriginalSource is RadButton || e.OriginalSource is System.Windows.Controls.TextBlock)
			{
				return;
			}

			var rAutoComplete = sender as RadAutoCompleteBox;
			if (rAutoComplete != null && !rAutoComplete.IsDropDownOpen)
			{
				rAutoComplete.Populate(rAutoComplete.SearchText);
			}
		}
	}

	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class VehicleServiceLogFormViewModel : FormViewModelBase<VehicleServiceLine>, IDataErrorInfo
	{
		readonly string fieldIsRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");
		readonly string invalidDate = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidDate");
		/// <summary>
		/// "Description" has no case in GetValidationError, so it never fails. The customer is
		/// checked twice: once as a selection or text, once as text alone.
		/// </summary>
		readonly string[] validatedProperties = new[] { "From", "To", "Description", "SelectedCustomer", "CustomerSearchText" };

		private Company selectedCustomer;
		
		#region properties

		private DateTime? _from;
		public DateTime? From
		{
			get { return _from; }
			set
			{
				if (_from == value)
					return;

				_from = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("From");
			}
		}

		private DateTime? _to;
		public DateTime? To
		{
			get { return _to; }
			set
			{
				if (_to == value)
					return;

				_to = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("To");
			}
		}

		private string _description;
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value)
					return;

				_description = value;
				OnPropertyChanged("Description");
			}
		}
		
		private bool _isKimometerSelected;
		public bool IsKimometerSelected
		{
			get { return _isKimometerSelected; }
			set
			{
				if (_isKimometerSelected == value)
					return;

				_isKimometerSelected = value;
				OnPropertyChanged("IsKimometerSelected");
			}
		}
	
		private bool _isHourSelected;
		public bool IsHourSelected
		{
			get { return _isHourSelected; }
			set
			{
				if (_isHourSelected == value)
					return;

				_isHourSelected = value;
				OnPropertyChanged("IsHourSelected");
			}
		}

		private ObservableCollection<Company> _customers;
		public ObservableCollection<Company> Customers
		{
			get { return _customers; }
			set
			{
				if (_customers == value)
					return;

				_customers = value;
				OnPropertyChanged("Customers");
			}
		}

		public Company SelectedCustomer
		{
			get { return selectedCustomer; }
			set
			{
				// The Equals check skips re-raising notifications when the same customer is chosen
				// again.
				if (Equals(selectedCustomer, value))
					return;

				SetProperty(ref selectedCustomer, value, "SelectedCustomer");
				if (selectedCustomer != null)
				{
					// Copying the name into the search text keeps the CustomerSearchText rule
					// satisfied. Clearing the selection leaves any typed text, so free text can
					// stand in for a customer.
					CustomerSearchText = selectedCustomer.Name;
				}
				
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
			}
		}

		private string _customerSearchText;
		public string CustomerSearchText
		{
			get { return _customerSearchText; }
			set
			{
				if (_customerSearchText == value)
					return;

				_customerSearchText = value;
				OnPropertyChanged("IsValid");
				OnPropertyChanged("Item");
				OnPropertyChanged("CustomerSearchText");
			}
		}

		#endregion

		#region interface IDataErrorInfo

		public bool IsValid
		{
			get
			{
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
			// Parameter order: service id, kilometre flag, hour flag, kilometres, hours.
			var vehicleServiceId = (int)Parameters[0];
			IsKimometerSelected = (bool)Parameters[1];
			IsHourSelected = (bool)Parameters[2];

			var kilometers = (double?)Parameters[3];
			var hours = (double?)Parameters[4];
			
			Customers = new ObservableCollection<Company>(
				DbContext.Company.Where(x => x.IsActive && x.IsCareRecipient));

			if (DataAction == DataAction.New)
			{
				// A new line is stamped with the current employee and the kilometre and hour
				// readings passed in.
				var employee = DbContext.GetCurrentEmployee();
				EditObject = new VehicleServiceLine()
				{
					EmployeeId = employee.Id,
					Employee = employee,
					VehicleServiceId = vehicleServiceId,
					Kilometers = kilometers,
					Hours = hours
				};
			}
			else
			{
				To = EditObject.To;
				From = EditObject.From;
				Description = EditObject.Description;
				SelectedCustomer = EditObject.Customer;
				// When the line has no linked customer, the free text stored with it is shown
				// instead.
				CustomerSearchText = EditObject.Customer != null ? EditObject.Customer.Name : EditObject.CustomerText;
			}
		}

		protected override bool IsModelValid()
		{
			return IsValid;
		}

		public override void SaveChanges()
		{
			// Validation requires both dates, so the defaults are not reached once IsModelValid
			// has passed.
			EditObject.From = From.GetValueOrDefault();
			EditObject.To = To.GetValueOrDefault();
			EditObject.Description = Description;
			if (SelectedCustomer != null)
			{
				// A linked customer's id and object are saved; any earlier CustomerText is left as
				// it was.
				EditObject.CustomerId = SelectedCustomer.Id;
				EditObject.Customer = SelectedCustomer;
			}
			else
			{
				// Without a selection, the typed text is stored and any customer link is cleared.
				EditObject.CustomerText = CustomerSearchText;
				EditObject.Customer = null;
				EditObject.CustomerId = null;
			}

			if (DataAction == DataAction.New)
			{
				// Only new lines are added to the context; edited ones are changed in place.
				DbContext.VehicleServiceLine.Add(EditObject);
			}
		}

		string GetValidationError(string columnName)
		{
			switch (columnName)
			{
				case "From":
					{
						if (!From.HasValue)
							return fieldIsRequired;

						if ((From.HasValue && To.HasValue) && From.GetValueOrDefault() >= To.GetValueOrDefault())
							return invalidDate;
						break;
					}
				case "To":
					{
						if (!To.HasValue)
							return fieldIsRequired;

						if ((To.HasValue && From.HasValue) && To.GetValueOrDefault() <= From.GetValueOrDefault())
							return invalidDate;
						break;
					}
				case "SelectedCustomer":
					{
						// This fails only when there is neither a selection nor any non-blank
						// text.
						if (SelectedCustomer == null && string.IsNullOrWhiteSpace(CustomerSearchText))
							return fieldIsRequired;

						break;
					}
				case "CustomerSearchText":
					{
						// Non-blank text is required even when a customer is selected, which is
						// why selecting a customer copies its name here.
						if (string.IsNullOrWhiteSpace(CustomerSearchText))
							return fieldIsRequired;

						break;
					}
			}

			return null;
		}

		#endregion
	}
}
