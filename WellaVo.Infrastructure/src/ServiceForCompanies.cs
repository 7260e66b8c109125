/*
 * Loads service rows for given companies or employees through the
 * dbo.GetServiceForCompaniesOrEmployees stored procedure and adds an owner name and a combined
 * label to each row. GetServices attaches each row's Item from the context and drops rows whose
 * item's measure unit is missing or outside category 15. It builds the label from the employee,
 * the company or the main company name. Equality compares only that label.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using WellaVo.Data.Models;

namespace WellaVo.Infrastructure
{
	public class ServiceForCompanies : ServiceForCompany, IEquatable<ServiceForCompanies>
	{
		private int? employeeId;
		private int? companyId;
		private string employeeName;
		private string companyName;
		private string itemCompanyEmployeeName;

		public ServiceForCompanies() : base()
		{
		}

		public int? EmployeeId
		{
			get { return employeeId; }
			set
			{
				if (Nullable.Equals(employeeId, value))
					return;
				employeeId = value;
				OnPropertyChanged("EmployeeId");
			}
		}

		public int? CompanyId
		{
			get { return companyId; }
			set
			{
				if (Nullable.Equals(companyId, value))
					return;
				companyId = value;
				OnPropertyChanged("CompanyId");
			}
		}

		public string EmployeeName
		{
			get { return employeeName; }
			set
			{
				if (string.Equals(employeeName, value, StringComparison.Ordinal))
					return;
				employeeName = value;
				OnPropertyChanged("EmployeeName");
			}
		}

		public string CompanyName
		{
			get { return companyName; }
			set
			{
				if (string.Equals(companyName, value, StringComparison.Ordinal))
					return;
				companyName = value;
				OnPropertyChanged("CompanyName");
			}
		}

		public string ItemCompanyEmployeeName
		{
			get { return itemCompanyEmployeeName; }
			set
			{
				if (string.Equals(itemCompanyEmployeeName, value, StringComparison.Ordinal))
					return;
				itemCompanyEmployeeName = value;
				OnPropertyChanged("ItemCompanyEmployeeName");
			}
		}

		public static List<ServiceForCompanies> GetServices(WellaVoDbContext context, string companiesIdText, string employeesIdText, string mainCopmanyName)
		{
			bool isMainCopmany = false;
			var parametarCopmaniesIdText = new SqlParameter("@companiesIdText", companiesIdText);
			var parametarEmployeesIdText = new SqlParameter("@employeesIdText", employeesIdText);
			List<ServiceForCompanies> listOfServices = null;

			// With both id texts null or empty the query is flagged as being for the main company;
			// the texts themselves are passed to the procedure unchanged.
			if (string.IsNullOrEmpty(companiesIdText) && string.IsNullOrEmpty(employeesIdText))
				isMainCopmany = true;

			var isMainCompany = new SqlParameter("@isMainCompany", isMainCopmany);

			listOfServices = context.Database.SqlQuery<ServiceForCompanies>("dbo.GetServiceForCompaniesOrEmployees @companiesIdText, @employeesIdText, @isMainCompany"
				, parametarCopmaniesIdText, parametarEmployeesIdText, isMainCompany).ToList();

			foreach (ServiceForCompanies service in listOfServices)
			{
				// Rows whose item has no measure unit, or a unit whose CategoryId is not 15, get
				// Item null and are removed by the final filter.
				var item = context.Item.Find(service.ItemId);
				if (item.MeasureUnitId != null && item.MeasureUnit.CategoryId == 15)
					service.Item = item;
				else
					service.Item = null;

				// An EmployeeId of 0 counts as no employee; when Find returns no employee,
				// employee?.FullName leaves the name part empty, giving a label like " - S - I".
				if (service.EmployeeId != null && service.EmployeeId > 0)
				{
					var employee = context.Employee.Find(service.EmployeeId);
					service.EmployeeName = employee?.FullName;
					// Employee rows are named after the employee; other rows are named after the
					// company, or after the main company when CompanyName is blank.
					service.ItemCompanyEmployeeName = employee?.FullName + " - " + service.SkillName + " - " + item.Name;
				}
				else if (string.IsNullOrWhiteSpace(service.CompanyName))
					service.ItemCompanyEmployeeName = mainCopmanyName + " - " + service.SkillName + " - " + item.Name;
				else
					service.ItemCompanyEmployeeName = service.CompanyName + " - " + service.SkillName + " - " + item.Name;

			}

			// Only rows that kept an Item in the loop above are returned.
			return listOfServices.Where(x => x.Item != null).ToList();
		}

		/// <summary>
		/// Two rows are equal when their labels compare equal under string.Compare, which is
		/// culture-sensitive and case-sensitive; two null labels also count as equal.
		/// </summary>
		public bool Equals(ServiceForCompanies other)
		{
			if (string.Compare(ItemCompanyEmployeeName, other.ItemCompanyEmployeeName) == 0)
				return true;
			else
				return false;
		}
	}
}
