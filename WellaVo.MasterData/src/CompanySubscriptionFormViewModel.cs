/*
 * Drives the dialog that creates, edits or deletes a customer's subscription. InitModel reads a
 * customer id and, on Create, a template id from Parameters, builds a Subscription from that
 * template, then copies the entity into view-model properties whose setters feed each other: start
 * date and test period set the invoicing start, contract length limits the invoice periods, and
 * invoice period limits the renewal periods. SaveChanges copies the properties back and may
 * compute the next invoice date. When that call returns true, it takes a row lock in the Setup
 * table before it creates and links an invoice. Validation runs per property through the
 * IDataErrorInfo indexer and for the whole form through IsModelValid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;
using WellaVo.Infrastructure;
using WellaVo.Data;
using WellaVo.Data.Models;
using Newtonsoft.Json;

namespace WellaVo.MasterData
{
    /// <summary>
    ///     ViewModel for the CompanySubscriptionForm
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CompanySubscriptionFormViewModel : FormViewModelBase<Subscription>, IDataErrorInfo
    {
        private SubscriptionLine selectedSubscriptionLine;
        private string renewalPeriodString;
        private Category selectedPaymentMethod;
        private int? testPeriod;
        private int invoicePeriod;
        private int contractPeriod;
        private bool automaticRenewal;
        private bool fixedDate;
        /// <summary>
        /// Average days in a month, used to turn ContractPeriod months into days; for example 12
        /// months gives 12 * 30.4167 = 365.0004 days.
        /// </summary>
        public const double DaysPerMoth = 30.4167;
        private DateTime? startDate;
        private Currency masterCurrency;
        private DelegateCommand subscriptionLineAddCommand;
        private DelegateCommand subscriptionLineUpdateCommand;
        private DelegateCommand subscriptionLineDeleteCommand;
        private Dictionary<string, int> paymentPeriods;
        /// <summary>
        ///     Constructor
        /// </summary>
        public CompanySubscriptionFormViewModel()
        {
            // Update and Delete can only run while a line is selected; the
            // SelectedSubscriptionLine setter raises CanExecuteChanged so the buttons follow the
            // selection.
            AddSubscriptionLineCommand = new DelegateCommand(OnAddSubscriptionLineCommand);
            UpdateSubscriptionLineCommand = new DelegateCommand(OnUpdateSubscriptionLineCommand, () => SelectedSubscriptionLine != null);
            DeleteSubscriptionLineCommand = new DelegateCommand(OnDeleteSubscriptionLineCommand, () => SelectedSubscriptionLine != null);
            // Field initializers run before the constructor body, so the localized labels already
            // hold text here. This map from months to label is what FilterInvoicePeriod filters
            // against ContractPeriod.
            PeriodsConstants.Add(1, perMonth);
            PeriodsConstants.Add(3, perQuarter);
            PeriodsConstants.Add(6, halfAYear);
            PeriodsConstants.Add(12, perYear);
        }

        /// <summary>
        /// Contract lengths in months offered to the user; only 1 to 12 can ever be shorter than an
        /// invoice period, so 24 and 36 never trigger the invoice-period reduction in
        /// ContractPeriod.
        /// </summary>
        public int[] ContractPeriods { get { return contractPeriods; } set { if (Object.Equals(contractPeriods, value)) return; contractPeriods = value; OnPropertyChanged("ContractPeriods"); } }
        /// <summary>
        /// Reads the entity rather than the view-model field; a null entity StartDate compares as
        /// false, so the start date is then disabled.
        /// </summary>
        public bool IsStartDateEnabled { get { return EditObject.StartDate >= DateTime.Today; } }

        public DelegateCommand AddSubscriptionLineCommand
        {
            get { return subscriptionLineAddCommand; }

            set
            {
                if (object.Equals(subscriptionLineAddCommand, value)) return;
                subscriptionLineAddCommand = value;
                OnPropertyChanged("AddSubscriptionLineCommand");
            }
        }

        public DelegateCommand UpdateSubscriptionLineCommand
        {
            get { return subscriptionLineUpdateCommand; }

            set
            {
                if (object.Equals(subscriptionLineUpdateCommand, value)) return;
                subscriptionLineUpdateCommand = value;
                OnPropertyChanged("UpdateSubscriptionLineCommand");
            }
        }

        public DelegateCommand DeleteSubscriptionLineCommand
        {
            get { return subscriptionLineDeleteCommand; }

            set
            {
                if (object.Equals(subscriptionLineDeleteCommand, value)) return;
                subscriptionLineDeleteCommand = value;
                OnPropertyChanged("DeleteSubscriptionLineCommand");
            }
        }

        /// <summary>
        /// Label-to-months map of the invoice periods allowed for the current contract length,
        /// rebuilt by FilterInvoicePeriod whenever ContractPeriod changes.
        /// </summary>
        public Dictionary<string, int> PaymentPeriods { get { return paymentPeriods; } set { if (Object.Equals(paymentPeriods, value)) return; paymentPeriods = value; OnPropertyChanged("PaymentPeriods"); } }

        /// <summary>
        /// Labels offered as renewal periods; FilterRenewalPeriods replaces the collection and then
        /// removes the entries shorter than InvoicePeriod.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> RenewalPeriodsList { get { return renewalPeriodsList; } set { if (Object.Equals(renewalPeriodsList, value)) return; renewalPeriodsList = value; OnPropertyChanged("RenewalPeriodsList"); } }

        /// <summary>
        /// Formats the invoice-period discount for display, for example 5 becomes "5 %"; null hides
        /// the text. The InvPeriodDiscount setter raises this property so the text follows it.
        /// </summary>
        public string PaymentDiscountText
        {
            get
            {
                if (!InvPeriodDiscount.HasValue) return null;
                return $"{InvPeriodDiscount} %";
            }
        }

        /// <summary>
        /// Holds the two localized labels "before" and "after", which SeedIssuingInvoice adds
        /// during InitModel.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> issuingInvoice = new System.Collections.ObjectModel.ObservableCollection<string>();
        public System.Collections.ObjectModel.ObservableCollection<string> IssuingInvoice
        {
            get { return issuingInvoice; }
        }

        private string selectedIssuingInvoice;
        /// <summary>
        /// The chosen label becomes the boolean InvoiceBeforeService at save time through a
        /// case-insensitive comparison with the "before" label. The "Item" notification names the
        /// indexer that serves validation messages.
        /// </summary>
        public string SelectedIssuingInvoice
        {
            get
            {
                return selectedIssuingInvoice;
            }

            set
            {
                if (String.Equals(selectedIssuingInvoice, value, StringComparison.Ordinal))
                    return;
                selectedIssuingInvoice = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("SelectedIssuingInvoice");
            }
        }

        /// <summary>
        /// Starts at 1 and is overwritten with the entity's original contract length in
        /// MapFromEntity, so it keeps the value loaded from the database while ContractPeriod is
        /// edited.
        /// </summary>
        int minimumContractTime = 1;
        public int MinimumContractTime
        {
            get { return minimumContractTime; }
            set
            {
                if (minimumContractTime != value)
                {
                    minimumContractTime = value;
                    OnPropertyChanged("MinimumContractTime");
                }
            }
        }


        /// <summary>
        /// The early return keeps the side effects to real changes. Switching off clears the
        /// renewal period, its label and CancelBefore. Switching on rebuilds the renewal labels,
        /// filtered by the current InvoicePeriod.
        /// </summary>
        public bool AutomaticRenewal
        {
            get { return automaticRenewal; }
            set
            {
                if (automaticRenewal == value)
                    return;
                SetProperty(ref automaticRenewal, value);
                if (!automaticRenewal)
                {
                    RenewalPeriod = null;
                    RenewalPeriodString = null;
                    CancelBefore = null;
                }
                else
                {
                    FilterRenewalPeriods();
                }
            }
        }

        /// <summary>
        /// Clearing the fixed-date flag also clears DayOfMonth. Setting it to false on load does
        /// nothing, because the field already defaults to false.
        /// </summary>
        public bool FixedDate
        {
            get { return fixedDate; }
            set
            {
                if (fixedDate == value)
                    return;
                SetProperty(ref fixedDate, value);
                if (!fixedDate)
                    DayOfMonth = null;
            }
        }


        /// <summary>
        /// Besides storing the selection, the setter re-evaluates whether the Update and Delete
        /// commands may run.
        /// </summary>
        public SubscriptionLine SelectedSubscriptionLine
        {
            get { return selectedSubscriptionLine; }
            set
            {
                if (object.Equals(selectedSubscriptionLine, value)) return;
                SetProperty(ref selectedSubscriptionLine, value);
                UpdateSubscriptionLineCommand.RaiseCanExecuteChanged();
                DeleteSubscriptionLineCommand.RaiseCanExecuteChanged();
            }
        }

        private string selectedStatus;
        /// <summary>
        /// Builds a new collection on every read from the EventStatusEnum names, leaving out
        /// "None". MapToEntity parses the chosen name back with Enum.Parse.
        /// </summary>
        public ObservableCollection<string> Statuses
        {
            get
            {
                return new ObservableCollection<string>(Enum.GetNames(typeof(EventStatusEnum)).Where(x => String.Compare(x, "None") != 0));
            }
        }

        public string SelectedStatus
        {
            get
            {
                return selectedStatus;
            }

            set
            {
                if (String.Equals(selectedStatus, value, StringComparison.Ordinal))
                    return;
                selectedStatus = value;
                OnPropertyChanged("SelectedStatus");
            }
        }

        /// <summary>
        /// On Create, a date of today or earlier is replaced by today, and a null date is replaced
        /// by today for any action. For example, yesterday on Create becomes today, while a past
        /// date on Update is kept. The result is also written straight to EditObject.StartDate.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return startDate;
            }

            set
            {
                if (startDate == value) return;

                if ((DataAction == DataAction.Create && value <= DateTime.Today) || !value.HasValue)
                {
                    startDate = DateTime.Today;
                    OnPropertyChanged("Item");
                    OnPropertyChanged("StartDate");
                    EditObject.StartDate = DateTime.Today;
                }
                else
                {
                    startDate = value;
                    OnPropertyChanged("Item");
                    OnPropertyChanged("StartDate");
                    EditObject.StartDate = value;
                }

                // Recomputes the invoicing start as the start date plus TestPeriod days. For
                // example, a start of the 1st with a 14-day test gives the 15th. When value was
                // null, StartDate is already today, and the else branch copies it without adding
                // the test period.
                if (value.HasValue)
                {
                    if (TestPeriod.HasValue)
                        InvoicePeriodStart = StartDate.Value.AddDays(TestPeriod.Value);
                    else
                        InvoicePeriodStart = StartDate.Value;
                }
                else
                    InvoicePeriodStart = StartDate;
            }
        }

        private DateTime? invoicePeriodStart;
        /// <summary>
        /// Derived by the StartDate and TestPeriod setters rather than read from the entity.
        /// MapToEntity writes it back, and SaveChanges compares it with today when it decides
        /// whether to snapshot the entity.
        /// </summary>
        public DateTime? InvoicePeriodStart
        {
            get
            {
                return invoicePeriodStart;
            }

            set
            {
                if (invoicePeriodStart == value) return;

                invoicePeriodStart = value;
                OnPropertyChanged("InvoicePeriodStart");
            }
        }

        string name;
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;
                name = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Invoice interval in months. While automatic renewal is on, each change re-filters the
        /// renewal labels, so renewal periods shorter than the invoice period disappear.
        /// </summary>
        public int InvoicePeriod
        {
            get { return invoicePeriod; }
            set
            {
                if (invoicePeriod != value)
                {
                    SetProperty(ref invoicePeriod, value);
                    if (AutomaticRenewal)
                        FilterRenewalPeriods();
                    OnPropertyChanged("Item");
                }
            }
        }

        double? invPeriodDiscount;
        public double? InvPeriodDiscount
        {
            get { return invPeriodDiscount; }
            set
            {
                if (invPeriodDiscount == value) return;
                invPeriodDiscount = value;
                OnPropertyChanged("PaymentDiscountText");
                OnPropertyChanged("InvPeriodDiscount");
            }
        }

        int? dayOfMonth;
        public int? DayOfMonth
        {
            get
            {
                return dayOfMonth;
            }

            set
            {
                if (dayOfMonth == value) return;

                dayOfMonth = value;
                OnPropertyChanged("DayOfMonth");
            }
        }

        /// <summary>
        /// Test period in days, because it is added with AddDays. InvoicePeriodStart is only
        /// recomputed when both StartDate and the new value exist, so clearing the test period
        /// leaves the last computed start in place.
        /// </summary>
        public int? TestPeriod
        {
            get { return testPeriod; }
            set
            {
                if (testPeriod != value)
                {
                    SetProperty(ref testPeriod, value);
                    if (StartDate.HasValue && testPeriod.HasValue)
                        InvoicePeriodStart = StartDate.Value.AddDays(testPeriod.Value);
                    OnPropertyChanged("Item");
                }
            }
        }

        public int ContractPeriod
        {
            get { return contractPeriod; }
            set
            {
                if (contractPeriod == value)
                    return;
                // The value is stored first because the comparisons below read it back through the
                // property.
                SetProperty(ref contractPeriod, value);
                // When the contract becomes shorter than the invoice period, the loop halves the
                // invoice period until it fits, keeping the remainder of the last halving. For
                // example, invoice 12 with contract 3 gives 12, 6, 3 with remainder 0, so the
                // result is 3. Invoice 12 with contract 1 gives 12, 6, 3, 1 with a last remainder
                // of 1, so the result is 1.
                if (ContractPeriod < InvoicePeriod)
                {
                    int invoicePeriod = InvoicePeriod, tempPeriod = invoicePeriod;
                    for (; invoicePeriod > ContractPeriod; invoicePeriod /= 2)
                        tempPeriod = invoicePeriod % 2;
                    if (tempPeriod > 0)
                        InvoicePeriod = tempPeriod;
                    else
                        InvoicePeriod = invoicePeriod;
                }
                // The allowed invoice periods depend only on the contract length, so they are
                // rebuilt after every change, and the derived day count is refreshed.
                FilterInvoicePeriod();
                OnPropertyChanged("SubscriptionPeriodDays");
                OnPropertyChanged("Item");
            }
        }
        int? renewalPeriod;
        public int? RenewalPeriod
        {
            get { return renewalPeriod; }
            set
            {
                if (renewalPeriod == value) return;
                renewalPeriod = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("RenewalPeriod");
            }
        }
        /// <summary>
        /// Translates the chosen label into months through renewalPeriods. A null or unknown label
        /// sets RenewalPeriod to null, so the map must be seeded before a label can resolve.
        /// </summary>
        public string RenewalPeriodString
        {
            get { return renewalPeriodString; }
            set
            {
                if (String.Equals(renewalPeriodString, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref renewalPeriodString, value);
                RenewalPeriod = value != null && renewalPeriods.ContainsKey(value) ? renewalPeriods[value] : (int?)null;
            }
        }

        int? maximumCustomers;
        public int? MaximumCustomers
        {
            get { return maximumCustomers; }
            set
            {
                if (maximumCustomers == value)
                    return;
                maximumCustomers = value;
                OnPropertyChanged("MaximumCustomers");
            }
        }

        int? subscribersWithDiscount;
        public int? SubscribersWithDiscount
        {
            get { return subscribersWithDiscount; }
            set
            {
                if (subscribersWithDiscount == value)
                    return;
                subscribersWithDiscount = value;
                OnPropertyChanged("SubscribersWithDiscount");
            }
        }

        private double? discountValue;
        /// <summary>
        /// Zeroed and locked in InitModel when the template's quota of discounted subscribers is
        /// exceeded.
        /// </summary>
        public double? DiscountValue
        {
            get { return discountValue; }
            set
            {
                if (discountValue == value) return;
                discountValue = value;
                OnPropertyChanged("DiscountValue");
            }
        }

        int? discountPeriod;
        /// <summary>
        /// Checked in GetValidationError: it may not exceed ContractPeriod, so both use the same
        /// unit.
        /// </summary>
        public int? DiscountPeriod
        {
            get { return discountPeriod; }
            set
            {
                if (discountPeriod == value) return;
                discountPeriod = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("DiscountPeriod");
            }
        }

        bool invoiceBeforeService;
        public bool InvoiceBeforeService
        {
            get { return invoiceBeforeService; }
            set
            {
                if (invoiceBeforeService == value) return;
                invoiceBeforeService = value;
                OnPropertyChanged("InvoiceBeforeService");
            }
        }

        int? cancelBefore;
        /// <summary>
        /// Cleared together with the renewal period whenever automatic renewal is switched off.
        /// </summary>
        public int? CancelBefore
        {
            get { return cancelBefore; }
            set
            {
                if (cancelBefore == value)
                    return;
                cancelBefore = value;
                OnPropertyChanged("CancelBefore");
            }
        }

        /// <summary>
        /// Shows the cancellation date only when the entity carries one.
        /// </summary>
        public bool CancelledDateVisible { get { return EditObject.CancelledDate.HasValue; } }

        /// <summary>
        /// Contract length converted to days. For example, 3 months gives 91.2501. The TestPeriod
        /// check compares against this value.
        /// </summary>
        public double? SubscriptionPeriodDays
        {
            get
            {
                return ContractPeriod * DaysPerMoth;
            }
        }

        /// <summary>
        /// Starts enabled; InitModel switches it off when the template's discounted-subscriber
        /// limit has already been passed.
        /// </summary>
        bool isDiscountValueEnabled = true;
        /// <summary>
        /// Queries the payment-method categories from DbContext on every read, so each binding
        /// refresh hits the database.
        /// </summary>
        public ObservableCollection<Category> PaymentMethodList
        {
            get
            {
                return CategoryEnums.GetCategoryTypeItems(DbContext, CategoryTypeEnum.PaymentMethod);
            }
        }

        /// <summary>
        /// Required by GetValidationError, and MapToEntity reads its Id, so a value must be chosen
        /// before saving.
        /// </summary>
        public Category SelectedPaymentMethod
        {
            get { return selectedPaymentMethod; }
            set
            {
                if (Object.Equals(selectedPaymentMethod, value)) return;
                SetProperty(ref selectedPaymentMethod, value);
                OnPropertyChanged("Item");
            }
        }

        private DateTime selectableDateStart;
        /// <summary>
        /// Set to today only on Create, as the earliest date the start-date picker offers.
        /// </summary>
        public DateTime SelectableDateStart
        {
            get { return selectableDateStart; }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(selectableDateStart, value)) return;
                selectableDateStart = value;
                OnPropertyChanged("SelectableDateStart");
            }
        }

        public bool IsDiscountValueEnabled
        {
            get { return isDiscountValueEnabled; }
            set
            {
                if (isDiscountValueEnabled == value) return;
                isDiscountValueEnabled = value;
                OnPropertyChanged("IsDiscountValueEnabled");
            }
        }



        /// <summary>
        /// Returns no object-level error; every message comes from the per-property indexer.
        /// </summary>
        public string Error { get { return null; } }
        /// <summary>
        /// Properties that Validate checks one by one through GetValidationError when the form is
        /// saved.
        /// </summary>
        readonly string[] validatedProperties = new[] { "SelectedIssuingInvoice", "StartDate", "RenewalPeriod", "TestPeriod", "DiscountPeriod", "SelectedPaymentMethod", "Name" };

        public string this[string columnName] { get { return GetValidationError(columnName); } }

        /// <summary>
        /// Months-to-label map filled in the constructor; FilterInvoicePeriod reverses it into
        /// PaymentPeriods.
        /// </summary>
        System.Collections.Generic.Dictionary<int, string> PeriodsConstants = new System.Collections.Generic.Dictionary<int, string>();
        /// <summary>
        /// Resolved once per instance when it is created. The labels serve both as display text and
        /// as keys in renewalPeriods, PaymentPeriods and the before/after comparison, so matching
        /// depends on the same localized text being used throughout.
        /// </summary>
        string perMonth = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PerMonth"),
               perQuarter = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PerQuarter"),
               halfAYear = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:HalfAYear"),
               perYear = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PerYear"),
               before = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Before"),
               after = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:After"),
               fieldIsRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired"),
               renewalPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RenewalPeriodErrorMessage"),
               testPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TestPeriodErrorMessage"),
               discountPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DiscountPeriodErrorMessage");
        private System.Collections.ObjectModel.ObservableCollection<string> renewalPeriodsList = new System.Collections.ObjectModel.ObservableCollection<string>();
        private int[] contractPeriods = new int[] { 1, 3, 6, 12, 24, 36 };


        /// <summary>
        /// Label-to-months map for renewal periods. It is filled either by FilterRenewalPeriods,
        /// when automatic renewal is on during load, or by the seeding step in InitModel.
        /// </summary>
        private Dictionary<string, int> renewalPeriods = new Dictionary<string, int>();
        public override void InitModel()
        {
            // Parameters[0] must be a boxed int; the unboxing cast throws for any other type.
            int customerId = (int)Parameters[0]; // 0 - customer id

            IsDetail = true;
            DialogResult = false;

            // Currency given to new subscription lines created through the Add command.
            masterCurrency = DbContext.GetMasterCompanyCurrency();

            if (DataAction == DataAction.Create)
            {
                // Parameters[1] is only read on Create, and the template with that id must exist
                // because MapFromSubscriptionTemplate reads its fields without a null check.
                int subscriptionTemplateId = (int)Parameters[1]; // 1 - template id

                SubscriptionTemplate subscriptionTemplate = DbContext.SubscriptionTemplate.SingleOrDefault(x => x.Id == subscriptionTemplateId);
                MapFromSubscriptionTemplate(customerId, subscriptionTemplateId, subscriptionTemplate);

                // Setting ContractPeriod here, while InvoicePeriod is still 0, builds the payment
                // periods without any invoice-period reduction. The same assignment in
                // MapFromEntity then returns early because the value is unchanged.
                ContractPeriod = EditObject.ContractPeriod;

                SelectableDateStart = DateTime.Today;
            }
            // The order of assignments inside matters. TestPeriod comes before StartDate so the
            // invoicing start includes it, and InvoicePeriod comes before ContractPeriod so the
            // reduction can apply on Update.
            MapFromEntity();

            // Counts subscriptions of the same template that carry a positive discount. The new
            // subscription on Create is not in the set yet, while an edited one with a discount
            // counts itself.
            var countWithDiscount = DbContext.Subscription.Where(x => x.SubscriptionTemplateId == EditObject.SubscriptionTemplateId && x.DiscountValue.HasValue && x.DiscountValue.Value > 0).ToList().Count();


            // A strict comparison: with a quota of 5, five discounted subscriptions keep the
            // discount editable and a sixth disables it.
            if (countWithDiscount > EditObject.SubscriptionTemplate.SubscribersWithDiscount)
            {
                DiscountValue = 0;
                DiscountPeriod = 0;
                IsDiscountValueEnabled = false;
            }

            SeedIssuingInvoice();
            // When automatic renewal was on during load, FilterRenewalPeriods has already filled
            // the map, so it is only seeded here in the other case.
            if (!renewalPeriods.Any())
                SeedSubscriptionPeriods(renewalPeriods);
            // Setting the label also sets RenewalPeriod through the RenewalPeriodString setter, to
            // the same month count it already holds.
            if (RenewalPeriod != null)
                RenewalPeriodString = renewalPeriods.FirstOrDefault(x => x.Value == RenewalPeriod.Value).Key;

            if (!RenewalPeriodsList.Any())
                RenewalPeriodsList = new System.Collections.ObjectModel.ObservableCollection<string>(renewalPeriods.Select(x => x.Key));

            // Rebuilds the payment periods once more so they always match the final
            // ContractPeriod.
            FilterInvoicePeriod();
            // A future invoicing start clears the stored next invoice date, so SaveChanges
            // computes it again through SetNextInvoiceDate.
            if (EditObject.InvoicePeriodStart != null && EditObject.InvoicePeriodStart.Value > DateTime.Today)
                EditObject.NextInvoiceDate = null;
        }

        public override void SaveChanges()
        {
            // DialogResult is set before anything can fail, so it is already true when the catch
            // block returns.
            DialogResult = true;
            MapToEntity();

            bool lockAcquired = false;
            Guid newId = Guid.NewGuid();

            try
            {
                // The boolean returned here is the only thing that decides whether the lock and
                // invoice steps below run.
                if (EditObject.NextInvoiceDate == null)
                    lockAcquired = SubscriptionInvoiceCalculator.SetNextInvoiceDate(EditObject);

                if (DataAction == DataAction.Create)
                    DbContext.Subscription.Add(EditObject);

                // Stores a JSON snapshot of the entity while invoicing has not yet started or when
                // no snapshot exists. A null InvoicePeriodStart makes the date comparison false.
                if (DateTime.Today < EditObject.InvoicePeriodStart || String.IsNullOrWhiteSpace(EditObject.SubscriptionInvoicingData))
                {
                    string subscriptionJSON = JsonConvert.SerializeObject(EditObject);
                    EditObject.SubscriptionInvoicingData = subscriptionJSON;
                }

                //Create invoicce for renewal
                if (lockAcquired)
                {
                    // Compare-and-set lock: the update only writes this call's Guid when the
                    // LockId row is empty. The read-back then confirms that exactly one row holds
                    // this Guid. Otherwise another holder owns the lock and the throw sends
                    // control to the catch block.
                    DbContext.Database.ExecuteSqlCommand("update Setup set value = {0} where Name = 'LockId' and Value is null", newId.ToString());
                    if (DbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = {0}", newId.ToString()).FirstOrDefault() != 1)
                    {
                        throw new System.Exception("Unable to create invoice.");
                    }
                    // CreateInvoice may return null; in that case nothing is attached and no link
                    // row is added.
                    Invoice invoice = SubscriptionInvoiceCalculator.CreateInvoice(EditObject, DbContext);
                    if (invoice != null)
                    {
                        EditObject.Invoice = invoice;
                        EditObject.InvoiceId = invoice.Id;
                        EditObject.InvoiceDate = DateTime.Today;
                        DbContext.Invoice.Add(invoice);
                        // Records the subscription-to-invoice relation with both keys and
                        // navigation properties set, dated today.
                        SubscriptionInvoiceLink subscriptionInvoiceLink = new SubscriptionInvoiceLink()
                        {
                            SubscriptionId = EditObject.Id,
                            Subscription = EditObject,
                            Invoice = invoice,
                            InvoiceId = invoice.Id,
                            DateCreated = DateTime.Today
                        };
                        DbContext.SubscriptionInvoiceLink.Add(subscriptionInvoiceLink);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Reports any failure, including a lost lock, and returns before the delete step.
                // The finally block still runs first.
                new ErrorBox(ex, ex.Message);
                return;
            }
            finally
            {
                //always release acquired lock
                if (lockAcquired)
                {
                    // The release only clears the row when it still holds this call's Guid, so a
                    // lock owned by another holder is never cleared here. That also covers the
                    // case where the compare-and-set above failed.
                    DbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = {0}", newId.ToString());
                }
            }

            if (DataAction == DataAction.Delete)
            {
                // The lines are removed before their subscription. ToList copies the collection
                // first, because Remove may change EditObject.SubscriptionLines while it is being
                // enumerated.
                foreach (SubscriptionLine sl in EditObject.SubscriptionLines.ToList())
                    DbContext.SubscriptionLine.Remove(sl);

                DbContext.Subscription.Remove(EditObject);
            }

        }

        protected override bool IsModelValid()
        {
            // Both checks are evaluated into variables before they are combined, so Validate
            // always runs and shows its messages even when entity validation fails.
            bool dbValidationResult = DbContext.Entry(EditObject).GetValidationResult().IsValid;
            bool validationResult = Validate();
            return dbValidationResult && validationResult;
        }

        private void SeedIssuingInvoice()
        {
            // Called on every InitModel; the order gives "before" first in the list.
            issuingInvoice.Add(before);
            issuingInvoice.Add(after);
        }

        private void SeedSubscriptionPeriods(Dictionary<string, int> periods)
        {
            // Month counts for each localized label, matching the keys in PeriodsConstants.
            periods.Add(perMonth, 1);
            periods.Add(perQuarter, 3);
            periods.Add(halfAYear, 6);
            periods.Add(perYear, 12);
        }

        void OnAddSubscriptionLineCommand()
        {

            // The new line is pre-linked to this subscription and priced in the master company
            // currency; the child dialog edits it in the shared DbContext.
            FormController<SubscriptionLine, CompanySubscriptionLineForm> formController = new FormController<SubscriptionLine, CompanySubscriptionLineForm>(new SubscriptionLine() { Subscription = EditObject, SubscriptionId = EditObjectId, CurrencyId = masterCurrency.Id, Currency = masterCurrency }, DataAction.Create, DbContext, null);
            formController.ShowDialog();
        }

        void OnUpdateSubscriptionLineCommand()
        {

            // Only reachable with a selected line, because the command's CanExecute requires one.
            FormController<SubscriptionLine, CompanySubscriptionLineForm> formController = new FormController<SubscriptionLine, CompanySubscriptionLineForm>(SelectedSubscriptionLine, DataAction.Update, DbContext, null);
            formController.ShowDialog();
        }


        void OnDeleteSubscriptionLineCommand()
        {
            // Opens the line dialog in Delete mode on the selected line; the removal itself is
            // handled by that dialog.
            FormController<SubscriptionLine, CompanySubscriptionLineForm> formController = new FormController<SubscriptionLine, CompanySubscriptionLineForm>(SelectedSubscriptionLine, DataAction.Delete, DbContext, null);
            formController.ShowDialog();
        }

        /// <summary>
        ///     Maps the entity data to view model
        /// </summary>
        private void MapFromEntity()
        {
            TestPeriod = EditObject.TestPeriod;
            AutomaticRenewal = EditObject.AutomaticRenewal;
            StartDate = EditObject.StartDate;
            FixedDate = EditObject.FixedDate;
            DayOfMonth = EditObject.DayOfMonth;
            DiscountPeriod = EditObject.DiscountPeriod;
            DiscountValue = EditObject.DiscountValue;
            InvoicePeriod = EditObject.InvoicePeriod;
            InvPeriodDiscount = EditObject.InvPeriodDiscount;
            Name = EditObject.Name;
            RenewalPeriod = EditObject.RenewalPeriod;
            CancelBefore = EditObject.CancelBefore;
            SelectedIssuingInvoice = EditObject.InvoiceBeforeService ? before : after;
            SelectedStatus = this.EditObject.Status?.ToString();
            SelectedPaymentMethod = EditObject.PaymentMethod;
            ContractPeriod = EditObject.ContractPeriod;
            // MinimumContractTime keeps the contract length as loaded, independent of later edits
            // to ContractPeriod.
            MinimumContractTime = EditObject.ContractPeriod;
        }
        private void MapToEntity()
        {
            EditObject.AutomaticRenewal = AutomaticRenewal;
            EditObject.FixedDate = FixedDate;
            EditObject.ContractPeriod = ContractPeriod;
            EditObject.DayOfMonth = DayOfMonth;
            EditObject.DiscountPeriod = DiscountPeriod;
            EditObject.DiscountValue = DiscountValue;
            EditObject.InvoicePeriod = InvoicePeriod;
            EditObject.InvPeriodDiscount = InvPeriodDiscount;
            EditObject.Name = Name;
            EditObject.RenewalPeriod = RenewalPeriod;
            EditObject.TestPeriod = TestPeriod;
            // Any label other than "before", compared case-insensitively, including null, saves as
            // invoicing after service.
            EditObject.InvoiceBeforeService = String.Compare(SelectedIssuingInvoice, before, true) == 0;
            EditObject.StartDate = StartDate;
            EditObject.InvoicePeriodStart = InvoicePeriodStart;
            EditObject.CancelBefore = CancelBefore;
            EditObject.PaymentMethod = SelectedPaymentMethod;
            // Dereferences SelectedPaymentMethod, so it must be set before this runs.
            EditObject.PaymentMethodId = SelectedPaymentMethod.Id;
            // Empty or whitespace status saves as null; otherwise the name picked from Statuses is
            // parsed back into the enum.
            if (!String.IsNullOrWhiteSpace(SelectedStatus))
                EditObject.Status = (EventStatusEnum)Enum.Parse(typeof(EventStatusEnum), SelectedStatus);
            else
                EditObject.Status = null;
        }

        private void MapFromSubscriptionTemplate(int customerId, int subscriptionTemplateId, SubscriptionTemplate subscriptionTemplate)
        {
            // Replaces EditObject with a fresh Subscription that copies the template's terms,
            // starts today and keeps a reference to the template for the discount-quota check.
            EditObject = new Subscription()
            {
                CustomerId = customerId,
                SubscriptionTemplateId = subscriptionTemplateId,
                ContractPeriod = subscriptionTemplate.ContractPeriod,
                DayOfMonth = subscriptionTemplate.DayOfMonth,
                DiscountPeriod = subscriptionTemplate.DiscountPeriod,
                DiscountValue = subscriptionTemplate.DiscountValue,
                InvoiceBeforeService = subscriptionTemplate.InvoiceBeforeService,
                InvoicePeriod = subscriptionTemplate.InvoicePeriod,
                InvPeriodDiscount = subscriptionTemplate.InvPeriodDiscount,
                Name = subscriptionTemplate.Name,
                RenewalPeriod = subscriptionTemplate.RenewalPeriod,
                TestPeriod = subscriptionTemplate.TestPeriod,
                AutomaticRenewal = subscriptionTemplate.AutomaticRenewal,
                CancelBefore = subscriptionTemplate.CancelBefore,
                StartDate = DateTime.Today,
                FixedDate = subscriptionTemplate.FixedDate,
                SubscriptionTemplate = subscriptionTemplate,
            };
            EditObject.SubscriptionLines = new System.Collections.ObjectModel.ObservableCollection<SubscriptionLine>();
            // Each template line becomes a new SubscriptionLine with the same item, pricing and
            // currency; lines are copied, not shared.
            foreach (SubscriptionLineTemplate sl in subscriptionTemplate.SubscriptionLines)
            {
                EditObject.SubscriptionLines.Add(new SubscriptionLine()
                {
                    ItemId = sl.ItemId,
                    LineItem = sl.LineItem,
                    FixedAmount = sl.FixedAmount,
                    Amount = sl.Amount,
                    CurrencyId = sl.CurrencyId,
                    Currency = sl.Currency,
                    Discount = sl.Discount,
                    GrossPrice = sl.GrossPrice,
                    IsMainItem = sl.IsMainItem,
                    MaxMainItemUnits = sl.MaxMainItemUnits
                });
            }
        }

        private void FilterInvoicePeriod()
        {
            // Only periods no longer than the contract are offered. For example, a 6-month
            // contract allows month, quarter and half-year; a 24-month contract allows all four.
            PaymentPeriods = new Dictionary<string, int>();
            Dictionary<string, int> periods = new Dictionary<string, int>();
            foreach (var period in PeriodsConstants)
            {
                if (period.Key <= ContractPeriod)
                    periods.Add(period.Value, period.Key);
            }
            PaymentPeriods = periods;
            OnPropertyChanged(() => PaymentPeriods);
        }

        private void FilterRenewalPeriods()
        {
            // Reseeds the label map from scratch, then removes from the list every label shorter
            // than the invoice period. For example, InvoicePeriod 3 drops "per month" and keeps
            // quarter, half-year and year.
            renewalPeriods.Clear();
            SeedSubscriptionPeriods(renewalPeriods);
            RenewalPeriodsList = new ObservableCollection<string>(renewalPeriods.Select(x => x.Key));

            foreach (var itemToRemove in renewalPeriods.Where(x => x.Value < InvoicePeriod).Select(x => x.Key).ToList())
            {
                RenewalPeriodsList.Remove(itemToRemove);
            }
        }

        private bool Validate()
        {
            bool result = true;

            List<string> validationErrorList = new List<string>();

            // A subscription without lines fails at once with an alert, and no property checks or
            // notification follow.
            if (EditObject.SubscriptionLines == null || EditObject.SubscriptionLines.Count == 0)
            {
                WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SubscriptionTemplateLines"));
                return false;
            }

            foreach (string propertyName in validatedProperties)
            {
                string error = GetValidationError(propertyName);

                if (!string.IsNullOrEmpty(error))
                {
                    result = false;
                    validationErrorList.Add(error);
                }
            }

            // All property errors are collected and shown together in one notification rather than
            // one at a time.
            if (validationErrorList.Any())
                NotificationService.ShowNotification(validationErrorList, "NotificationInvalidData", "InvalidData");

            return result;
        }

        private string GetValidationError(string columnName)
        {
            switch (columnName)
            {
                case "SelectedIssuingInvoice":
                    if (String.IsNullOrWhiteSpace(SelectedIssuingInvoice))
                        return fieldIsRequired;
                    break;
                case "StartDate":
                    if (StartDate == null)
                        return fieldIsRequired;
                    break;
                case "RenewalPeriod":
                    // A null RenewalPeriod compares as false, so an empty renewal passes. For
                    // example, renewal 1 with invoice 3 fails.
                    if (RenewalPeriod < InvoicePeriod)
                        return renewalPeriodErrorMessage;
                    break;
                case "TestPeriod":
                    // The test period in days must be shorter than the contract in days. With a
                    // 1-month contract (30.4167 days), 30 passes and 31 fails.
                    if (TestPeriod != null && TestPeriod >= SubscriptionPeriodDays)
                        return testPeriodErrorMessage;
                    break;
                case "DiscountPeriod":
                    // A null DiscountPeriod passes. For example, a 12-month discount on a 6-month
                    // contract fails.
                    if (DiscountPeriod > ContractPeriod)
                        return discountPeriodErrorMessage;
                    break;
                case "SelectedPaymentMethod":
                    if (SelectedPaymentMethod == null)
                        return fieldIsRequired;
                    break;
                case "Name":
                    if (String.IsNullOrWhiteSpace(Name))
                        return fieldIsRequired;
                    break;
            }

            // Reached for valid values and for any column name not listed above.
            return null;
        }


    }
}
