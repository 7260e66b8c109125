/*
 * Backs one credit note line with a database context, so that picking an item fills in its VAT
 * rate, net and gross price, name and measure unit. The SellItem setter calls FindUnitPrice only
 * when Calculatable is true and the item really changes. FindUnitPrice takes the price from
 * FindPrice, which walks the active price lists, and takes the rate from FindVatRate. The item
 * list, VAT flag and total are bindable fields that raise a change notice only when their value
 * changes. Calculatable is not switched off while these values are filled in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Excluded from the Entity Framework model, so this subclass is not mapped as an entity of its
    /// own.
    /// </summary>
    [NotMapped]
	public class CreditNoteLineVM :CreditNoteLine
	{
		private WellaVoDbContext dbContext;

		/// <summary>
		/// The context serves the price and VAT lookups, and each new line starts at quantity one.
		/// </summary>
		public CreditNoteLineVM(WellaVoDbContext dbContext) {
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

	    public override decimal DiscountPct {
            get {
                return base. DiscountPct;
            }
            set {
                base.DiscountPct = value;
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
			get {return SellItem == null;}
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

		/// <summary>
		/// Fills VAT rate, unit and gross price, name and measure unit from the chosen item, at
		/// the selling price of the first active price list that has it, or zero.
		/// </summary>
		private void FindUnitPrice(Item value) {
			PriceListLine priceListLine = FindPrice(value);
			VatRate = FindVatRate(value);
			// An item found in no active price list gets a net and gross price of 0 rather than
			// keeping the old ones.
			UnitPrice = priceListLine?.SellPrice ?? 0m;
			GrossPrice = priceListLine == null ? 0m : priceListLine.GrossSellPrice;
			// Name and unit come from SellItem, which the setter has already set to the same item
			// before calling here.
			Name = SellItem?.Name;
			MeasureUnit = SellItem?.MeasureUnit;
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

			// The first active list in query order that holds the item wins. If lists 3 and 7 both
			// price it, whichever the query returns first gives the price.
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

        public override decimal Quantity {
            get {
                return base.Quantity;
            }
            set {
                base.Quantity = value;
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
    }
}
