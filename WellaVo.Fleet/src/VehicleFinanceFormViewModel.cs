/*
 * Backs the vehicle finance form in two modes, which InitModel sets up from Parameters:
 * Parameters[0] is the vehicle id and Parameters[1] a currency id. In edit mode it binds the
 * edited record and keeps the purchase net and gross prices in step through
 * CaluclatePurchasePrices whenever a price, the VAT rate or the VAT-free flag changes. SaveChanges
 * then stores it through UpdateFinance as a new dated record that closes the previous open one. In
 * read-only mode it loads the vehicle's finance history in FromDate order and pages through it
 * with the previous and next commands via Position. Most wrapper properties read and write through
 * Finance, so Finance must be set before they are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;


namespace WellaVo.Fleet
{
   

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class VehicleFinanceFormViewModel : FormViewModelBase<VehicleFinance>, IDataErrorInfo
    {
        /// <summary>
        /// True when the edited record has no vehicle id yet; captured in InitModel.
        /// </summary>
        private bool isNewObject;
        /// <summary>
        /// Read-only mode only: the vehicle's finance records ordered by FromDate, oldest first.
        /// </summary>
        private List<VehicleFinance> history;
        /// <summary>
        /// Index into history of the record shown; -1 when history is empty.
        /// </summary>
        private int position;


        private VehicleFinance finance;
        private Category purchaseMethod;

        private VatRate purchaseVatRate;


        public VehicleFinance Finance
        {
            get { return finance; }
            set
            {
                if (Equals(finance, value))
                    return;
                SetProperty(ref finance, value);
                // The price and VAT-free properties read straight from the record, so the view has
                // to be told they changed as well.
                OnPropertyChanged(nameof(PurchaseNetPrice));
                OnPropertyChanged(nameof(PurchaseGrossPrice));
                OnPropertyChanged(nameof(VatFree));
            }
        }

        private ICommand prevRecordCommand;
        public ICommand PrevRecordCommand
        {
            get { return prevRecordCommand; }
            set
            {
                if (Equals(prevRecordCommand, value))
                    return;
                prevRecordCommand = value;
                OnPropertyChanged(nameof(PrevRecordCommand));
            }
        }

        private ICommand nextRecordCommand;
        public ICommand NextRecordCommand
        {
            get { return nextRecordCommand; }
            set
            {
                if (Equals(nextRecordCommand, value))
                    return;
                nextRecordCommand = value;
                OnPropertyChanged(nameof(NextRecordCommand));
            }
        }

        public int Position
        {
            get { return position; }
            set
            {
                if (position == value)
                    return;
                // Requires both commands to be DelegateCommand instances; InitModel creates them
                // just before setting Position, and in edit mode they stay unassigned. Refreshing
                // them enables or disables the buttons at either end of history.
                SetProperty(ref position, value);
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }



        private ObservableCollection<Category> purchaseList;

        /// <summary>
        /// Read once, so the combo box finds its selected method again when the form's bindings
        /// read the list anew.
        /// </summary>
        public ObservableCollection<Category> PurchaseList
        {
            get
            {
                if (this.purchaseList == null)
                {
                    this.purchaseList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.PurchaseMethod);
                }

                return this.purchaseList;
            }
        }


        /// <summary>
        /// Unlike PurchaseList, this is not cached, so each read builds a new collection.
        /// </summary>
        public ObservableCollection<Category> UsageList => CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.UsageCountry);


        /// <summary>
        /// Each read loads all companies into the context and returns its local view, which also
        /// holds any companies the context already tracks.
        /// </summary>
        public ObservableCollection<Company> InsurerList
        {
            get
            {
                DbContext.Company.Load();
                return DbContext.Company.Local;
            }
        }

        private ObservableCollection<VatRate> vatRates;
        public ObservableCollection<VatRate> VatRates
        {
            get { return vatRates; }
            set
            {
                if (Equals(vatRates, value))
                    return;
                vatRates = value;
                OnPropertyChanged(nameof(VatRates));
            }
        }

        private Currency depositCurrency;

        public Currency DepositCurrency
        {
            get { return depositCurrency; }
            set
            {
                if (Equals(depositCurrency, value))
                    return;
                depositCurrency = value;
                OnPropertyChanged(nameof(DepositCurrency));
            }
        }

        /// <summary>
        /// IDataErrorInfo reports no errors; IsModelValid checks validity through entity validation
        /// instead.
        /// </summary>
        public string Error => null;

        public string this[string columnName] => null;


        public Category PurchaseMethod
        {
            get
            {
                return purchaseMethod;
            }
            set
            {
                if (Equals(purchaseMethod, value))
                    return;
                SetProperty(ref purchaseMethod, value);
                // A method whose No is 3 hides the monthly price, and so does a null method. For
                // example, No 2 shows it, while No 3 hides it and clears the deposit and monthly
                // prices.
                IsMouthlyPriceVisible = value == null ? 
                    false : purchaseMethod?.No != 3;
                
                // Clearing keeps the record free of monthly values while they are hidden; this
                // writes to Finance, so Finance must already be set.
                if (!IsMouthlyPriceVisible)
                {
                    Finance.Deposit = null;
                    Finance.MonthlyGrossPrice = null;
                    Finance.MonthlyNetPrice = null;
                }

            }
        }


       


        public VatRate PurchaseVatRate
        {
            get
            {
                return purchaseVatRate;
            }
            set
            {
                if (Equals(purchaseVatRate, value))
                    return;
                SetProperty(ref purchaseVatRate, value);
                // Setting null leaves the record's rate id and value as they were, so the
                // recalculation below still uses the last value.
                if (purchaseVatRate != null)
                {
                    Finance.PurchaseVatRateId = purchaseVatRate.Id;
                    Finance.PurchaseVatRateValue = purchaseVatRate.Value;
                }

                // The gross price is recomputed from the current net price with the new rate.
                CaluclatePurchasePrices(PurchaseNetPrice, false);
            }
        }

        private bool isMouthlyPriceVisible;
        public bool IsMouthlyPriceVisible
        {
            get
            {
                return isMouthlyPriceVisible;
            }
            set
            {
                if (isMouthlyPriceVisible == value)
                    return;
                isMouthlyPriceVisible = value;
                OnPropertyChanged(nameof(IsMouthlyPriceVisible));
            }
        }


        private Currency purchaseCurrency;

        public Currency PurchaseCurrency
        {
            get
            {
                return purchaseCurrency;
            }
            set
            {
                if (Equals(purchaseCurrency, value))
                    return;
                purchaseCurrency = value;
                OnPropertyChanged(nameof(PurchaseCurrency));
            }
        }


        private Currency monthlyPriceCurrency;
        public Currency MonthlyPriceCurrency
        {
            get
            {
                return monthlyPriceCurrency;
            }
            set
            {
                if (Equals(monthlyPriceCurrency, value))
                    return;
                monthlyPriceCurrency = value;
                OnPropertyChanged(nameof(MonthlyPriceCurrency));
            }
        }

        public decimal? PurchaseNetPrice
        {
            get => Finance.PurchaseNetPrice;
            set
            {
                if (PurchaseNetPrice == value)
                    return;

                Finance.PurchaseNetPrice = value;
                OnPropertyChanged(() => PurchaseNetPrice);

                // A net entry recomputes the gross price; the net value stays as entered.
                CaluclatePurchasePrices(value, isNetPrice: false);

                OnPropertyChanged(nameof(PurchaseNetPrice));
            }

        }

        public decimal? PurchaseGrossPrice
        {
            get => Finance.PurchaseGrossPrice;
            set
            {
                if (PurchaseGrossPrice == value)
                    return;

                Finance.PurchaseGrossPrice = value;
                OnPropertyChanged(() => PurchaseGrossPrice);

                // A gross entry recomputes the net price, the reverse of the net setter.
                CaluclatePurchasePrices(value, isNetPrice: true);
                OnPropertyChanged(nameof(PurchaseGrossPrice));
            }
        }

        public bool? VatFree
        {
            get => Finance.VatFree;
            set
            {
                if (VatFree == value)
                    return;
                Finance.VatFree = value;
                OnPropertyChanged(() => VatFree);

                // Turning VAT-free on clears every VAT rate field and copies net to gross. The
                // explicit copy matters when PurchaseVatRate is already null, because its setter
                // then returns early and recalculates nothing. Turning it off leaves the prices as
                // they are.
                if (value.HasValue && value.Value == true)
                {
                    Finance.PurchaseVatRate = null;
                    Finance.PurchaseVatRateId = null;
                    Finance.PurchaseVatRateValue = null;
                    PurchaseVatRate = null;
                    Finance.PurchaseGrossPrice = Finance.PurchaseNetPrice;
                    OnPropertyChanged(() => PurchaseGrossPrice);
                    OnPropertyChanged(() => PurchaseVatRate);
                }
                OnPropertyChanged(nameof(VatFree));
            }
        }

        /// <summary>
        /// Turns the given price into the other one using the record's stored VAT rate value, then
        /// raises change for both. With isNetPrice true, price is treated as gross and the net is
        /// computed; with false, price is net and the gross is computed. A null price or a null
        /// rate counts as 0.
        /// </summary>
        private void CaluclatePurchasePrices(decimal? price, bool isNetPrice)
        {
            decimal p = price ?? 0;
            decimal val = Finance.PurchaseVatRateValue ?? 0;


            if (isNetPrice)
            {
                Finance.PurchaseNetPrice = PriceCalculations.CalculateNetPrice(p, val);
            }
            else
            {
                Finance.PurchaseGrossPrice = PriceCalculations.CalculateGrossPrice(p, val);
            }

            OnPropertyChanged(() => PurchaseNetPrice);
            OnPropertyChanged(() => PurchaseGrossPrice);
        }





        public override void SaveChanges()
        {
            // The dialog reports success even in read-only mode; only an editable form writes
            // anything.
            DialogResult = true;
            if (!IsReadOnly)
            {
                UpdateFinance();
            }
        }




        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // Read before UpdateFinance overwrites VehicleId from Parameters.
            isNewObject = (EditObject.VehicleId == 0);

            // The Parameters[1] currency is the default for all three currency fields; read-only
            // mode later replaces them with the shown record's own currencies. SingleOrDefault
            // gives null if no currency has the id and throws if several do.
            DepositCurrency = DbContext.Currency.ToList().SingleOrDefault(x => x.Id == (int)Parameters[1]);
            PurchaseCurrency = DepositCurrency;
            MonthlyPriceCurrency = DepositCurrency;
            int vehicleId = (int)Parameters[0];

            if (!IsReadOnly)
            {
                Finance = EditObject;
                // Edit mode offers only VAT rates with no end date; read-only mode loads all of
                // them, so a past record's rate still resolves.
                DbContext.VatRate.Where(x => !x.ThruDate.HasValue).Load();
            }
            else
            {
                DbContext.VatRate.Load();
                DbContext.VehicleFinance.Load();

                // Every finance record is loaded, then the local cache is filtered to this
                // vehicle.
                history =
                    new List<VehicleFinance>(DbContext.VehicleFinance.Local
                        .Where(x => x.VehicleId == vehicleId)
                        .OrderBy(x => x.FromDate));

                // The can-execute checks keep Position between 0 and history.Count - 1; the
                // handlers repeat the check.
                PrevRecordCommand = new DelegateCommand(
                    OnPrevRecordCommand, () => Position > 0);

                NextRecordCommand = new DelegateCommand(
                    OnNextRecordCommand,
                    () => Position < history.Count - 1);

                // Browsing starts at the newest record. With no history Position becomes -1 and
                // the edited record is shown instead.
                Position = history.Count - 1;
                Finance = history.Count > 0 ? history[Position] : EditObject;
                DepositCurrency = DbContext.Currency.ToList().Find(x => x.Id==Finance.DepositCyId);
                PurchaseCurrency = DbContext.Currency.ToList().Find(x => x.Id == Finance.PurchaseCurrencyId);
                MonthlyPriceCurrency = DbContext.Currency.ToList().Find(x => x.Id == Finance.MonthlyPriceCurrencyId); 

            }

            // The local view holds whichever VAT rates the branch above loaded.
            VatRates = DbContext.VatRate.Local;
        }



        protected void UpdateFinance()
        {
            // An update whose entity the context sees as unchanged saves nothing; otherwise the
            // save goes on.
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Update)
                return;

           // The FromDate from before it is overwritten is kept so the code can look for an
           // existing stored record with that exact start.
           var initalDate = EditObject.FromDate;
           
            // Every saved version starts today with no end date, and the vehicle id and all three
            // currency ids come from Parameters, whatever currencies the form shows.
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;


            EditObject.VehicleId = (int)Parameters[0];
            EditObject.DepositCyId = (int)Parameters[1];
            EditObject.MonthlyPriceCurrencyId = (int)Parameters[1];
            EditObject.PurchaseCurrencyId = (int)Parameters[1];


            var findObj = DbContext.VehicleFinance.ToList().Find(x => x.VehicleId ==
                                                                      EditObject.VehicleId &&
                                                                      x.FromDate == initalDate);

            // When the vehicle already has a stored record with the old FromDate, nothing is added
            // and no record is closed.
            if (findObj != null)
                return;

            DbContext.VehicleFinance.Add(EditObject);
            // The vehicle's open record (no ThruDate) is closed as of yesterday, so saving today
            // leaves one period ending yesterday and the new one starting today. With no open
            // record, only the new one is added.
            var exFinance = DbContext.VehicleFinance.ToList().Find(x => x.VehicleId ==
                                                                        EditObject.VehicleId && !x.ThruDate.HasValue);

            if (exFinance != null)
            {
                exFinance.ThruDate = DateTime.Today.AddDays(-1);
            }
            
        }

        protected override bool IsModelValid()
        {
            // Relies on Entity Framework's validation of the edited record.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        /// <summary>
        /// Paging refreshes only the deposit currency; the purchase and monthly currencies keep the
        /// values set in InitModel.
        /// </summary>
        private void OnNextRecordCommand()
        {
            if (Position < history.Count - 1)
            {
                Position++;
                Finance = history[Position];
                DepositCurrency = DbContext.Currency.ToList().Find(x => x.Id == Finance.DepositCyId);
            }
        }

        private void OnPrevRecordCommand()
        {
            if (Position > 0)
            {
                Position--;
                Finance = history[Position];
                DepositCurrency = DbContext.Currency.ToList().Find(x => x.Id == Finance.DepositCyId);
            }
        }
    }
}
