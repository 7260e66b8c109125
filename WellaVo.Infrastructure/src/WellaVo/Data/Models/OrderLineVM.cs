/*
 * Backs one order line with a database context, so that picking an item fills in its VAT rate, net
 * and gross price, name and measure unit. The SellItem setter calls FindUnintPrice only when
 * Calculatable is true and the item really changes. FindUnintPrice gets the price list line from
 * FindPrice and the rate from FindVatRate. It holds Calculatable at false while writing the values
 * and sets it back to true in a finally block. On a bottom-up order, goods use the buy price, and
 * every other line uses the sell price.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    [NotMapped]
    public class OrderLineVM : OrderLine
    {
        private WellaVoDbContext dbContext;

        /// <summary>
        /// The context serves the price and VAT lookups, and each new line starts at quantity one.
        /// </summary>
        public OrderLineVM(WellaVoDbContext dbContext) {
            this.dbContext = dbContext;
            Quantity = 1;
        }

        public override string Name {
            get {
                return base.Name;
            }
            set {
                base.Name = value;
            }
        }

        public override Item SellItem {
            get {
                return base.SellItem;
            }
            set {
                // Picking another item fills its price, VAT rate, name and unit; while a stored
                // line is copied in, calculation is off and its stored values stay.
                var picked = Calculatable && !Equals(base.SellItem, value);
                base.SellItem = value;
                if (picked) {
                    FindUnintPrice(value);
                }
            }
        }

        private ObservableCollection<Item> _itemList;

        public ObservableCollection<Item> ItemList {
            get { return _itemList; }
            set {
                if (Equals(_itemList, value)) {
                    return;
                }
                _itemList = value;
                OnPropertyChanged("ItemList");
            }
        }

        public bool IsItemDetailNull {
            get { return SellItem == null; }
        }

        private bool _isVatNotNull;

        public bool IsVatNotNull {
            get { return _isVatNotNull; }
            set {
                if (_isVatNotNull == value) {
                    return;
                }
                _isVatNotNull = value;
                OnPropertyChanged("IsVatNotNull");
            }
        }

        public override decimal? VatRate {
            get {
                return base.VatRate;
            }
            set {
                base.VatRate = value;
            }
        }

        public override decimal UnitPrice {
            get {
                return base.UnitPrice;
            }
            set {
                base.UnitPrice = value;
            }
        }

        public override decimal DiscountPct {
            get {
                return base.DiscountPct;
            }
            set {
                base.DiscountPct = value;
            }
        }

        public void FindUnintPrice(Item value) {
            // The price list line is fetched before calculation is switched off, so a failing
            // fetch leaves Calculatable as it was.
            PriceListLine priceListLine = FindPrice(value);
            Calculatable = false;

            // Whatever Calculatable held before, the finally block leaves it true, even when the
            // VAT lookup throws.
            try {
                VatRate = FindVatRate(value);
                // With no item or no price list line, both prices become 0. The VAT rate is
                // already set by then, to null when there is no item.
                if (value == null || priceListLine == null) {
                    UnitPrice = 0m;
                    GrossPrice = 0m;
                }
                else {
                    // Only goods on a bottom-up order take buy prices. For example, buy 8 and sell
                    // 10 give UnitPrice 8 here, and 10 on another order or for a non-goods item.
                    if (Order.IsBottomUp && value.CategoryId == EnumConstants.Goods.Id) {
                        UnitPrice = priceListLine.BuyPrice;
                        GrossPrice = priceListLine.GrossBuyPrice;
                    }
                    else {
                        UnitPrice = priceListLine.SellPrice;
                        GrossPrice = priceListLine.GrossSellPrice;
                    }
                }

                // Prices follow the argument, while name and unit follow the current SellItem. The
                // setter passes that same item.
                Name = SellItem?.Name;
                MeasureUnit = SellItem?.MeasureUnit;
            }
            finally {
                Calculatable = true;
            }
        }

        private decimal? FindVatRate(Item item) {
            if (item == null) {
                return null;
            }
            // All VAT rates are loaded into the local cache and matched in memory. First throws if
            // no rate has the item's VatRateId.
            dbContext.VatRate.Load();
            return dbContext.VatRate.Local.ToList().First(x => x.Id == item.VatRateId).Value;
        }

        private PriceListLine FindPrice(Item item) {
            if (item == null)
                return null;

            // The first active list in query order that holds the item wins, and later lists are
            // not searched.
            List<int> ids = dbContext.ActivePriceListsId();

            foreach (var priceList in dbContext.PriceList.Where(x => ids.Contains(x.Id)).ToList())
            {
                PriceListLine priceListLine = priceList.Lines.FirstOrDefault(x => x.ItemId == item.Id);
                if (priceListLine != null)
                    return priceListLine;
            }
            return null;
        }

        private decimal _totalAmount;

        /// <summary>
        /// This total is set from outside this class, and only a real change raises the notice.
        /// </summary>
        public decimal TotalAmount {
            get { return _totalAmount; }
            set {
                if (Equals(_totalAmount, value)) {
                    return;
                }
                _totalAmount = value;
                OnPropertyChanged("TotalAmount");
            }
        }

        public override decimal Amount {
            get {
                return base.Amount;
            }
            set {
                base.Amount = value;
            }
        }

        public override decimal Quantity {
            get {
                return base.Quantity;
            }
            set {
                base.Quantity = value;
            }
        }
    }
}
