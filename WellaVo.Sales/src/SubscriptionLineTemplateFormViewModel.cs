/*
 * Edit-form view model for one line of a subscription template, covering the chosen item, amounts,
 * discount and gross price. InitModel either builds a new line for the template id passed in
 * Parameters[0] or copies the stored line into the form properties. SaveChanges copies those
 * properties back into EditObject. Property setters interlock: choosing an item looks up its
 * price, marking a line as main forces a fixed amount of 1, and amount changes re-raise IsValid
 * and the indexer so WPF re-runs the IDataErrorInfo checks.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Data;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SubscriptionLineTemplateFormViewModel : FormViewModelBase<SubscriptionLineTemplate>, IDataErrorInfo
    {
        public ObservableCollection<Item> Items
        {
            get
            {
                // Each read loads non-system items into the context and returns Local, which also
                // holds any other tracked Item entities, such as the one loaded in InitModel.
                this.DbContext.Item.Where(x => x.IsSystem != true).Load();
                return this.DbContext.Item.Local;
            }
        }

        public Item SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedItem, value, () => this.SelectedItem);

                // The gross price comes from the first active price-list line for the item; with
                // no item or no line it falls back to 0.
                var grossSellPrice = this.FindPrice(value)?.GrossSellPrice;
                this.GrossPrice = grossSellPrice ?? 0;

                this.OnPropertyChanged(() => this.IsValid);
                this.OnPropertyChanged(Binding.IndexerName);
            }
        }

        public bool FixedAmount
        {
            get { return this.fixedAmount; }
            set
            {
                if (this.fixedAmount == value)
                {
                    return;
                }

                this.SetProperty(ref this.fixedAmount, value, () => this.FixedAmount);

                // Turning FixedAmount on or off for a non-main line clears Amount to 0; main lines
                // keep their amount.
                if (!this.IsMainItem)
                {
                    this.Amount = 0;
                }
            }
        }

        public bool IsMainItem
        {
            get { return this.isMainItem; }
            set
            {
                if (this.isMainItem == value)
                {
                    return;
                }

                this.SetProperty(ref this.isMainItem, value, () => this.IsMainItem);

                if (this.IsMainItem)
                {                    
                    // FixedAmount is set while IsMainItem is already true, so its setter does not
                    // zero Amount; Amount is then set to 1.
                    this.FixedAmount = true;
                    this.Amount = 1;
                }
            }
        }

        public double? Discount
        {
            get { return this.discount; }
            set
            {
                if (this.discount == value)
                {
                    return;
                }

                this.discount = value;
                this.OnPropertyChanged(() => this.Discount);
            }
        }

        public double MaxMainItemUnits
        {
            get { return this.maxMainItemUnits; }
            set
            {
                if (this.maxMainItemUnits == value)
                {
                    return;
                }

                this.maxMainItemUnits = value;

                // Amount and MaxMainItemUnits are checked against each other, so both raise
                // IsValid and the indexer (Binding.IndexerName), making WPF re-query every field's
                // error.
                this.OnPropertyChanged(() => this.IsValid);
                this.OnPropertyChanged(Binding.IndexerName);
                this.OnPropertyChanged(() => this.MaxMainItemUnits);
            }
        }

        public double Amount
        {
            get { return this.amount; }
            set
            {
                if (this.amount == value)
                {
                    return;
                }

                this.amount = value;

                this.OnPropertyChanged(() => this.IsValid);
                this.OnPropertyChanged(Binding.IndexerName);
                this.OnPropertyChanged(() => this.Amount);
            }
        }

        public decimal GrossPrice
        {
            get { return this.grossPrice; }
            set
            {
                if (Equals(this.grossPrice, value))
                {
                    return;
                }

                this.grossPrice = value;
                this.OnPropertyChanged(() => this.GrossPrice);
            }
        }

        public bool IsValid
        {
            get
            {
                // Valid only if none of the fields in validatedProperties reports an error.
                foreach (var propertyName in this.validatedProperties)
                {
                    if (!string.IsNullOrEmpty(this.GetValidationError(propertyName)))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// No object-level error is reported; errors are given only per property through the
        /// indexer.
        /// </summary>
        public string Error => null;

        public string this[string columnName] => this.GetValidationError(columnName);

        public override void InitModel()
        {
            // Parameters[0] must be a boxed int holding the parent subscription template id, or
            // the cast throws.
            int subscriptionTemplateId = (int) this.Parameters[0];

            var currency = this.DbContext.GetMasterCompanyCurrency();

            if (this.DataAction == DataAction.New)
            {
                this.EditObject = new SubscriptionLineTemplate()
                {
                    SubscriptionTemplateId = subscriptionTemplateId,
                    Currency = currency,
                    CurrencyId = currency.Id
                };
            }
            else
            {
                // The stored values are applied in this order because of the setters' side
                // effects. SelectedItem sets a price-list GrossPrice, which the stored GrossPrice
                // then replaces. IsMainItem and FixedAmount may reset Amount, so Amount is
                // restored after them. For example, stored IsMainItem=false, FixedAmount=true,
                // Amount=5 gives Amount 0 from the FixedAmount setter, then 5 again.
                this.SelectedItem = this.DbContext.Item.FirstOrDefault(x => x.Id == this.EditObject.ItemId);

                this.IsMainItem = this.EditObject.IsMainItem;
                this.FixedAmount = this.EditObject.FixedAmount;
                this.Discount = this.EditObject.Discount;
                this.MaxMainItemUnits = this.EditObject.MaxMainItemUnits;
                this.Amount = this.EditObject.Amount;
                this.GrossPrice = this.EditObject.GrossPrice;
            }
        }

        public override void SaveChanges()
        {
            this.EditObject.ItemId = this.SelectedItem.Id;
            this.EditObject.LineItem = this.SelectedItem;

            this.EditObject.FixedAmount = this.FixedAmount;
            this.EditObject.IsMainItem = this.IsMainItem;
            this.EditObject.Discount = this.Discount;
            this.EditObject.MaxMainItemUnits = this.MaxMainItemUnits;
            this.EditObject.Amount = this.Amount;
            this.EditObject.GrossPrice = this.GrossPrice;
            
            // For other data actions, only the values of the existing tracked EditObject are
            // updated.
            if (this.DataAction == DataAction.New)
            {
                this.DbContext.SubscriptionLineTemplate.Add(this.EditObject);
            }
            else if (this.DataAction == DataAction.Delete)
            {
                this.DbContext.SubscriptionLineTemplate.Remove(this.EditObject);
            }
        }

        protected override bool IsModelValid()
        {
            // Adds Entity Framework's entity-level validation of EditObject to the form's own
            // field rules.
            var databaseValidationResult = this.DbContext.Entry(this.EditObject).GetValidationResult();

            return this.IsValid && databaseValidationResult.IsValid;
        }

        private PriceListLine FindPrice(Item item)
        {
            if (item == null)
            {
                return null;
            }

            var activePricelistsIds = this.DbContext.ActivePriceListsId();
            // The price lists are searched in the order the query returns them, and the first one
            // with a line for the item wins.
            var lines = this.DbContext.PriceList.Where(x => activePricelistsIds.Contains(x.Id)).ToList();

            foreach (var pl in lines)
            {
                var line = pl.Lines.FirstOrDefault(x=>x.ItemId == item.Id);
                if (line != null)
                {
                    return line;
                }
            }
            return null;
        }

        /// <summary>
        /// Fields checked by IsValid; the indexer can still be asked about any column, and unlisted
        /// ones return null.
        /// </summary>
        private string[] validatedProperties =
        {
            nameof(SelectedItem),
            nameof(Amount),
            nameof(MaxMainItemUnits)
        };

        /// <summary>
        /// The messages are resolved from the localization resources once per instance, when it is
        /// created.
        /// </summary>
        private string fieldIsRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");
        private string amountBiggerThanMaximumUnitsErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AmountBiggerThanMaximumUnitsErrorMessage");
        private string maxUnistsLessThanAmountErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MaxUnistsLessThanAmountErrorMessage");

        private string GetValidationError(string columnName)
        {
            switch (columnName)
            {
                case nameof(SelectedItem):
                    if (this.SelectedItem == null)
                    {
                        return this.fieldIsRequired;
                    }
                    break;
                case nameof(MaxMainItemUnits):
                    // The same comparison is reported on both fields so both show an error. With
                    // Amount 3 and MaxMainItemUnits 2, both fail; equal values pass.
                    if (this.MaxMainItemUnits < this.Amount)
                    {
                        return this.maxUnistsLessThanAmountErrorMessage;
                    }
                    break;
                case nameof(Amount):
                    if (this.Amount > this.MaxMainItemUnits)
                    {
                        return this.amountBiggerThanMaximumUnitsErrorMessage;
                    }
                    break;
            }
            return null;
        }

        private Item selectedItem;
        private bool fixedAmount;
        private bool isMainItem;
        private double? discount;
        private double maxMainItemUnits;
        private double amount;
        private decimal grossPrice;
    }
}
