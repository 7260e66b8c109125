/*
 * Ties a route to one priced service picked from RouteServices. Setting PriceListService copies
 * its sell and buy price, service, id and VAT into the link, resets the quantity to zero and
 * recomputes Amount. Setting QuantityVM recomputes Amount too. SetService restores the selection
 * from ServiceId without touching the stored values.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models {
	[NotMapped]
	public class RouteServiceLinkVM : RouteServiceLink {
		private ItemPriceListDetail priceListService;

		/// <summary>
		/// VAT starts at 0, the same value SetPrice writes when nothing is picked.
		/// </summary>
		public RouteServiceLinkVM(WellaVoDbContext context) {
			DbContext = context;
			VatRateValue = 0m;
		}

		public ItemPriceListDetail PriceListService {
			get {
				return priceListService;
			}
			set {
				if (Equals(priceListService, value)) {
					return;
				}
				priceListService = value;
				// IsVatNotNull is derived from the selection, so its notice is raised here as
				// well.
				OnPropertyChanged("IsVatNotNull");
				OnPropertyChanged("PriceListService");
				SetPrice();
			}
		}

		private ObservableCollection<ItemPriceListDetail> _routeServices;

		public ObservableCollection<ItemPriceListDetail> RouteServices {
			get { return _routeServices; }
			set {
				if (Equals(_routeServices, value)) {
					return;
				}
				_routeServices = value;
				OnPropertyChanged("RouteServices");
			}
		}

		public bool IsVatNotNull {
			get {
				if (priceListService != null) {
					return priceListService.VatRateValue.HasValue;
				}
				return false;
			}
		}

		public bool IsItemDetailNull {
			get {return Service != null;}
		}

		public decimal QuantityVM {
			get {
				return base.Quantity;
			}
			set {
				// Amount is recomputed before the quantity notice, so bound views read the new
				// amount.
				if (Equals(QuantityVM, value)) {
					return;
				}
				base.Quantity = value;
				Calculate();
				OnPropertyChanged("QuantityVM");
			}
		}

		private decimal _amount;

		public decimal Amount {
			get { return _amount; }
			set {
				if (Equals(_amount, value)) {
					return;
				}
				_amount = value;
				OnPropertyChanged("Amount");
			}
		}

		private WellaVoDbContext dbContext;
		public WellaVoDbContext DbContext {
			get { return dbContext; }
			set {
				if (Equals(dbContext, value)) {
					return;
				}
				dbContext = value;
				OnPropertyChanged("DbContext");
			}
		}

		public void Calculate() {
			// Rounds to cents with halves going away from zero. For example, quantity 3 at 1.005
			// gives 3.015, which is stored as 3.02.
			Amount = System.Math.Round(Quantity * SellPrice, 2, System.MidpointRounding.AwayFromZero);
		}

		public void SetPrice() {
			SellPrice = PriceListService != null ? priceListService.SellPrice : 0m;
			ServiceId = PriceListService != null ? priceListService.ServiceId : 0;
			Service = PriceListService?.Service;
			BuyPrice = PriceListService != null ? priceListService.BuyPrice : 0m;
			VatRateValue = PriceListService != null && priceListService.VatRateValue.HasValue
				? priceListService.VatRateValue.Value
				: 0m;
			// Every new selection resets the quantity to 0, so Amount stays 0 until a quantity is
			// entered.
			Quantity = 0m;
			Calculate();
			OnPropertyChanged("QuantityVM");
		}

		public void SetService() {
			if (RouteServices == null) {
				return;
			}

			// Writes the field, not the property, so no notices fire and SetPrice does not run.
			// Prices and quantity stay as stored, and a null RouteServices leaves the selection
			// unchanged.
			priceListService = RouteServices.FirstOrDefault(x => x.ServiceId == ServiceId);
		}
	}
}
