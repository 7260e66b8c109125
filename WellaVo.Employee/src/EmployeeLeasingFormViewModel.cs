/*
 * Backs an edit dialog for one EmployeeLeasing record. InitModel loads the company, payment-method
 * and invoice-status lists from DbContext, maps the record's InvoiceBefore and MonthlyDelivery
 * flags to localized choice strings, and splits its lines into leasing lines and additional costs.
 * The FromDate and ThruDate setters clamp the chosen dates, write them to EditObject, and then run
 * AdjustDates and SetNextInvoiceDate, which rebuild the delivery choices and the next invoice date
 * through LeasingInvoiceCalculator. The line commands open a child FormController dialog per line
 * and rebuild both collections afterwards. SaveChanges writes the chosen strings back to the two
 * flags.
 */
namespace WellaVo.Employee
{
    using WellaVo.Data;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using Microsoft.Practices.Prism.Commands;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Data.Entity;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// MEF NonShared creation gives every import its own instance, so the state of one open dialog
    /// is never seen by another.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EmployeeLeasingFormViewModel : FormViewModelBase<EmployeeLeasing>
    {
        /// <summary>
        /// The localized texts are both the shown choices and the values compared against, so the
        /// InvoiceBefore and MonthlyDelivery flags are derived by comparing the selected string
        /// with these fields.
        /// </summary>
        private string before = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Before");
        private string after = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:After");
        private string monthly = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Monthly");
        private string standard = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Standard");

        #region Properties

        /// <summary>
        /// Filtered snapshot of EditObject.EmployeeLeasingLine holding only lines with
        /// IsAdditionalCost set; SetLines rebuilds it, and adding to it directly does not touch the
        /// entity.
        /// </summary>
        private ObservableCollection<EmployeeLeasingLine> additionalCosts;
        public ObservableCollection<EmployeeLeasingLine> AdditionalCosts
        {
            get { return additionalCosts; }
            set
            {
                if (object.Equals(additionalCosts, value)) return;
                additionalCosts = value;
                OnPropertyChanged("AdditionalCosts");
            }
        }

        /// <summary>
        /// Filtered snapshot of the lines without IsAdditionalCost; it is rebuilt by SetLines in
        /// the same way.
        /// </summary>
        private ObservableCollection<EmployeeLeasingLine> leasingLines;
        public ObservableCollection<EmployeeLeasingLine> LeasingLines
        {
            get { return leasingLines; }
            set
            {
                if (object.Equals(leasingLines, value)) return;
                leasingLines = value;
                OnPropertyChanged("LeasingLines");
            }
        }

        private ObservableCollection<Company> companies;
        public ObservableCollection<Company> Companies
        {
            get { return companies; }
            set
            {
                if (object.Equals(companies, value)) return;
                companies = value;
                OnPropertyChanged("Companies");
            }
        }

        private ObservableCollection<Category> invoiceStatus;
        public ObservableCollection<Category> InvoiceStatus
        {
            get { return invoiceStatus; }
            set
            {
                if (object.Equals(invoiceStatus, value)) return;
                invoiceStatus = value;
                OnPropertyChanged("InvoiceStatus");
            }
        }

        private ObservableCollection<Category> paymentMethod;
        public ObservableCollection<Category> PaymentMethod
        {
            get { return paymentMethod; }
            set
            {
                if (object.Equals(paymentMethod, value)) return;
                paymentMethod = value;
                OnPropertyChanged("PaymentMethod");
            }
        }

        /// <summary>
        /// Filled in InitModel with the localized before and after texts only.
        /// </summary>
        ObservableCollection<string> issueInvoiceList = new ObservableCollection<string>();
        public ObservableCollection<string> IssueInvoiceList
        {
            get { return issueInvoiceList; }
            set
            {
                if (object.Equals(issueInvoiceList, value)) return;
                issueInvoiceList = value;
                OnPropertyChanged("IssueInvoiceList");
            }
        }

        /// <summary>
        /// Rebuilt by SetTimeOfDeliveryList each time the dates change, so its contents depend on
        /// the current date range.
        /// </summary>
        ObservableCollection<string> timeOfDeliveryList = new ObservableCollection<string>();
        public ObservableCollection<string> TimeOfDeliveryList
        {
            get { return timeOfDeliveryList; }
            set
            {
                if (object.Equals(timeOfDeliveryList, value)) return;
                timeOfDeliveryList = value;
                OnPropertyChanged("TimeOfDeliveryList");
            }
        }

        /// <summary>
        /// Read-only pass-through to the entity; SetNextInvoiceDate raises its change notification
        /// after a recalculation.
        /// </summary>
        public DateTime? DisplayNextInvoiceDate
        {
            get
            {
                return EditObject.DisplayNextInvoiceDate;
            }
        }

        private string issueInvoice;
        public string IssueInvoice
        {
            get
            {
                return issueInvoice;
            }
            set
            {
                // A null or whitespace value is ignored, so the selection cannot be cleared from
                // the view.
                if (string.Equals(issueInvoice, value, StringComparison.Ordinal))
                {
                    return;
                }
                if (!string.IsNullOrWhiteSpace(value))
                {
                    SetProperty(ref issueInvoice, value);
                    // Case-insensitive match against the localized before text; every other
                    // non-blank value means invoicing after.
                    EditObject.InvoiceBefore = string.Compare(issueInvoice, before, true) == 0;
                    // The stored date is cleared first; SetNextInvoiceDate fills it again unless
                    // FromDate equals ThruDate, in which case it stays null.
                    EditObject.NextInvoiceDate = null;
                    SetNextInvoiceDate();
                }
            }
        }

        private string timeOfDelivery;
        public string TimeOfDelivery
        {
            get
            {
                return timeOfDelivery;
            }
            set
            {
                if (string.Equals(timeOfDelivery, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Also ignores a value that differs only in letter case, so only a real change of
                // choice reaches the flag update.
                if (string.Compare(timeOfDelivery, value, true) == 0)
                {
                    return;
                }

                SetProperty(ref timeOfDelivery, value);
                // Only an exact, case-sensitive match with the monthly text sets MonthlyDelivery;
                // null or the standard text clears it.
                EditObject.MonthlyDelivery = string.Compare(timeOfDelivery, monthly) == 0;
                // Calls the calculator directly rather than SetNextInvoiceDate, so the equal-dates
                // rule and the forced-date handling there are not applied on this path.
                LeasingInvoiceCalculator.SetNextInvoiceDate(EditObject, false);
            }
        }

        private EmployeeLeasingLine selectedAdditionalCostLine;
        public EmployeeLeasingLine SelectedAdditionalCostLine
        {
            get { return selectedAdditionalCostLine; }
            set
            {
                // Raising CanExecuteChanged lets the view re-enable or disable the update and
                // delete commands, whose predicates test this selection for null.
                if (object.Equals(selectedAdditionalCostLine, value)) return;
                SetProperty(ref selectedAdditionalCostLine, value);
                UpdateAdditionalCostCommand.RaiseCanExecuteChanged();
                DeleteAdditionalCostCommand.RaiseCanExecuteChanged();
            }
        }

        private EmployeeLeasingLine selectedLine;
        public EmployeeLeasingLine SelectedLine
        {
            get { return selectedLine; }
            set
            {
                if (object.Equals(selectedLine, value)) return;
                SetProperty(ref selectedLine, value);
                UpdateLeasingLineCommand.RaiseCanExecuteChanged();
                DeleteLeasingLineCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The start date is locked once the record is completed or has been invoiced.
        /// </summary>
        public bool EnableFromDate
        {
            get
            {
                return !EditObject.Completed && !EditObject.InvoiceDate.HasValue;
            }
        }

        public bool EnableThruDate
        {
            get
            {
                return !EditObject.Completed;
            }
        }

        /// <summary>
        /// The getter reads the entity, but the setter compares against this backing field, which
        /// starts at the default DateTime, so the first assignment in InitModel always runs the
        /// full setter.
        /// </summary>
        private DateTime fromDate;
        public DateTime FromDate
        {
            get
            {
                return EditObject.FromDate;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(fromDate, value))
                {
                    return;
                }

                if (!EditObject.InvoiceDate.HasValue)
                {
                    EditObject.NextInvoiceDate = null;
                }

                // New records cannot start before the current month. For example, on a new record
                // entered on the 20th, a chosen date in an earlier month becomes the 1st of this
                // month, while the 10th of this month is kept. Edits and future dates are kept as
                // chosen. startOfTheMonth must already be set, which InitModel does first.
                if (DataAction != DataAction.New || value > DateTime.Today)
                {
                    SetProperty(ref fromDate, value);
                }
                else
                {
                    if (value < startOfTheMonth)
                    {
                        SetProperty(ref fromDate, startOfTheMonth);
                    }
                    else
                    {
                        SetProperty(ref fromDate, value);
                    }
                }

                // Keeps the range at least one day long. This goes through the ThruDate setter
                // while EditObject.FromDate still holds the old start, because the new value is
                // stored only on the next step.
                if (ThruDate <= fromDate)
                {
                    ThruDate = fromDate.AddDays(1);
                }

                EditObject.FromDate = fromDate;
                AdjustDates();
                SetNextInvoiceDate();
                // ThruDate may have been moved by the step above or by AdjustDates, so the view is
                // told to reread it.
                OnPropertyChanged(() => ThruDate);
            }
        }

        private DateTime thruDate;
        public DateTime ThruDate
        {
            get
            {
                return EditObject.ThruDate;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(thruDate, value))
                {
                    return;
                }

                // An end date before the stored start date is dropped silently, and the view keeps
                // showing the entity's value.
                if (EditObject.FromDate > value)
                {
                    return;
                }

                // The end date may not fall before the next invoice date. For example, if the
                // calculator returns the 1st of March and the user picks the 20th of February,
                // ThruDate becomes the last day of February. With no calculated date, FromDate is
                // the floor.
                var nextInvoiceDate = LeasingInvoiceCalculator.GetNextInvoiceDate(EditObject, false);
                if (!nextInvoiceDate.HasValue)
                {
                    nextInvoiceDate = EditObject.FromDate;
                }

                if (nextInvoiceDate.HasValue)
                {
                    if (value < nextInvoiceDate)
                    {
                        SetProperty(ref thruDate, nextInvoiceDate.Value.AddDays(-1));
                    }
                    else
                    {
                        SetProperty(ref thruDate, value);
                    }
                }
                else
                {
                    SetProperty(ref thruDate, value);
                }

                // Writes the clamped value to the entity, then recomputes the delivery choices and
                // the invoice date as FromDate does.
                EditObject.ThruDate = thruDate;
                AdjustDates();
                SetNextInvoiceDate();
                OnPropertyChanged(() => ThruDate);
            }
        }

        /// <summary>
        /// First day of the current month, captured once in InitModel and used as the earliest
        /// start for new records.
        /// </summary>
        private DateTime startOfTheMonth;
        private DateTime selectableDateStart;
        /// <summary>
        /// Earliest date offered for selection; it is set only by InitModel, according to the
        /// record's invoicing state.
        /// </summary>
        public DateTime SelectableDateStart
        {
            get
            {
                return selectableDateStart;
            }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(selectableDateStart, value))
                {
                    return;
                }
                selectableDateStart = value;
                OnPropertyChanged("SelectableDateStart");
            }
        }

        private string currencyCode;
        /// <summary>
        /// Code of the master company's currency, loaded once in InitModel.
        /// </summary>
        public string CurrencyCode
        {
            get
            {
                return currencyCode;
            }
            set
            {
                if (string.Equals(currencyCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                currencyCode = value;
                OnPropertyChanged("CurrencyCode");
            }
        }

        private DelegateCommand<string> addLeasingLineCommand;
        /// <summary>
        /// The string parameter of each line command is parsed by GetParam: "True" targets
        /// additional costs and anything else targets leasing lines.
        /// </summary>
        public DelegateCommand<string> AddLeasingLineCommand
        {
            get
            {
                return addLeasingLineCommand;
            }
            set
            {
                if (object.Equals(addLeasingLineCommand, value))
                {
                    return;
                }
                addLeasingLineCommand = value;
                OnPropertyChanged("AddLeasingLineCommand");
            }
        }

        private DelegateCommand<string> updateLeasingLineCommand;
        public DelegateCommand<string> UpdateLeasingLineCommand
        {
            get
            {
                return updateLeasingLineCommand;
            }
            set
            {
                if (object.Equals(updateLeasingLineCommand, value))
                {
                    return;
                }
                updateLeasingLineCommand = value;
                OnPropertyChanged("UpdateLeasingLineCommand");
            }
        }

        private DelegateCommand<string> deleteLeasingLineCommand;
        public DelegateCommand<string> DeleteLeasingLineCommand
        {
            get
            {
                return deleteLeasingLineCommand;
            }
            set
            {
                if (object.Equals(deleteLeasingLineCommand, value))
                {
                    return;
                }
                deleteLeasingLineCommand = value;
                OnPropertyChanged("DeleteLeasingLineCommand");
            }
        }

        private DelegateCommand<string> addAdditionalCostCommand;
        public DelegateCommand<string> AddAdditionalCostCommand
        {
            get
            {
                return addAdditionalCostCommand;
            }
            set
            {
                if (object.Equals(addAdditionalCostCommand, value))
                {
                    return;
                }
                addAdditionalCostCommand = value;
                OnPropertyChanged("AddAdditionalCostCommand");
            }
        }

        private DelegateCommand<string> updateAdditionalCostCommand;
        public DelegateCommand<string> UpdateAdditionalCostCommand
        {
            get
            {
                return updateAdditionalCostCommand;
            }
            set
            {
                if (object.Equals(updateAdditionalCostCommand, value))
                {
                    return;
                }
                updateAdditionalCostCommand = value;
                OnPropertyChanged("UpdateAdditionalCostCommand");
            }
        }

        private DelegateCommand<string> deleteAdditionalCostCommand;
        public DelegateCommand<string> DeleteAdditionalCostCommand
        {
            get
            {
                return deleteAdditionalCostCommand;
            }
            set
            {
                if (object.Equals(deleteAdditionalCostCommand, value))
                {
                    return;
                }
                deleteAdditionalCostCommand = value;
                OnPropertyChanged("DeleteAdditionalCostCommand");
            }
        }

        #endregion

        /// <summary>
        /// The order of steps matters. startOfTheMonth must exist before FromDate is assigned, and
        /// the commands must exist before any selection setter runs, because those setters call
        /// RaiseCanExecuteChanged on them.
        /// </summary>
        public override void InitModel()
        {
            startOfTheMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            IsDetail = true;
            DialogResult = false;

            AddLeasingLineCommand = new DelegateCommand<string>(OnAddLeasingLineCommand);
            UpdateLeasingLineCommand = new DelegateCommand<string>(OnUpdateLeasingLineCommand, x => SelectedLine != null);
            DeleteLeasingLineCommand = new DelegateCommand<string>(OnDeleteLeasingLineCommand, x => SelectedLine != null);

            // The additional-cost commands reuse the leasing-line handlers; only the command
            // parameter and the selection used in the predicates differ.
            AddAdditionalCostCommand = new DelegateCommand<string>(OnAddLeasingLineCommand);
            UpdateAdditionalCostCommand = new DelegateCommand<string>(OnUpdateLeasingLineCommand, x => SelectedAdditionalCostLine != null);
            DeleteAdditionalCostCommand = new DelegateCommand<string>(OnDeleteLeasingLineCommand, x => SelectedAdditionalCostLine != null);

            CurrencyCode = DbContext.GetMasterCompanyCurrency().Code;

            var master = DbContext.GetCurrentCompany();
            // Offers only active companies other than the current one that are clients or care
            // recipients, sorted by name; ToList runs the query once here.
            Companies = new ObservableCollection<Company>(DbContext.Company.Where(x => x.Id != master.Id && x.IsActive && (x.IsClient || x.IsCareRecipient)).OrderBy(x => x.Name).ToList());

            PaymentMethod = CategoryEnums.GetCategoryTypeItems(DbContext, CategoryTypeEnum.PaymentMethod);
            // Drops the None, CreditCard and Cash payment methods from the loaded category list.
            PaymentMethod = new ObservableCollection<Category>(PaymentMethod.Where(x => x.No != (Int32)PaymentMethodEnum.None && x.No != (Int32)PaymentMethodEnum.CreditCard && x.No != (Int32)PaymentMethodEnum.Cash));

            InvoiceStatus = CategoryEnums.GetCategoryTypeItems(DbContext, CategoryTypeEnum.InvoiceStatus);
            // Narrows invoice statuses to Open and Closed only.
            InvoiceStatus = new ObservableCollection<Category>(InvoiceStatus.Where(x => x.No == (Int32)InvoiceStatusEnum.Open || x.No == (Int32)InvoiceStatusEnum.Closed).ToList());

            IssueInvoiceList.Add(before);
            IssueInvoiceList.Add(after);
            // The backing field is set directly, which skips the setter's clearing and
            // recalculation of the next invoice date while loading; OnPropertyChanged then
            // refreshes the binding.
            if (EditObject.InvoiceBefore)
            {
                issueInvoice = before;
            }
            else
            {
                issueInvoice = after;
            }
            OnPropertyChanged(() => IssueInvoice);

            // Goes through the setter, so it also sets MonthlyDelivery and runs the calculator.
            // Because it runs before FromDate, AdjustDates later finds a non-empty value and only
            // rebuilds the list.
            if (EditObject.MonthlyDelivery)
            {
                TimeOfDelivery = monthly;
            }
            else
            {
                TimeOfDelivery = standard;
            }

            LeasingLines = new ObservableCollection<EmployeeLeasingLine>(EditObject.EmployeeLeasingLine.Where(x => !x.IsAdditionalCost));
            AdditionalCosts = new ObservableCollection<EmployeeLeasingLine>(EditObject.EmployeeLeasingLine.Where(x => x.IsAdditionalCost));

            // Reassigns the entity's own date to trigger the setter's clamping, ThruDate fix-up,
            // delivery-list rebuild and next-invoice calculation.
            FromDate = EditObject.FromDate;
            // New or not yet invoiced records may start from the 1st of this month. For an
            // invoiced record being edited, the floor is the invoice date when invoicing after, or
            // the day before the next invoice date, or the day before the invoice date, when
            // invoicing before. Other actions leave the default.
            if (DataAction == DataAction.New || !EditObject.InvoiceDate.HasValue)
            {
                SelectableDateStart = startOfTheMonth;
            }
            else if (DataAction == DataAction.Edit)
            {
                if (EditObject.InvoiceDate.HasValue)
                {
                    if (!EditObject.InvoiceBefore)
                    {
                        SelectableDateStart = EditObject.InvoiceDate.Value;
                    }
                    else
                    {
                        if (EditObject.NextInvoiceDate.HasValue)
                        {
                            SelectableDateStart = EditObject.NextInvoiceDate.Value.AddDays(-1);
                        }
                        else
                        {
                            SelectableDateStart = EditObject.InvoiceDate.Value.AddDays(-1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Assigns new collection instances, which drops the current selection; each caller
        /// restores it afterwards.
        /// </summary>
        private void SetLines()
        {
            LeasingLines = new ObservableCollection<EmployeeLeasingLine>(EditObject.EmployeeLeasingLine.Where(x => !x.IsAdditionalCost));
            AdditionalCosts = new ObservableCollection<EmployeeLeasingLine>(EditObject.EmployeeLeasingLine.Where(x => x.IsAdditionalCost));
        }

        private void OnDeleteLeasingLineCommand(string isAdditionalCost)
        {
            // A missing or unparseable parameter gives false, so the command acts on SelectedLine.
            var isAcString = GetParam(isAdditionalCost);
            var line = isAcString ? SelectedAdditionalCostLine : SelectedLine;
            var controller = new FormController<EmployeeLeasingLine, EmployeeLeasingLineForm>(line, DataAction.Delete, DbContext);
            // The line is removed from the DbContext set only when the delete dialog confirms. On
            // cancel, the same line is reselected.
            if (controller.ShowDialog())
            {
                DbContext.EmployeeLeasingLine.Remove(line);
                SetLines();
            }
            else
            {
                if (!isAcString)
                {
                    SelectedLine = line;
                }
                else
                {
                    SelectedAdditionalCostLine = line;
                }
            }
        }

        private void OnUpdateLeasingLineCommand(string isAdditionalCost)
        {
            var isAcString = GetParam(isAdditionalCost);
            var line = isAcString ? SelectedAdditionalCostLine : SelectedLine;
            // The dialog edits the selected line in place. The collections are rebuilt only on OK,
            // but the selection is reassigned either way.
            var controller = new FormController<EmployeeLeasingLine, EmployeeLeasingLineForm>(line, DataAction.Edit, DbContext);
            if (controller.ShowDialog())
            {
                SetLines();
            }
            if (!isAcString)
            {
                SelectedLine = line;
            }
            else
            {
                SelectedAdditionalCostLine = line;
            }
        }

        private void OnAddLeasingLineCommand(string isAdditionalCost)
        {
            var isAc = GetParam(isAdditionalCost);
            // The new line is linked to the record by both navigation and Id, but it is added to
            // the entity collection and DbContext only if the dialog returns true, so a cancelled
            // line is never attached.
            var line = new EmployeeLeasingLine() { EmployeeLeasing = EditObject, EmployeeLeasingId = EditObject.Id, IsAdditionalCost = isAc };

            var previousSelection = isAc ? SelectedAdditionalCostLine : SelectedLine;
            var controller = new FormController<EmployeeLeasingLine, EmployeeLeasingLineForm>(line, DataAction.New, DbContext);
            var result = controller.ShowDialog();
            if (result == true)
            {
                EditObject.EmployeeLeasingLine.Add(line);
                DbContext.EmployeeLeasingLine.Add(line);
                SetLines();
            }
            // Restores whatever was selected before the dialog opened, not the new line.
            if (!isAc)
            {
                SelectedLine = previousSelection;
            }
            else
            {
                SelectedAdditionalCostLine = previousSelection;
            }
        }

        private bool GetParam(string param)
        {
            // Boolean.TryParse is case-insensitive and leaves false on null or any other text, so
            // only "true" in some casing returns true.
            Boolean.TryParse(param, out var b);
            return b;
        }

        public override void SaveChanges()
        {
            // Only sets DialogResult and the two flags from the chosen strings, comparing
            // case-insensitively; nothing is written to DbContext here.
            DialogResult = true;
            EditObject.InvoiceBefore = string.Compare(IssueInvoice, before, true) == 0;
            EditObject.MonthlyDelivery = string.Compare(TimeOfDelivery, monthly, true) == 0;
        }

        protected void SetNextInvoiceDate()
        {
            // A range with equal start and end gets no next invoice date, and the method returns
            // without notifying DisplayNextInvoiceDate.
            if (FromDate == ThruDate)
            {
                EditObject.NextInvoiceDate = null;
                return;
            }
            LeasingInvoiceCalculator.SetNextInvoiceDate(EditObject, false);
            // A calculated date already in the past is replaced by today through
            // ForcedInvoiceDate, for new records and for edited records not yet invoiced. For
            // example, a new record starting on the 1st and created on the 15th, with a next date
            // of the 1st, is forced to the 15th. A null date compares as false and forces nothing.
            if ((DataAction == DataAction.New && EditObject.NextInvoiceDate < DateTime.Today) ||
                (DataAction == DataAction.Edit && EditObject.InvoiceDate == null && EditObject.NextInvoiceDate < DateTime.Today))
            {
                EditObject.ForcedInvoiceDate = DateTime.Today;
            }
            OnPropertyChanged(() => DisplayNextInvoiceDate);
        }

        protected override bool IsModelValid()
        {
            // Besides Entity Framework validation of the record, at least one line of either kind
            // is required.
            if (!DbContext.Entry(EditObject).GetValidationResult().IsValid || EditObject.EmployeeLeasingLine == null || EditObject.EmployeeLeasingLine.Count <= 0)
            {
                return false;
            }
            return true;
        }

        private void SetTimeOfDeliveryList(bool addBoth)
        {
            TimeOfDeliveryList.Clear();
            // The monthly option is offered only when the range covers a full month; standard is
            // always offered.
            if (addBoth)
            {
                TimeOfDeliveryList.Add(monthly);
            }
            TimeOfDeliveryList.Add(standard);
            OnPropertyChanged(() => TimeOfDeliveryList);
        }

        private void AdjustDates()
        {
            var hasFullMonth = HasFullMonthFromDayOne();

            SetTimeOfDeliveryList(hasFullMonth);
            // Only an empty choice is filled in, with monthly for a full-month range and standard
            // otherwise; an existing choice is left as is.
            if (string.IsNullOrWhiteSpace(TimeOfDelivery))
            {
                TimeOfDelivery = hasFullMonth ? monthly : standard;
                OnPropertyChanged(() => TimeOfDelivery);
            }
        }

        private bool HasFullMonthFromDayOne()
        {
            // Within one month, the range counts as full only from the 1st to the month's last
            // day. For example, 1 April to 30 April is true and 1 April to 29 April is false.
            if (FromDate.Year == ThruDate.Year && FromDate.Month == ThruDate.Month && FromDate.Day == 1 &&
                DateTime.DaysInMonth(FromDate.Year, FromDate.Month) == ThruDate.Day)
            {
                return true;
            }
            if (FromDate.Year == ThruDate.Year && FromDate.Month == ThruDate.Month && FromDate.Day == 1 &&
                DateTime.DaysInMonth(FromDate.Year, FromDate.Month) != ThruDate.Day)
            {
                return false;
            }
            // Shorter than one month from the start, for example 15 January to 10 February, is
            // never full.
            if (FromDate.AddMonths(1) > ThruDate)
            {
                return false;
            }
            // Starting on the 1st and lasting at least one month is full.
            if (FromDate.Day == 1 && FromDate.AddMonths(1) <= ThruDate)
            {
                return true;
            }

            var i = FromDate;
            // Steps day by day until the month changes, leaving i on the 1st of the month after
            // FromDate.
            for (var month = i.Month; i.Month == month; i = i.AddDays(1)) ;

            // This is the number of days in ThruDate's month. If ThruDate lies in the month after
            // the start but before its last day, the result is false. For example, 15 January to
            // 20 February is false, 15 January to 28 February in a non-leap year is true, and 15
            // January to 10 March is true.
            var fromDateLastDay = DateTime.DaysInMonth(ThruDate.Year, ThruDate.Month);
            if (i.Month == ThruDate.Month && ThruDate.Day < fromDateLastDay)
            {
                return false;
            }

            return true;
        }
    }
}
