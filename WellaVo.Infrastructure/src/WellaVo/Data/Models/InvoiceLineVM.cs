/*
 * Backs one invoice line with a database context, so that picking an item fills in its VAT rate,
 * net and gross price, name and measure unit. The SellItem setter calls FindUnitPrice only when
 * Calculatable is true and the item really changes. FindUnitPrice gets the price list line from
 * FindPrice and the rate from FindVatRate. While it writes those values it holds Calculatable at
 * false, then sets it back to true in a finally block. On a bottom-up invoice, goods are priced at
 * their buy price instead of their sell price.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models {
    [NotMapped]
    public class InvoiceLineVM : InvoiceLine {
        private WellaVoDbContext dbContext;

        /// <summary>
        /// The context serves the price and VAT lookups, and each new line starts at quantity one.
        /// </summary>
        public InvoiceLineVM(WellaVoDbContext dbContext) {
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
                    FindUnitPrice(value);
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

        public override decimal? VatRate {
            get {
                return base.VatRate;
            }
            set {
                base.VatRate = value;
            }
        }

        public void FindUnitPrice(Item value) {
            // The price list line is looked up before calculation is switched off, so a failing
            // lookup leaves Calculatable as it was.
            PriceListLine priceListLine = FindPrice(value);
            Calculatable = false;

            // The finally block sets Calculatable to true whatever it was before, even when the
            // VAT lookup throws.
            try {                
                VatRate = FindVatRate(value);
                // With no item or no price list line, both prices become 0. VAT has already been
                // set by then, to null when there is no item.
                if (value == null || priceListLine == null) {
                    UnitPrice = 0m;
                    GrossPrice = 0m;
                }
                else {
                    // Only goods on a bottom-up invoice take buy prices. For example, an item with
                    // buy 8 and sell 10 gets UnitPrice 8 here, and 10 on any other invoice or in
                    // another category.
                    if (Invoice.IsBottomUp && value.CategoryId == EnumConstants.Goods.Id) {                        
                        UnitPrice = priceListLine.BuyPrice;
                        GrossPrice = priceListLine.GrossBuyPrice;
                    }
                    else {                        
                        UnitPrice = priceListLine.SellPrice;
                        GrossPrice = priceListLine.GrossSellPrice;
                    }
                }

                // Prices follow the argument, but name and unit follow the current SellItem. When
                // called from the setter, the two are the same item.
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

            // The first active list in query order that holds the item wins, and the lists after
            // it are not read.
            List<int> ids = dbContext.ActivePriceListsId();

            foreach (var priceList in dbContext.PriceList.Where(x => ids.Contains(x.Id)).ToList())
            {
                PriceListLine priceListLine = priceList.Lines.FirstOrDefault(x => x.ItemId == item.Id);
                if (priceListLine != null)
                    return priceListLine;
            }
            return null;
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
    }
}
