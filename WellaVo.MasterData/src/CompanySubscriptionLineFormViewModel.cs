namespace WellaVo.MasterData
{
    using WellaVo.Data.Models;
    using WPFLocalizeExtension.Extensions;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Linq;
    using Infrastructure;

    /// <summary>
    /// Company subscription line form view model.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanySubscriptionLineFormViewModel : FormViewModelBase<SubscriptionLine>, IDataErrorInfo
    {
        /// <summary>
        /// Validated properties.
        /// </summary>
        private readonly string[] validatedProperties = { nameof(SelectedItem), nameof(Amount), nameof(MaxMainItemUnits) };

        /// <summary>
        /// Field is required localized string value.
        /// </summary>
        private readonly string fieldIsRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");

        /// <summary>
        /// Amount bigger than maximum units localized string value.
        /// </summary>
        private readonly string amountBiggerThanMaximumUnitsErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AmountBiggerThanMaximumUnitsErrorMessage");

        /// <summary>
        /// Maximum units less then amount localized string value.
        /// </summary>
        private readonly string maxUnistsLessThanAmountErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:МaxUnistsLessThanAmountErrorMessage");

        /// <summary>
        /// Backing field for selected item.
        /// </summary>
        private Item selectedItem;

        /// <summary>
        /// Backing field for fixed amount.
        /// </summary>
        private bool fixedAmount;

        /// <summary>
        /// Backing field for is main item.
        /// </summary>
        private bool isMainItem;

        /// <summary>
        /// Backing field for discount.
        /// </summary>
        private double? discount;

        /// <summary>
        /// Backing field for maximum main item units.
        /// </summary>
        private double maxMainItemUnits;

        /// <summary>
        /// Backing field for amount.
        /// </summary>
        private double amount;

        /// <summary>
        /// Backing field for gross price.
        /// </summary>
        private decimal grossPrice;

        /// <summary>
        /// Gets the collection of Items.
        /// </summary>
        public ObservableCollection<Item> Items
        {
            get
            {
                // Loads only non-system items into the context, then returns the tracked Local
                // collection so the binding sees entities the context already holds.
                DbContext.Item.Where(x => !x.IsSystem).Load();
                return DbContext.Item.Local;
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public Item SelectedItem
        {
            get => this.selectedItem;
            set
            {
                // This guard stops the price lookup and the validation notifications from running
                // again when the same item is set.
                if (Equals(this.selectedItem, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedItem, value);
                // The price is reset to 0 when no active price list has a line for the item, or
                // when the item is cleared.
                GrossPrice = this.FindPrice(value)?.GrossSellPrice ?? 0;
                // ItemId is kept in step with the selection, and 0 marks "no item" on the entity.
                if (value != null)
                {
                    this.EditObject.ItemId = value.Id;
                }
                else
                {
                    this.EditObject.ItemId = 0;
                }

                // The selection feeds the required-field rule, so IsValid is raised again here.
                OnPropertyChanged(nameof(this.IsValid));

                //// Property used to disable OK button.
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [fixed amount].
        /// </summary>
        public bool FixedAmount
        {
            get => this.fixedAmount;
            set
            {
                if (this.fixedAmount == value)
                {
                    return;
                }

                this.SetProperty(ref this.fixedAmount, value);

                // Toggling FixedAmount clears the amount, except for a main item, whose amount
                // stays at 1.
                if (!IsMainItem)
                {
                    this.Amount = 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is main item.
        /// </summary>
        public bool IsMainItem
        {
            get => this.isMainItem;
            set
            {
                if (this.isMainItem == value)
                {
                    return;
                }

                this.SetProperty(ref this.isMainItem, value);

                // A main item forces FixedAmount to true and Amount to 1. FixedAmount is set
                // first, and its setter sees IsMainItem already true, so it does not zero the
                // amount before it becomes 1.
                if (IsMainItem)
                {
                    FixedAmount = true;
                    Amount = 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the discount.
        /// </summary>
        public double? Discount
        {
            get => this.discount;
            set
            {
                // Nullable comparison: null equals null, so clearing an already empty discount
                // raises nothing.
                if (discount == value)
                {
                    return;
                }

                discount = value;
                OnPropertyChanged(nameof(Discount));
            }
        }

        /// <summary>
        /// Gets or sets the maximum main item units.
        /// </summary>
        public double MaxMainItemUnits
        {
            get => this.maxMainItemUnits;
            set
            {
                if (this.maxMainItemUnits == value)
                {
                    return;
                }

                this.maxMainItemUnits = value;
                // Amount and MaxMainItemUnits are validated against each other, so a change to
                // either re-evaluates IsValid.
                OnPropertyChanged(nameof(this.IsValid));

                //// Property used to disable OK button.
                OnPropertyChanged("Item");

                OnPropertyChanged(nameof(this.MaxMainItemUnits));
            }
        }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        public double Amount
        {
            get => this.amount;
            set
            {
                if (this.amount == value)
                {
                    return;
                }

                this.amount = value;
                // Example: Amount 3 with MaxMainItemUnits 2 makes both fields invalid. Since
                // MaxMainItemUnits starts at 0, any positive amount is invalid until a maximum is
                // entered.
                OnPropertyChanged(nameof(this.IsValid));

                //// Property used to disable OK button.
                OnPropertyChanged("Item");

                OnPropertyChanged(nameof(this.Amount));
            }
        }

        /// <summary>
        /// Gets or sets the gross price.
        /// </summary>
        public decimal GrossPrice
        {
            get => this.grossPrice;
            set
            {
                if (Equals(this.grossPrice, value))
                {
                    return;
                }

                this.grossPrice = value;
                OnPropertyChanged(nameof(this.GrossPrice));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                foreach (var property in this.validatedProperties)
                {
                    if (!string.IsNullOrEmpty(this.GetValidationError(property)))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets a message indicating what is wrong with this object. This property is not implemented.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Gets the <see cref="string"/> with the specified column name.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Error message.</returns>
        public string this[string columnName] => this.GetValidationError(columnName);

        /// <summary>
        /// Init model.
        /// </summary>
        public override void InitModel()
        {
            DbContext.GetMasterCompanyCurrency();
            IsDetail = true;
            DialogResult = false;
            // New lines start from field defaults, while existing lines copy their stored values
            // into the form.
            if (DataAction != DataAction.New)
            {
                // Setting SelectedItem looks up a current list price. Line 299 then replaces it
                // with the stored GrossPrice, so an existing line keeps its saved price.
                SelectedItem = DbContext.Item.FirstOrDefault(x => x.Id == EditObject.ItemId);
                FixedAmount = EditObject.FixedAmount;
                // IsMainItem is set after FixedAmount, and when true it forces Amount to 1. Line
                // 298 then restores the stored Amount.
                IsMainItem = EditObject.IsMainItem;
                Discount = EditObject.Discount;

                // MaxMainItemUnits is assigned before Amount, so the cross-check runs against the
                // stored maximum.
                MaxMainItemUnits = EditObject.MaxMainItemUnits;
                Amount = EditObject.Amount;
                GrossPrice = EditObject.GrossPrice;
            }
        }

        /// <summary>
        /// Save changes.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;
            // SelectedItem is dereferenced here, so this path expects the form to have passed
            // validation with an item selected.
            EditObject.ItemId = SelectedItem.Id;
            EditObject.LineItem = SelectedItem;
            EditObject.FixedAmount = FixedAmount;
            EditObject.IsMainItem = IsMainItem;
            EditObject.Discount = Discount;
            EditObject.MaxMainItemUnits = MaxMainItemUnits;
            EditObject.Amount = Amount;
            EditObject.GrossPrice = GrossPrice;

            // New lines are added to the context and deleted lines are removed. Edited lines rely
            // on the context already tracking EditObject.
            if (DataAction == DataAction.New)
            {
                DbContext.SubscriptionLine.Add(EditObject);
            }
            else if (DataAction == DataAction.Delete)
            {
                DbContext.SubscriptionLine.Remove(EditObject);
            }
        }

        /// <summary>
        /// Determines whether [is model valid].
        /// </summary>
        /// <returns>True or False.</returns>
        protected override bool IsModelValid()
        {
            var validationResult = DbContext.Entry(EditObject).GetValidationResult();
            // Both the form rules and the Entity Framework entity validation must pass.
            return IsValid && validationResult.IsValid;
        }

        /// <summary>
        /// Find price by item.
        /// </summary>
        /// <param name="item">Item object.</param>
        /// <returns>Found price.</returns>
        private PriceListLine FindPrice(Item item)
        {
            if (item == null)
            {
                return null;
            }

            // The first active price list that has a line for the item wins. The lists are queried
            // without an ordering, so when several lists price the same item, the order comes from
            // the database.
            var ids = DbContext.ActivePriceListsId();
            foreach (var priceList in DbContext.PriceList.Where(x => ids.Contains(x.Id)).ToList())
            {
                // Lines are read through the navigation property of each materialized price list,
                // not filtered in SQL.
                var price = priceList.Lines.FirstOrDefault(x => x.ItemId == item.Id);
                if (price != null)
                {
                    return price;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the validation error.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>Validation error if property has missing data, otherwise null.</returns>
        private string GetValidationError(string columnName)
        {
            switch (columnName)
            {
                case nameof(SelectedItem):
                    if (SelectedItem == null)
                    {
                        return this.fieldIsRequired;
                    }

                    break;
                case nameof(MaxMainItemUnits):
                    // Equal values are valid. Only a maximum strictly below the amount is an
                    // error.
                    if (MaxMainItemUnits < Amount)
                    {
                        return this.maxUnistsLessThanAmountErrorMessage;
                    }

                    break;
                case nameof(Amount):
                    // This mirrors the maximum-units rule, so the error shows on both fields at
                    // once.
                    if (Amount > MaxMainItemUnits)
                    {
                        return this.amountBiggerThanMaximumUnitsErrorMessage;
                    }

                    break;
            }

            // Properties outside the three validated ones never report an error.
            return null;
        }
    }
}
