/*
 * Builds localized multi-line text summaries of an offer and a booking. Each public method looks
 * up its labels through LocExtension and appends "label: value" lines ending in
 * Environment.NewLine to a StringBuilder. It trims the trailing newline characters before
 * returning. Money values are formatted by the infrastructure currency converters in the current
 * UI culture, and list values are joined with commas by private helpers. Optional lines such as
 * notes, employees, services and room are left out when their value is empty.
 */
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WPFLocalizeExtension.Extensions;
using WellaVo.Infrastructure.Converters;
using System.Windows;
using System.Collections.ObjectModel;
using WellaVo.Infrastructure;


namespace WellaVo.Booking
{
	public static class Summary
	{
		/// <summary>
		/// Writes seven fixed lines: customer, date, seller, seller VAT number, payment method,
		/// status, and total amount followed by the currency symbol. currency must be non-null
		/// because its Code is read directly, while a null Seller gives an empty value.
		/// </summary>
		public static string SetOfferGeneralInfoSummary(string customerName,Offer offer, string paymentMethodName, string offerStatusName, Currency currency)
		{
			var currencySymbolConverter = new WellaVo.Infrastructure.Converters.CurrecyCodeToCurrencySymbolConverter();
			var currencyToStringConverter = new WellaVo.Infrastructure.Converters.CurrencyToStringConverter();

			// The symbol and the amount both depend on the current UI culture, so the output
			// changes with the user's language setting.
			var currencySymbol = (string)currencySymbolConverter.Convert(currency.Code, typeof(string), null, CultureInfo.CurrentUICulture);
			var offerAmount = (string)currencyToStringConverter.Convert(offer.TotalAmount, typeof(decimal), null, CultureInfo.CurrentUICulture);


			string customer = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Customer");
			string date = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Date");
			string seller = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Seller");
			string sellerVatNo = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SellerVatNo");
			string paymentMethod = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PaymentMethod");
			string offerStatus = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OfferStatus");
			string amount = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TotalAmount");

			StringBuilder summary = new StringBuilder();
			summary.Append(string.Format("{0}: {1}{2}", customer, customerName, Environment.NewLine));
			summary.Append(string.Format("{0}: {1}{2}", date, offer.Date.ToShortDateString(), Environment.NewLine));
			summary.Append(string.Format("{0}: {1}{2}", seller, offer.Seller?.Name, Environment.NewLine));
			summary.Append(string.Format("{0}: {1}{2}", sellerVatNo, offer?.SellerVatNo, Environment.NewLine));
			summary.Append(string.Format("{0}: {1}{2}", paymentMethod, paymentMethodName, Environment.NewLine));
			summary.Append(string.Format("{0}: {1}{2}", offerStatus, offerStatusName, Environment.NewLine));
			summary.Append(string.Format("{0}: {1} {2}{3}",amount, offerAmount, currencySymbol, Environment.NewLine));
			// TrimEnd treats the newline characters as a set, so every trailing CR and LF is
			// removed, not just one newline sequence.
			return summary.ToString().TrimEnd(Environment.NewLine.ToCharArray());
		}



		/// <summary>
		/// Writes the care-recipient line, the attendees, the subject, the start and end times, and
		/// optional notes. The first label comes from careRecipientResource as given, not from a
		/// resource lookup.
		/// </summary>
		public static string SetGeneralSummnary(CustomBooking booking, ObservableCollection<Company> selectedCustomers, string careRecipientResource, string Subject, string Notes, ObservableCollection<CompanyContact> attendees)
		{
			StringBuilder summary = new StringBuilder();

			string customers = SelectedCustomersName(booking, selectedCustomers);
			string attendeesInfo = SetAttendeesInfoSummary(attendees);

			// When any name exists, customers already ends with a newline from
			// SelectedCustomersName, so no separator is added here.
			customers = string.Format("{0}: {1}", careRecipientResource, customers);
			summary.Append(customers);

			string attendeesResource = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Attendees");
			// Unlike the other lines, the attendees label is followed only by a space, with no
			// colon.
			summary.Append(string.Format("{0} {1}{2}", attendeesResource, attendeesInfo, Environment.NewLine));

			string subject = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Subject");
			summary.Append(string.Format("{0}: {1}{2}", subject, Subject, Environment.NewLine));

			string startTime = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartTime");
			// The dates use the default DateTime formatting of the current culture, which includes
			// the time of day.
			summary.Append(string.Format("{0}: {1}{2}", startTime, booking.Booking.StartDate, Environment.NewLine));

			string endTime = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EndTime");
			summary.Append(string.Format("{0}: {1}{2}", endTime, booking.Booking.EndDate, Environment.NewLine));

			bool isNoteSet = !string.IsNullOrWhiteSpace(Notes);
			if (isNoteSet)
			{
				string notes = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Notes");
				summary.Append(string.Format("{0}: {1}{2}", notes, Notes, Environment.NewLine));
			}
			return summary.ToString().TrimEnd(Environment.NewLine.ToCharArray());
		}

