/*
 * A bindable row of item, skill, level and price data. The GetServiceForCompany stored procedure
 * fills it by matching result columns to property names, and GetServices then adds the loaded Item
 * and the price currency. Members marked JsonIgnore are left out of Json.NET serialization, so a
 * serialized row carries ids, names, level and prices but not the loaded entities. GetCurrency
 * finds the currency through the item's line in the active price lists.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Newtonsoft.Json;

namespace WellaVo.Infrastructure
{
	public class ServiceForCompany : BindableBase
	{
		private int itemId;
		private int? skillId;
		private string name;
		private string code;
		private string skillName;
		private string level;
		private int canEdit;
		private Item item;
		private int? companyServiceId;
		private decimal? buyPrice;
		private decimal? sellPrice;
		private Currency currency;

		public int ItemId
		{
			get { return itemId; }
			set
			{
				if (itemId == value)
					return;
				itemId = value;
				OnPropertyChanged("ItemId");
			}
		}

		public int? SkillId
		{
			get { return skillId; }
			set
			{
				if (Nullable.Equals(skillId, value))
					return;
				skillId = value;
				OnPropertyChanged("SkillId");
			}
		}

		public string Name
		{
			get { return name; }
			set
			{
				if (string.Equals(name, value, StringComparison.Ordinal))
					return;
				name = value;
				OnPropertyChanged("Name");
			}
		}

		public string Code
		{
			get { return code; }
			set
			{
				if (string.Equals(code, value, StringComparison.Ordinal))
					return;
				code = value;
				OnPropertyChanged("Code");
			}
		}

		public string SkillName
		{
			get { return skillName; }
			set
			{
				if (string.Equals(skillName, value, StringComparison.Ordinal))
					return;
				skillName = value;
				OnPropertyChanged("SkillName");
			}
		}

		public string Level
		{
			get { return level; }
			set
			{
				if (string.Equals(level, value, StringComparison.Ordinal))
					return;
				level = value;
				OnPropertyChanged("Level");
			}
		}

		[JsonIgnore]
		public int CanEdit
		{
			get { return canEdit; }
			set
			{
				if (canEdit == value)
					return;
				canEdit = value;
				OnPropertyChanged("CanEdit");
			}
		}

		[JsonIgnore]
		public Item Item
		{
			get { return item; }
			set
			{
				if (Equals(item, value))
					return;
				item = value;
				OnPropertyChanged("Item");
			}
		}
		[JsonIgnore]
		public int? CompanyServiceId
		{
			get { return companyServiceId; }
			set
			{
				if (Nullable.Equals(companyServiceId, value))
					return;
				companyServiceId = value;
				OnPropertyChanged("CompanyServiceId");
			}
		}

		public decimal? BuyPrice
		{
			get { return buyPrice; }
			set
			{
				if (Nullable.Equals(buyPrice, value))
					return;
				buyPrice = value;
				OnPropertyChanged("BuyPrice");
			}
		}

		public decimal? SellPrice
		{
			get { return sellPrice; }
			set
			{
				if (Nullable.Equals(sellPrice, value))
					return;
				sellPrice = value;
				OnPropertyChanged("SellPrice");
			}
		}

		[JsonIgnore]
		public Currency Currency
		{
			get { return currency; }
			set
			{
				if (Equals(currency, value))
					return;
				currency = value;
				OnPropertyChanged("Currency");
			}
		}

		/// <summary>
		/// employeeId defaults to 0 and goes to the procedure as is. Active price list ids are
		/// fetched once and reused for every row's currency lookup. Item is null when Find finds no
		/// row with that id.
		/// </summary>
		public static List<ServiceForCompany> GetServices(WellaVoDbContext context, int companyId, int employeeId = 0)
		{
			var parametarCompanyId = new SqlParameter("@companyId", companyId);
			var parametarEmployeeId = new SqlParameter("@employeeId", employeeId);
			var listOfServices = context.Database.SqlQuery<ServiceForCompany>("GetServiceForCompany @companyId, @employeeId", parametarCompanyId, parametarEmployeeId).ToList();
			var activePriceLists = context.ActivePriceListsId();

			foreach (ServiceForCompany service in listOfServices)
			{
				service.Item = context.Item.Find(service.ItemId);
				service.Currency = ServiceForCompany.GetCurrency(context, service.ItemId, activePriceLists);
			}

			return listOfServices;
		}

		public static Currency GetCurrency(WellaVoDbContext dbContext, int itemId, List<int> activePriceLists)
		{
			// SingleOrDefault throws InvalidOperationException if more than one line for the item
			// lies in the active lists, so at most one active line per item is expected; no line
			// gives a null currency.
			var priceListLine = dbContext.PriceListLine.SingleOrDefault(x => x.ItemId == itemId && activePriceLists.Contains(x.PriceListId));
			if (priceListLine == null)
				return null;
			// Also null when no Currency row has the line's CurrencyId.
			return dbContext.Currency.SingleOrDefault(x => x.Id == priceListLine.CurrencyId);
		}
	}
}
