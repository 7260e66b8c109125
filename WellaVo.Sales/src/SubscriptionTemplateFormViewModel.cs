/*
 * Backs the edit form for a subscription template: InitModel fills lookup tables from localized
 * period labels, then either builds a new template with one-month defaults or loads a stored one
 * from DbContext and copies its fields into view-model properties. Edits are held in those
 * properties and written back to EditObject in SaveChanges, which adds or removes the entity
 * according to DataAction before the base save. Validation goes through GetValidationError for a
 * fixed list of property names, both for the IDataErrorInfo indexer and for IsValid, so setters
 * raise "IsValid" and "Item" after each change. Changing ContractPeriod narrows the payment
 * periods, and changing InvoicePeriod or switching on AutomaticRenewal rebuilds the renewal
 * choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity.Validation;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;
using System.Collections.ObjectModel;

namespace WellaVo.Sales
{
    /// <summary>
    /// With the NonShared policy, MEF builds a separate instance for each import, so every form
    /// gets its own lookup tables and edit state.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class SubscriptionTemplateFormViewModel : FormViewModelBase<SubscriptionTemplate>, IDataErrorInfo
    {
        #region Private Fields

        /// <summary>
        /// Average days per month, used to turn ContractPeriod months into days; for example 12
        /// months gives 12 * 30.4167 = 365.0004 days.
        /// </summary>
        public const double DaysPerMoth = 30.4167;

        /// <summary>
        /// These labels are read once per instance and serve both as display text and as dictionary
        /// keys, so the lookups below match on the exact localized text.
        /// </summary>
        private readonly string perMonth = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PerMonth");
        private readonly string perQuarter = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PerQuarter");
        private readonly string halfAYear = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:HalfAYear");
        private readonly string perYear = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PerYear");
        private readonly string before = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Before");
        private readonly string after = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:After");
        private readonly string fieldIsRequired = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");
        private readonly string invalidDate = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidDate");
        private readonly string renewalPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RenewalPeriodErrorMessage");
        private readonly string testPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TestPeriodErrorMessage");
        private readonly string contractPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ContractPeriodErrorMessage");
        private readonly string discountPeriodErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DiscountPeriodErrorMessage");

        /// <summary>
        /// The two choices for when an invoice is issued, filled by SeedIssuingInvoice in the order
        /// before, after.
        /// </summary>
        private readonly ObservableCollection<string> issuingInvoice = new ObservableCollection<string>();
        /// <summary>
        /// Maps a renewal label to its length in months; FilterRenewalPeriods clears and reseeds
        /// it.
        /// </summary>
        private readonly Dictionary<string, int> renewalPeriods = new Dictionary<string, int>();
        private int[] contractPeriods = { 1, 3, 6, 12, 24, 36 };
        /// <summary>
        /// Maps months to label, filled by InitModel with keys 1, 3, 6, 12 in ascending order; the
        /// ContractPeriod setter stops at the first key above the contract length, so it relies on
        /// that order.
        /// </summary>
        private readonly Dictionary<int, string> periodValues = new Dictionary<int, string>();
        /// <summary>
        /// Names checked by IsValid and Validate; each must match a case in GetValidationError, or
        /// it can never report an error.
        /// </summary>
        private readonly string[] validatedProperties =
            {
                "SelectedIssuingInvoice",
                "ValidFrom",
                "ValidTo",
                "RenewalPeriod",
                "TestPeriod",
                "DiscountPeriod",
                "ContractPeriod"
            };

        private SubscriptionLineTemplate selectedSubscriptionLine;
        /// <summary>
        /// Only the InvoicePeriod setter's change check reads this field; the getter reads
        /// EditObject instead.
        /// </summary>
        private int invoicePeriod;
        private int contractPeriod;

        /// <summary>
        /// These values are staged here and copied to EditObject only in SaveChanges.
        /// </summary>
        private string selectedIssuingInvoice;
        private DateTime? validFrom;
        private DateTime? validTo;
        private int? renewalPeriod;
        private string renewalPeriodString;
        private DelegateCommand addSubscriptionLineCommand;
        private DelegateCommand updateSubscriptionLineCommand;
        private DelegateCommand deleteSubscriptionLineCommand;
        private Dictionary<string, int> paymentPeriods = new Dictionary<string, int>();
        private ObservableCollection<string> renewalPeriodsList = new ObservableCollection<string>();
        private int? testPeriod;
        private int? discountPeriod;


        #endregion

        #region Construktor

        /// <summary>
        /// Update and Delete are enabled only while a line is selected; the
        /// SelectedSubscriptionLine setter raises CanExecuteChanged so buttons follow the
        /// selection.
        /// </summary>
        public SubscriptionTemplateFormViewModel()
        {
            AddSubscriptionLineCommand = new DelegateCommand(OnAddSubscriptionLineCommand);
            UpdateSubscriptionLineCommand = new DelegateCommand(OnUpdateSubscriptionLineCommand, () => SelectedSubscriptionLine != null);
            DeleteSubscriptionLineCommand = new DelegateCommand(OnDeleteSubscriptionLineCommand, () => SelectedSubscriptionLine != null);
        }

        #endregion

        #region Public Properties

        public int[] ContractPeriods
        {
            get { return contractPeriods; }
            set
            {
                // Equals on arrays compares references, so assigning a new array with the same
                // contents still raises the change.
                if (Equals(this.contractPeriods, value))
                {
                    return;
                }
                this.contractPeriods = value;
                this.OnPropertyChanged("ContractPeriods");
            }
        }

        public DelegateCommand AddSubscriptionLineCommand
        {
            get
            {
                return this.addSubscriptionLineCommand;
            }

            set
            {
                if (Equals(addSubscriptionLineCommand, value))
                {
                    return;
                }

                this.addSubscriptionLineCommand = value;
                this.OnPropertyChanged("AddSubscriptionLineCommand");
            }
        }

        public DelegateCommand UpdateSubscriptionLineCommand
        {
            get
            {
                return this.updateSubscriptionLineCommand;
            }

            set
            {
                if (Equals(updateSubscriptionLineCommand, value))
                {
                    return;
                }

                this.updateSubscriptionLineCommand = value;
                this.OnPropertyChanged("UpdateSubscriptionLineCommand");
            }
        }

        public DelegateCommand DeleteSubscriptionLineCommand
        {
            get
            {
                return this.deleteSubscriptionLineCommand;
            }

            set
            {
                if (Equals(deleteSubscriptionLineCommand, value))
                {
                    return;
                }

                this.deleteSubscriptionLineCommand = value;
                this.OnPropertyChanged("DeleteSubscriptionLineCommand");
            }
        }

        /// <summary>
        /// The ContractPeriod setter replaces this dictionary wholesale; a Dictionary raises no
        /// change events, so only a new instance refreshes the binding.
        /// </summary>
        public Dictionary<string, int> PaymentPeriods
        {
            get
            {
                return paymentPeriods;
            }
            set
            {
                if (Equals(paymentPeriods, value))
                {
                    return;
                }

                paymentPeriods = value;
                OnPropertyChanged("PaymentPeriods");
            }
        }

        public ObservableCollection<string> RenewalPeriodsList
        {
            get
            {
                return renewalPeriodsList;
            }
            set
            {
                if (Equals(renewalPeriodsList, value))
                {
                    return;
                }
                renewalPeriodsList = value;
                OnPropertyChanged("RenewalPeriodsList");
            }
        }

        /// <summary>
        /// Formats a stored discount of 5 as "5 %", and returns null when there is none so the
        /// field stays empty.
        /// </summary>
        public string PaymentDiscountText
        {
            get
            {
                if (!EditObject.InvPeriodDiscount.HasValue)
                {
                    return null;
                }
                return $"{EditObject.InvPeriodDiscount} %";
            }
        }

        public ObservableCollection<string> IssuingInvoice
        {
            get
            {
                return this.issuingInvoice;
            }
        }

        public string SelectedIssuingInvoice
        {
            get
            {
                return this.selectedIssuingInvoice;
            }

            set
            {
                if (string.Equals(this.selectedIssuingInvoice, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The Item and IsValid notifications make bindings re-read validation after the
                // value changes.
                this.selectedIssuingInvoice = value;
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("SelectedIssuingInvoice");
            }
        }

        public bool AutomaticRenewal
        {
            get
            {
                return this.EditObject.AutomaticRenewal;
            }

            set
            {
                if (AutomaticRenewal == value)
                {
                    return;
                }

                // Switching renewal off clears the period, its label and CancelBefore; switching
                // it on rebuilds the renewal list against the current InvoicePeriod.
                EditObject.AutomaticRenewal = value;
                if (!EditObject.AutomaticRenewal)
                {
                    RenewalPeriod = null;
                    RenewalPeriodString = null;
                    EditObject.CancelBefore = null;
                }
                else
                {
                    FilterRenewalPeriods();
                }

                OnPropertyChanged("AutomaticRenewal");
            }
        }

        public bool FixedDate
        {
            get
            {
                return this.EditObject.FixedDate;
            }

            set
            {
                if (FixedDate == value)
                {
                    return;
                }

                EditObject.FixedDate = value;
                // Unchecking a fixed date drops the stored day of month.
                if (!EditObject.FixedDate)
                {
                    EditObject.DayOfMonth = null;
                }

                OnPropertyChanged("FixedDate");
            }
        }

        public SubscriptionLineTemplate SelectedSubscriptionLine
        {
            get
            {
                return this.selectedSubscriptionLine;
            }

            set
            {
                // Returning early here keeps CanExecuteChanged from firing when the selection does
                // not change.
                if (Equals(this.selectedSubscriptionLine, value))
                {
                    return;
                }

                this.SetProperty(ref selectedSubscriptionLine, value, "SelectedSubscriptionLine");
                UpdateSubscriptionLineCommand.RaiseCanExecuteChanged();
                DeleteSubscriptionLineCommand.RaiseCanExecuteChanged();
            }
        }

        public DateTime? ValidFrom
        {
            get
            {
                return this.validFrom;
            }

            set
            {
                if (Equals(this.validFrom, value))
                {
                    return;
                }

                // ValidFrom and ValidTo share one check in GetValidationError, so each change
                // re-raises Item for both.
                this.validFrom = value;
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("ValidFrom");
            }
        }

        public DateTime? ValidTo
        {
            get
            {
                return this.validTo;
            }

            set
            {
                if (Equals(this.validTo, value))
                {
                    return;
                }

                this.validTo = value;
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("ValidTo");
            }
        }

        public int? RenewalPeriod
        {
            get
            {
                return this.renewalPeriod;
            }

            set
            {
                if (Equals(this.renewalPeriod, value))
                {
                    return;
                }

                this.renewalPeriod = value;
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("RenewalPeriod");
            }
        }

        public int? TestPeriod
        {
            get
            {
                return this.testPeriod;
            }

            set
            {
                if (Equals(this.testPeriod, value))
                {
                    return;
                }

                this.testPeriod = value;
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("TestPeriod");
            }
        }

        public int? DiscountPeriod
        {
            get
            {
                return this.discountPeriod;
            }

            set
            {
                if (Equals(this.discountPeriod, value))
                {
                    return;
                }

                this.discountPeriod = value;
                this.OnPropertyChanged("IsValid");
                this.OnPropertyChanged("Item");
                this.OnPropertyChanged("DiscountPeriod");
            }
        }
        
        /// <summary>
        /// Months of the contract; setting it also builds the payment periods and notifies
        /// SubscriptionPeriodDays.
        /// </summary>
        public int ContractPeriod
        {
            get
            {
                return contractPeriod;
            }

            set
            {
                if (contractPeriod == value)
                {
                    return;
                }

                SetProperty(ref contractPeriod, value, "ContractPeriod");
                EditObject.ContractPeriod = value;
                // Keeps only labels whose month count does not exceed the contract: for 6, entries
                // 1, 3 and 6 are added and the loop stops at 12; for 24 all four are kept. Keys
                // and values are swapped, so PaymentPeriods maps label to months.
                var paymentplaces = new Dictionary<string, int>();
                foreach (var keyValuePair in periodValues)
                {
                    if (keyValuePair.Key > value)
                    {
                        break;
                    }

                    paymentplaces.Add(keyValuePair.Value, keyValuePair.Key);
                }

                PaymentPeriods = paymentplaces;
                OnPropertyChanged("SubscriptionPeriodDays");
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Item");
            }
        }

        public int InvoicePeriod
        {
            get
            {
                // The getter reads EditObject while the setter's change check uses the backing
                // field, so both must be kept in step.
                return EditObject.InvoicePeriod;
            }
            set
            {
                if (invoicePeriod == value)
                {
                    return;
                }

                SetProperty(ref invoicePeriod, value, "InvoicePeriod");
                EditObject.InvoicePeriod = value;
                // A renewal may not be shorter than the invoice period, so the renewal choices are
                // filtered again whenever renewal is on.
                if (AutomaticRenewal)
                {
                    FilterRenewalPeriods();
                }
                OnPropertyChanged("IsValid");
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Always has a value; for a 3-month contract it is 3 * 30.4167 = 91.2501 days.
        /// </summary>
        public double? SubscriptionPeriodDays
        {
            get
            {
                return ContractPeriod * DaysPerMoth;
            }
        }

        /// <summary>
        /// The label picked in RenewalPeriodsList; setting it drives RenewalPeriod through the
        /// lookup below.
        /// </summary>
        public string RenewalPeriodString
        {
            get
            {
                return renewalPeriodString;
            }
            set
            {
                if (string.Equals(renewalPeriodString, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref renewalPeriodString, value, "RenewalPeriodString");
                // The lookup matches on the chosen text, so RenewalPeriod becomes the months value
                // of the selected period, and null when no text is chosen.
                RenewalPeriod = value != null && renewalPeriods.ContainsKey(value) ? renewalPeriods[value] : (int?)null;
            }
        }


        /// <summary>
        /// Checks the same names as Validate but shows no messages and does not require
        /// subscription lines.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return validatedProperties.All(x => string.IsNullOrEmpty(GetValidationError(x)));
            }
        }

        /// <summary>
        /// Returns null, so only per-property errors from the indexer are reported.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The IDataErrorInfo per-property error; names outside the switch in GetValidationError
        /// yield null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return GetValidationError(columnName);
            }
        }

        /// <summary>
        /// Must run once per instance: the Add calls into periodValues and issuingInvoice are
        /// unconditional, and Dictionary.Add throws on a repeated key.
        /// </summary>
        public override void InitModel()
        {
            periodValues.Add(1, perMonth);
            periodValues.Add(3, perQuarter);
            periodValues.Add(6, halfAYear);
            periodValues.Add(12, perYear);

            SeedIssuingInvoice();
            // The remaining lookups are seeded only while empty.
            if (!PaymentPeriods.Any())
            {
                SeedSubscriptionPeriods(PaymentPeriods);
            }

            if (!renewalPeriods.Any())
            {
                SeedSubscriptionPeriods(renewalPeriods);
            }

            if (!RenewalPeriodsList.Any())
            {
                RenewalPeriodsList = new ObservableCollection<string>(renewalPeriods.Select(x => x.Key));
            }

            // A new template starts with a one-month contract and invoice period, valid from today
            // for one month.
            if (this.DataAction == DataAction.New)
            {
                this.EditObject = new SubscriptionTemplate
                    {
                        ContractPeriod = 1,
                        ValidFrom = DateTime.Today,
                        ValidTo = DateTime.Today.AddMonths(1),
                        InvoicePeriod = 1,
                    };
                // The backing field starts at 0, so this assignment passes the change check and
                // builds PaymentPeriods for a one-month contract.
                this.ContractPeriod = this.EditObject.ContractPeriod;
            }
            else
            {
                // Loads the template whose Id matches EditObjectId and copies each stored field
                // into its property, each raising its own notifications.
                this.EditObject = this.DbContext.SubscriptionTemplate
                    .SingleOrDefault(x => x.Id == this.EditObjectId);
                // The stored flag maps back to one of the two issuing labels.
                SelectedIssuingInvoice = EditObject.InvoiceBeforeService ? before : after;
                DiscountPeriod = EditObject.DiscountPeriod;
                ValidFrom = EditObject.ValidFrom;
                ValidTo = EditObject.ValidTo;
                TestPeriod = EditObject.TestPeriod;
                RenewalPeriod = EditObject.RenewalPeriod;
                // Runs after EditObject is loaded; the key is looked up from
                // EditObject.RenewalPeriod, the stored months value.
                if (RenewalPeriod != null)
                {
                    RenewalPeriodString = renewalPeriods.FirstOrDefault(x => x.Value == EditObject.RenewalPeriod).Key;
                }
                // InvoicePeriod is set before ContractPeriod; with renewal already on, its setter
                // filters the renewal list for the loaded invoice period.
                InvoicePeriod = EditObject.InvoicePeriod;
                ContractPeriod = EditObject.ContractPeriod;
            }
        }

        public override void SaveChanges()
        {
            // Compares ignoring case, so the flag is true only when the chosen label is the before
            // label.
            EditObject.InvoiceBeforeService = string.Compare(SelectedIssuingInvoice, before, true) == 0;
            EditObject.ValidFrom = ValidFrom;
            EditObject.ValidTo = ValidTo;
            EditObject.DiscountPeriod = DiscountPeriod;
            EditObject.TestPeriod = TestPeriod;
            EditObject.RenewalPeriod = RenewalPeriod;
            EditObject.InvoicePeriod = InvoicePeriod;
            EditObject.ContractPeriod = ContractPeriod;
            // New templates are added to the context and deleted ones removed; an edited template
            // needs no call here, as it was loaded through the same context.
            switch (this.DataAction)
            {
                case DataAction.New:
                    this.DbContext.SubscriptionTemplate.Add(this.EditObject);
                    break;
                case DataAction.Delete:
                    this.DbContext.SubscriptionTemplate.Remove(this.EditObject);
                    break;
                case DataAction.Edit:
                    break;
            }
            base.SaveChanges();
        }

        /// <summary>
        /// Both checks run before the result is combined, so Validate shows its messages even when
        /// entity validation already fails.
        /// </summary>
        protected override bool IsModelValid()
        {
            var dbValidation = this.DbContext.Entry(this.EditObject).GetValidationResult();
            var isValidModel = Validate();
            return dbValidation.IsValid && isValidModel;
        }
        #endregion

        #region Private Methods

        private void SeedIssuingInvoice()
        {
            issuingInvoice.Add(before);
            issuingInvoice.Add(after);
        }

        /// <summary>
        /// Adds the four labels with their month counts; Add throws on a label already present, so
        /// callers check for empty or clear first.
        /// </summary>
        private void SeedSubscriptionPeriods(Dictionary<string, int> periods)
        {
            periods.Add(perMonth, 1);
            periods.Add(perQuarter, 3);
            periods.Add(halfAYear, 6);
            periods.Add(perYear, 12);
        }

        /// <summary>
        /// Opens the line form for a new line tied to this template, then rebuilds
        /// SubscriptionLines from the context's Local view so lines added but not yet saved appear.
        /// </summary>
        private void OnAddSubscriptionLineCommand()
        {
            var formController = new FormController<SubscriptionLineTemplate, SubscriptionLineTemplateForm>(0, DataAction.New, DbContext, EditObject.Id);
            formController.ShowDialog();
            this.EditObject.SubscriptionLines = new ObservableCollection<SubscriptionLineTemplate>(DbContext.SubscriptionLineTemplate.Local.Where(x => x.SubscriptionTemplateId == EditObject.Id));
        }

        /// <summary>
        /// Opens the selected line in edit mode, sharing this form's DbContext so its changes are
        /// saved with the template.
        /// </summary>
        private void OnUpdateSubscriptionLineCommand()
        {
            var formController = new FormController<SubscriptionLineTemplate, SubscriptionLineTemplateForm>(SelectedSubscriptionLine, DataAction.Edit, DbContext, EditObject.Id);
            formController.ShowDialog();
        }

        /// <summary>
        /// Opens the selected line in delete mode within the same DbContext.
        /// </summary>
        private void OnDeleteSubscriptionLineCommand()
        {
            var formController = new FormController<SubscriptionLineTemplate, SubscriptionLineTemplateForm>(SelectedSubscriptionLine, DataAction.Delete, DbContext, EditObject.Id);
            formController.ShowDialog();
        }
        /// <summary>
        /// Reseeds the renewal table, replaces the list, then removes labels shorter than
        /// InvoicePeriod; with an invoice period of 3, per month is removed and quarter, half a
        /// year and year remain.
        /// </summary>
        private void FilterRenewalPeriods()
        {
            renewalPeriods.Clear();
            SeedSubscriptionPeriods(renewalPeriods);
            RenewalPeriodsList = new ObservableCollection<string>(renewalPeriods.Select(x => x.Key));
            foreach (var s in renewalPeriods.Where(x => x.Value < InvoicePeriod).Select(x => x.Key).ToList())
            {
                RenewalPeriodsList.Remove(s);
            }
        }

        /// <summary>
        /// Deletes skip every check. A template without subscription lines fails at once with an
        /// alert; otherwise each field error is gathered and shown in one notification.
        /// </summary>
        private bool Validate()
        {
            if (DataAction == DataAction.Delete)
            {
                return true;
            }

            var isValid = true;
            var errorMessages = new List<string>();
            if (EditObject.SubscriptionLines == null || EditObject.SubscriptionLines.Count == 0)
            {
                MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SubscriptionTemplateLines"));
                return false;
            }

            foreach (var propertyName in validatedProperties)
            {
                var error = GetValidationError(propertyName);
                if (string.IsNullOrEmpty(error))
                {
                    continue;
                }


                isValid = false;
                errorMessages.Add(error);
            }

            if (errorMessages.Any())
            {
                NotificationService.ShowNotification(errorMessages, "NotificationInvalidData", "InvalidData");
            }

            return isValid;
        }

        /// <summary>
        /// Comparisons with a nullable operand that is null are false, so empty fields pass every
        /// rule except the required issuing choice.
        /// </summary>
        private string GetValidationError(string columnName)
        {
            if (columnName != null)
            {
                switch (columnName)
                {
                    case "SelectedIssuingInvoice":
                        if (string.IsNullOrWhiteSpace(SelectedIssuingInvoice))
                        {
                            return fieldIsRequired;
                        }
                        break;
                    case "ValidFrom":
                    case "ValidTo":
                        // Equal dates fail as well; an end date on the start date is rejected.
                        if (ValidTo != null && ValidFrom != null && ValidTo <= ValidFrom)
                        {
                            return invalidDate;
                        }
                        break;
                    case "RenewalPeriod":
                        // For example a 1-month renewal with a 3-month invoice period fails.
                        if (RenewalPeriod < InvoicePeriod)
                        {
                            return renewalPeriodErrorMessage;
                        }
                        break;
                    case "TestPeriod":
                        // TestPeriod is compared in days against the contract length in days: for
                        // a one-month contract, 31 fails and 30 passes.
                        if (TestPeriod >= SubscriptionPeriodDays)
                        {
                            return testPeriodErrorMessage;
                        }
                        break;
                    case "ContractPeriod":
                        // Flags the contract when it is shorter in days than the trial.
                        if (TestPeriod != null && SubscriptionPeriodDays < TestPeriod)
                        {
                            return contractPeriodErrorMessage;
                        }
                        break;
                    case "DiscountPeriod":
                        // DiscountPeriod is compared directly with the contract's month count.
                        if (DiscountPeriod > ContractPeriod)
                        {
                            return discountPeriodErrorMessage;
                        }
                        break;
                }
            }
            return null;
        }
        #endregion
    }
}