		/// <summary>
		/// Group bookings list every selected customer separated by commas, and other bookings list
		/// only the first one. A non-empty result ends in a newline, e.g. customers A and B give
		/// "A, B" plus a newline, while no customers give an empty string.
		/// </summary>
		public static string SelectedCustomersName(CustomBooking booking, ObservableCollection<Company> selectedCustomers)
		{
			StringBuilder customers = new StringBuilder();
			// In the group branch selectedCustomers must be non-null; the null and count check
			// guards only the single-customer branch.
			if (booking.Booking.IsGroupBooking)
			{
				for (int i = 0; i < selectedCustomers.Count; i++)
				{
					if (i == selectedCustomers.Count - 1)
					{
						customers.AppendFormat("{0}{1}", selectedCustomers[i].Name, Environment.NewLine);
					}
					else
					{
						customers.AppendFormat("{0}, ", selectedCustomers[i].Name);
					}
				}
			}
			else if(selectedCustomers != null && selectedCustomers.Count>0)
			{
				customers.Append(string.Format("{0}{1}", selectedCustomers[0].Name, Environment.NewLine));
			}
			return customers.ToString();
		}

		/// <summary>
		/// Reads the skills, employees, contractor companies, services, address and room from the
		/// dialog's view model. The services list combines the selected services' employee names
		/// with the names of offer lines that have no ItemId.
		/// </summary>
		public static string SetContractorsInfoSummary(CustomBookingDialogViewModel viewModel)
		{
			List<string> serviceList = viewModel.SelectedServices.Select(x =>x.ItemCompanyEmployeeName).ToList();
			foreach (OfferLineVM offerLine in viewModel.OfferLines)
			{
				if(!offerLine.ItemId.HasValue)
				{
					serviceList.Add(offerLine.Name);
				}
			}

			// FormatStringsWithComma returns null for an empty list, so the IsNullOrWhiteSpace
			// checks below treat empty selections as unset.
			string contractorsCategoriesListString = FormatStringsWithComma( viewModel.SelectedSkills.Select(x => x.Name).ToList());
			string employees = FormatStringsWithComma(viewModel.SelectedEmployees.Select(x =>x.FullName).ToList());
			string careGiverCompanies = FormatStringsWithComma( viewModel.SelectedContractorCompanies.Select(x=>x.Name).ToList());
			string servicesString = FormatStringsWithComma(serviceList);
			// The room name is looked up by the current booking's RoomId, and it is null when no
			// room in the list has that id.
			string roomName = viewModel.Rooms.FirstOrDefault(x => x.Id == viewModel.CurrentBookingVM.Booking.RoomId)?.Name;

			StringBuilder summary = new StringBuilder();

			string skills = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Skill");
			// The skill line is always written, with an empty value when no skills are selected.
			summary.Append(string.Format("{0}: {1}{2}", skills, contractorsCategoriesListString,Environment.NewLine));

			bool isEmployeeSet  = !string.IsNullOrWhiteSpace(employees);
			if (isEmployeeSet)
			{
				string employee = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Employee");
				summary.Append(string.Format("{0}: {1}{2}",employee , employees, Environment.NewLine));
			}

			bool isCareGiverCompanySet = !string.IsNullOrWhiteSpace(careGiverCompanies);
			if (isCareGiverCompanySet)
			{
				// This line uses the view model's CareGiverName as its label instead of a resource
				// string.
				summary.Append(string.Format("{0}: {1}{2}", viewModel.CareGiverName ,careGiverCompanies, Environment.NewLine));
			}

			bool areServicesSet = !string.IsNullOrWhiteSpace(servicesString);
			if (areServicesSet)
			{
				string service = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Service");
				summary.Append(string.Format("{0}: {1}{2}", service, servicesString, Environment.NewLine));
			}

			string address = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Address");
			// The address line is always written, using the booking's address text as it is.
			summary.Append(string.Format("{0}: {1}{2}", address, viewModel.CurrentBooking.AddressText, Environment.NewLine));

			bool isRoomNameSet = !string.IsNullOrWhiteSpace(roomName);
			if (isRoomNameSet)
			{
				string room = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Room");
				summary.Append(string.Format("{0}: {1}{2}", room, roomName, Environment.NewLine));
			}

			return summary.ToString().TrimEnd(Environment.NewLine.ToCharArray());
		}

