/*
 * Holds the editing state of one employee leasing line in a dialog form, writing each edited value
 * straight through to the entity being edited. Choosing a service item sets the VAT rate and looks
 * up the net price on the active price lists. Each change to net price, discount or VAT rate goes
 * through SetPrices, which recomputes the gross price and raises change notifications. InitModel
 * loads the selectable items and the company currency before editing starts. SaveChanges only sets
 * the dialog result, and validity comes from the entity's own validation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Employee
{
    /// <summary>
    /// MEF makes a new instance for each import, so the form state in these fields is not shared
    /// between dialogs.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EmployeeLeasingLineFormViewModel : FormViewModelBase<EmployeeLeasingLine>
    {
        /// <summary>
        /// SetPrices reads the net price from this field, not from the entity.
        /// </summary>
        private decimal netPrice;
        private double discount;
        private double? vatRate;
        private ObservableCollection<Item> items;
        private Currency currency;

        public ObservableCollection<Item> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                if (Equals(this.items, value))
                {
                    return;
                }

                this.items = value;
                this.OnPropertyChanged();
            }
        }

        public Currency Currency
        {
            get
            {
                return this.currency;
            }
            set
            {
                if (Equals(this.currency, value))
                {
                    return;
                }

                this.currency = value;
                this.OnPropertyChanged();
            }
        }

        public Item SelectedItem
        {
            get
            {
                return this.EditObject.Service;
            }
            set
            {
                if (Equals(this.SelectedItem, value))
                {
                    return;
                }

                this.EditObject.Service = value;
                // A missing item or a missing item VAT rate gives 0, and the VatRateValue setter
                // then recomputes the prices.
                this.VatRateValue = (double)(value?.VatRate?.Value ?? 0);
                if (value != null)
                {
                    this.NetPrice = this.FindPrice(value).SellPrice;
                }

                this.OnPropertyChanged();
            }
        }
        public double? VatRateValue
        {
            get
            {
                return this.EditObject.VatRateValue;
            }
            set
            {
                if (this.VatRateValue == value)
                {
                    return;
                }

                this.SetProperty(ref this.vatRate, value);
                this.EditObject.VatRateValue = value;
                this.SetPrices();
            }
        }
        public double Discount
        {
            get
            {
                return this.EditObject.Discount;
            }
            set
            {
                if (this.Discount == value)
                {
                    return;
                }

                this.SetProperty(ref this.discount, value);
                this.EditObject.Discount = value;
                this.SetPrices();
            }
        }
        public decimal NetPrice
        {
            get
            {
                return this.EditObject.NetPrice;
            }
            set
            {
                if (EqualityComparer<decimal>.Default.Equals(this.netPrice, value))
                {
                    return;
                }

                // Negative input is clamped, so an entered -5 is stored as 0.
                if (value < decimal.Zero)
                {
                    this.SetProperty(ref this.netPrice, decimal.Zero);
                }
                else
                {
                    this.SetProperty(ref this.netPrice, value);
                }
                this.EditObject.NetPrice = this.netPrice;
                this.SetPrices();
            }
        }

        private void SetPrices()
        {
            // A null VAT rate counts as 0 percent.
            var vatRate = (decimal)this.EditObject.VatRateValue.GetValueOrDefault();

            // Discount is a percentage. For example, net 100 with discount 10 gives an amount of
            // 90.
            var amount = decimal.Round(this.netPrice * (decimal.One - (decimal)this.Discount / 100), 6, MidpointRounding.AwayFromZero);
            // Continuing the example, a VAT rate of 20 adds 18, so the gross price becomes 108.
            // Each step is rounded to 6 decimals, with midpoints rounded away from zero.
            var vatAmount = decimal.Round(amount * vatRate / 100, 6, MidpointRounding.AwayFromZero);

            this.EditObject.GrossPrice = decimal.Round(amount + vatAmount, 6, MidpointRounding.AwayFromZero);

            // All three properties are notified so that bound fields refresh whichever one of them
            // triggered the recalculation.
            this.OnPropertyChanged(() => this.NetPrice);
            this.OnPropertyChanged(() => this.Discount);
            this.OnPropertyChanged(() => this.VatRateValue);
        }

        public override void InitModel()
        {
            this.DialogResult = false;
            this.IsDetail = true;

            var serviceCategory = CategoryEnums.GetCategory(CategoryTypeEnum.Employee, 1);

            // Only items that have an item id on an active detailed price list line can be chosen.
            // Their ids feed the Contains filter below.
            var priceListLinesDetailedIds = this.DbContext.ActivePriceListLinesDetail.Where(x => x.ItemId.HasValue).Select(x => x.ItemId).ToList();
            this.Items = new ObservableCollection<Item>(this.DbContext.Item
                .Where(x => x.IsActive && x.CategoryId == serviceCategory.Id && priceListLinesDetailedIds.Contains(x.Id)).ToList());

            this.Currency = this.DbContext.GetMasterCompanyCurrency();

            // Copies the stored net price into the backing field that SetPrices reads. Without
            // this step the gross price would be computed from zero.
            this.NetPrice = this.EditObject.NetPrice;
            // New lines take the master company currency. Existing lines keep their own.
            if (this.DataAction == DataAction.New)
            {
                this.EditObject.Currency = this.Currency;
                this.EditObject.CurrencyId = this.Currency.Id;
            }
            else
            {
                this.SelectedItem = this.EditObject.Service;
            }
        }

        public override void SaveChanges()
        {
            // Marks the dialog as confirmed and writes nothing to the database itself.
            this.DialogResult = true;
        }

        protected override bool IsModelValid()
        {
            // Validity is whatever the data context's entity validation reports for the edited
            // line.
            return this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;
        }

        /// <summary>
        /// Walks the active price lists in query order and returns the first line for the item. It
        /// returns null when the item is null or no list contains it.
        /// </summary>
        private PriceListLine FindPrice(Item item)
        {
            if (item == null)
            {
                return null;
            }

            var priceListIds = this.DbContext.ActivePriceListsId();
            foreach (var priceList in this.DbContext.PriceList.Where(x => priceListIds.Contains(x.Id)).ToList())
            {
                var price = priceList.Lines.FirstOrDefault(x => x.ItemId == item.Id);
                if (price != null)
                {
                    return price;
                }
            }

            return null;
        }
    }
}