		/// <summary>
		/// if list contains one object then return first if contains more then 1 return comma separated string
		/// </summary>
		private static string FormatStringsWithComma(IList<string> strings)
		{
			if(strings == null)
			{
				return null;
			}

			// A single item is returned as it is, without building a string.
			if(strings.Count == 1)
			{
				return strings[0];
			}

			StringBuilder summary = new StringBuilder();
			for (int i =0; i < strings.Count; i++)
			{
				if(i == strings.Count - 1)
				{
					summary.Append(strings[i]);
				}
				else
				{
					summary.Append(strings[i] + ", ");
				}
			}

			// The builder is empty only when the list is empty, so null is returned only then. For
			// example, ["a","b","c"] gives "a, b, c".
			if(!string.IsNullOrEmpty( summary.ToString()))
			{
				return summary.ToString();
			}

			return null;
		}

		/// <summary>
		/// Writes one line per offer line with the name, the quantity with trailing zeros trimmed
		/// plus the unit code, and the unit price plus the currency symbol. Every offer line's
		/// MeasureUnit must be set because its Code is read directly.
		/// </summary>
		public static string SetOfferItemsInfoSummary(ObservableCollection<OfferLineVM>  offerLines, Currency currency)
		{
			var decimalToStringTrimZeroConverter = new DecimalToStringTrimZeroConverter();
			var currencySymbolConverter = new WellaVo.Infrastructure.Converters.CurrecyCodeToCurrencySymbolConverter();
			var currencyToStringConverter = new WellaVo.Infrastructure.Converters.CurrencyToStringConverter();

			StringBuilder summary = new StringBuilder();

			string name = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Name");
			string quantity = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Quantity");
			string unitPrice = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnitPrice");

			// The symbol is converted once, outside the loop, and reused for every line.
			var currencySymbol = (string)currencySymbolConverter.Convert(currency.Code, typeof(string), null, CultureInfo.CurrentUICulture);

			foreach (OfferLineVM offerLine in offerLines)
			{
				var offerLineQuantity = (string)decimalToStringTrimZeroConverter.Convert(offerLine.Quantity, typeof(decimal), null, CultureInfo.CurrentUICulture);
				var unitprice = (string)currencyToStringConverter.Convert(offerLine.UnitPrice, typeof(decimal), null, CultureInfo.CurrentUICulture);
				summary.Append($"{name}: {offerLine.Name}; {quantity}: {offerLineQuantity} {offerLine.MeasureUnit.Code}; {unitPrice}: {unitprice} {currencySymbol}{Environment.NewLine}");
			}
			return summary.ToString().TrimEnd(Environment.NewLine.ToCharArray());
		}

		/// <summary>
		/// Joins contact names with ", " and no trailing separator; an empty collection gives an
		/// empty string.
		/// </summary>
		private static string SetAttendeesInfoSummary(ObservableCollection<CompanyContact> attendees)
		{
			StringBuilder attendeesString = new StringBuilder();
			for (int i = 0; i < attendees.Count; i++)
			{
				attendeesString.Append(attendees[i].Name);

				if (i < attendees.Count - 1)
				{
					attendeesString.Append(", ");
				}
			}
			return attendeesString.ToString();
		}
	}
}
