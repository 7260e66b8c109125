/*
 * Runs an invoice editing form. It loads or builds an Invoice and its lines, exposes bound
 * properties, keeps the invoice number in step with status, payment method and date, and saves the
 * result. InitModel must run first: it sets EditObject, fills InvoiceLines, records the original
 * number, date, status and payment method that later numbering decisions compare against, and
 * enables Calculable only after the initial property writes. The status, payment-method and date
 * setters call ChangeInvoiceNoByDate or the number-series helper for a series named by
 * GetNrSeriesEntityName, and a failed lookup rolls the change back and blocks saving. SaveChanges
 * takes a row lock in the Setup table around StoreInvoice, while reminders and a recurrence
 * schedule share the same DbContext.
 */
namespace WellaVo.Sales
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using Data;
    using Data.Models;
    using Data.NumberSeries;
    using WellaVo.Infrastructure;
    using WellaVo.Infrastructure.Converters;
    using WellaVo.Infrastructure.MessageService;
    using WellaVo.Resources.Localization;
    using Microsoft.Practices.Prism.Commands;
    using Omu.ValueInjecter;
    using Telerik.Windows.Controls;
    using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
    using Category = WellaVo.Data.Models.Category;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// NonShared makes MEF create a separate instance for every import, so each open form keeps its
    /// own EditObject, line list and number snapshots.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class InvoiceFormViewModel : GridModel<Invoice, InvoiceLine, InvoiceLineVM>, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// These three names select the number series passed to NumberSeriesDatabaseHelper: one for
        /// cash or card invoices past draft, one for other invoices past draft, and one for drafts.
        /// </summary>
        private const string InvoiceCashPaymentText = "InvoiceCashPayment";

        private const string InvoiceText = "Invoice";

        private const string InvoiceDraftNoText = "InvoiceDraftNo";

        private decimal? amountPaid;

        private DateTime? paymentDueDate;

        private string invoiceTitle;

        private string editObjectNo;

        private string reminderErrorText;

        /// <summary>
        /// Number captured at the end of InitModel. It is restored when the status goes back to
        /// draft or when nothing that decides the number has changed.
        /// </summary>
        private string oldInvoiceNo;

        private DateTime editObjectDate;

        private bool reverseCharge;

        private bool differentialTaxation;

        private bool isBuyerInitialize;

        private bool enableEditAfterPrint;

        /// <summary>
        /// Chooses between date-aware numbering through ChangeInvoiceNoByDate and a direct series
        /// lookup in the payment-method and status setters.
        /// </summary>
        private bool dateCheckNumerSeries;

        /// <summary>
        /// Backs IsNumberSeriesCorrect, which CanExecuteSaveCommand returns, so a false value keeps
        /// the save command disabled.
        /// </summary>
        private bool isNumberSeriesCorrect;

        private bool isDocumentDateReadOnly;

        private int? buyerId;

        private int? invoiceDeliveredBy;

        private CompanyFinance buyerFinanceInfo;

        private CompanyContact sellerContactInfo;

        private CompanyContact buyerContactInfo;

        private InvoiceGridController invoiceGridControler;

        private ObservableCollection<InvoiceLineVM> invoiceLines;

        private ICommand remindCommand;

        private bool isControlReadOnly;

        private ObservableCollection<Category> eventStatus;

        private Category selectedCategory;

        private ObservableCollection<Category> statuses;

        private ObservableCollection<Category> invoiceDeliveryMethods;

        /// <summary>
        /// Starts true. The StartDate setter clears it for a past date to schedule a revert, then
        /// sets it back at once.
        /// </summary>
        private bool isDateUpdate = true;

        private bool activateSchedule;

        private int periodOccurance;

        private bool activeScheduleEnabled;

        private InvoiceRecurrence invoiceRecurrence;

        private Category selectedPaymentMethod;

        /// <summary>
        /// Status as loaded. The InvoiceStatusId setter and StoreInvoice compare it with the
        /// current status to detect a move out of draft.
        /// </summary>
        private int oldInvoiceStatusId;

        /// <summary>
        /// Set at the start of InitModel. The setters and GetNrSeriesEntityName read its Id, so
        /// they must not run before InitModel.
        /// </summary>
        private Category invoiceStatusDraft;

        /// <summary>
        /// Both messages are resolved once, when the instance is built, and CheckForMandatoryData
        /// adds them to NotificationMessages.
        /// </summary>
        private string buyersRequiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:BuyersRequiredNotificationMessage");

        private string paymentMethodsRequiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PaymentMethodsRequiredNotificationMessage");

        /// <summary>
        /// Snapshot of the loaded date, payment method and status.
        /// AreInvoiceNumberDependeciesChanged and ChangeInvoiceNoByDate use it to decide whether a
        /// fresh number is needed.
        /// </summary>
        private DateTime originalDate;

        private Nullable<int> originalPaymentMethodId;

        private int originalInvoiceStatusId;

        /// <summary>
        /// Date held before the last accepted change to EditObjectDate, so a failed renumbering can
        /// put it back.
        /// </summary>
        private DateTime previousDate;

        public bool IsNumberSeriesCorrect
        {
            get
            {
                return this.isNumberSeriesCorrect;
            }

            set
            {
                if (this.isNumberSeriesCorrect == value)
                {
                    return;
                }

                // SaveCommand is cast to DelegateCommand so its bound button re-queries
                // CanExecuteSaveCommand whenever this flag changes.
                SetProperty(ref this.isNumberSeriesCorrect, value);
                (SaveCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        public Category SelectedPaymentMethod
        {
            get
            {
                return this.selectedPaymentMethod;
            }

            set
            {
                if (object.Equals(this.selectedPaymentMethod, value))
                {
                    return;
                }

                // A null selection is ignored, so clearing the combo box leaves the stored method
                // and number as they are.
                if (value == null)
                {
                    return;
                }

                // Runs before renumbering. For cash or card on a printed or booked invoice that
                // was loaded as draft, it also forces the date to today through EditObjectDate.
                SetReadOnlyDate(value.Id, EditObject.InvoiceStatusId);

                // The number is recomputed only when the new method differs from
                // EditObject.PaymentMethodId. This setter itself never writes that id;
                // PaymentMethodId does.
                if (this.EditObject.PaymentMethodId != value.Id)
                {
                    if (dateCheckNumerSeries)
                    {
                        string tempNo = ChangeInvoiceNoByDate(value.Id, EditObject.InvoiceStatusId, EditObject.Date);
                        // An empty result means the date-based lookup failed and
                        // ChangeInvoiceNoByDate has already shown an alert. Returning early
                        // rejects the selection without touching the field.
                        if (string.IsNullOrEmpty(tempNo))
                        {
                            return;
                        }

                        EditObject.No = tempNo;
                    }
                    else
                    {
                        // Example: with status printed and value cash or credit card, the number
                        // comes from InvoiceCashPayment; with any other method, from Invoice. A
                        // draft or unset status restores the number held at load.
                        if (InvoiceStatusId > 0 && InvoiceStatusId != invoiceStatusDraft.Id &&
                            (value.Id == EnumConstants.CashPaymentMethod.Id || value.Id == EnumConstants.CreditCardPaymentMethod.Id))
                        {
                            EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, InvoiceCashPaymentText, true);
                        }
                        else if (InvoiceStatusId > 0 && InvoiceStatusId != invoiceStatusDraft.Id)
                        {
                            EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, InvoiceText, true);
                        }
                        else
                        {
                            EditObject.No = oldInvoiceNo;
                        }

                        IsNumberSeriesCorrect = true;
                    }
                }
                OnPropertyChanged(() => IsDocumentDateReadOnly);
                SetProperty(ref this.selectedPaymentMethod, value);
                // Mirrors the possibly new EditObject.No into the bound number, which also
                // refreshes the title.
                this.EditObjectNo = EditObject.No;
            }
        }

        public bool IsDocumentDateReadOnly
        {
            get
            {
                return this.isDocumentDateReadOnly;
            }

            set
            {
                if (this.isDocumentDateReadOnly == value)
                {
                    return;
                }

                this.isDocumentDateReadOnly = value;
                this.RaisePropertyChanged("IsDocumentDateReadOnly");
            }
        }

        public int? PaymentMethodId
        {
            get
            {
                return this.EditObject.PaymentMethodId;
            }

            set
            {
                if (PaymentMethodId == value)
                {
                    return;
                }

                // A null value is not stored, but the change is still raised, so the control
                // rebinds to the id that EditObject keeps.
                if (value.HasValue)
                {
                    this.EditObject.PaymentMethodId = value.Value;
                }

                this.RaisePropertyChanged("PaymentMethodId");
            }
        }

        public string ReminderErrorText
        {
            get
            {
                return this.reminderErrorText;
            }

            set
            {
                if (string.Equals(this.reminderErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref this.reminderErrorText, value);
            }
        }

        public string ReminderText
        {
            get
            {
                // Resolved from the localization resources on every read, so it follows the
                // current UI culture.
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Reminder", (IValueConverter)null, null);
            }
        }

        public bool IsReminderEnabled
        {
            get
            {
                // Evaluated on each read. EnableReminder also sets ReminderErrorText, so reading
                // this property updates the message shown beside it.
                return this.EnableReminder();
            }
        }

        public InvoiceGridController InvoiceGridControler
        {
            get
            {
                return this.invoiceGridControler;
            }

            set
            {
                if (object.Equals(this.invoiceGridControler, value))
                {
                    return;
                }

                this.invoiceGridControler = value;
                this.RaisePropertyChanged("InvoiceGridControler");
            }
        }

        public string InvoiceTitle
        {
            get
            {
                return this.invoiceTitle;
            }

            set
            {
                if (string.Equals(this.invoiceTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref this.invoiceTitle, value);
            }
        }

        public string EditObjectNo
        {
            get
            {
                return this.editObjectNo;
            }

            set
            {
                if (string.Equals(this.editObjectNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The title and EditObject.No follow the bound value. SetTitle reads this
                // property, so it must be called after SetProperty.
                SetProperty(ref this.editObjectNo, value);
                this.SetTitle();
                this.EditObject.No = this.editObjectNo;
            }
        }

        public DateTime EditObjectDate
        {
            get
            {
                return this.editObjectDate;
            }

            set
            {
                if (this.editObjectDate.Equals(value))
                {
                    return;
                }

                // HasError and the current IsNumberSeriesCorrect are captured first, so a failed
                // renumbering below can restore the save state as it was.
                this.HasError = false;
                var tempNrCheck = this.isNumberSeriesCorrect;
                // Only today or earlier is stored. A future date is dropped, and the checks below
                // then run against the previous stored date.
                if (value.Date <= DateTime.Today)
                {
                    previousDate = editObjectDate;
                    SetProperty(ref this.editObjectDate, value);
                    this.EditObject.Date = this.editObjectDate;
                }

                // Example: with date-based numbering on, moving a non-cancelled invoice from today
                // to three days ago asks ChangeInvoiceNoByDate for a number valid on that earlier
                // date.
                if (value < DateTime.Today && this.dateCheckNumerSeries &&
                    this.EditObject.InvoiceStatusId != EnumConstants.InvoiceCancelledStatus.Id)
                {
                    string tempNo = ChangeInvoiceNoByDate(EditObject.PaymentMethodId, EditObject.InvoiceStatusId, value);
                    // On failure the date is returned to previousDate in both the field and the
                    // entity, and the flag is restored before returning, so the title is not
                    // rebuilt.
                    if (string.IsNullOrEmpty(tempNo))
                    {
                        this.SetProperty(ref editObjectDate, previousDate);
                        this.EditObject.Date = previousDate;
                        this.IsNumberSeriesCorrect = tempNrCheck;
                        return;
                    }

                    EditObjectNo = tempNo;
                    OnPropertyChanged(() => EditObjectNo);
                }
                else if (previousDate != DateTime.Today && editObjectDate == DateTime.Today)
                {
                    var numSeriesResult = ChangeInvoiceNoByDate(EditObject.PaymentMethodId, EditObject.InvoiceStatusId, editObjectDate);
                    EditObjectNo = numSeriesResult;
                }

                this.SetTitle();
            }
        }

        /// <summary>
        /// Read once, so the combo box finds the chosen method again when the form's bindings read
        /// the list anew.
        /// </summary>
        public ObservableCollection<Category> InvoiceDeliveryMethod
        {
            get
            {
                if (this.invoiceDeliveryMethods == null)
                {
                    this.invoiceDeliveryMethods = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.InvoiceDeliveryMethod);
                }

                return this.invoiceDeliveryMethods;
            }
        }

        public ObservableCollection<InvoiceLineVM> InvoiceLines
        {
            get
            {
                return this.invoiceLines;
            }

            set
            {
                if (object.Equals(this.invoiceLines, value))
                {
                    return;
                }

                this.invoiceLines = value;
                this.RaisePropertyChanged("InvoiceLines");
            }
        }

        public ICommand RemindCommand
        {
            get
            {
                return this.remindCommand;
            }

            set
            {
                if (object.Equals(this.remindCommand, value))
                {
                    return;
                }

                this.remindCommand = value;
                this.RaisePropertyChanged("RemindCommand");
            }
        }

        public ObservableCollection<Item> ItemList
        {
            get
            {
                // Each read runs the query again. Local holds every Item the context tracks, so it
                // can also include items that other code has loaded.
                this.DbContext.Item.Where(x => !x.IsSystem).Load();
                return this.DbContext.Item.Local;
            }
        }

        public ObservableCollection<VatRate> VatRateList
        {
            get
            {
                // The VatRate, PaymentTerms and MeasureUnit lists also load on every read and
                // return the context's tracked Local collection, not a copy.
                this.DbContext.VatRate.Load();
                return this.DbContext.VatRate.Local;
            }
        }

        public DateTime? PaymentDueDate
        {
            get
            {
                return this.EditObject.PaymentDueDate;
            }

            set
            {
                if (DateTime.Equals(this.EditObject.PaymentDueDate, value))
                {
                    return;
                }

                // Writes the entity, then re-checks any pending reminder, because a due date moved
                // into the future or onto today can invalidate or revive it.
                SetProperty(ref this.paymentDueDate, value);
                this.EditObject.PaymentDueDate = value;
                this.UpdateReminder();

                OnPropertyChanged(() => this.IsReminderEnabled);
            }
        }

        public decimal? AmountPaid
        {
            get
            {
                return this.EditObject.AmountPaid;
            }

            set
            {
                if (decimal.Equals(this.EditObject.AmountPaid, value))
                {
                    return;
                }

                SetProperty(ref this.amountPaid, value);
                // A cleared field is stored as zero on the entity, because EditObject.AmountPaid
                // is read back through the getter.
                this.EditObject.AmountPaid = value.HasValue ? value.Value : decimal.Zero;
            }
        }

        public string AmountDue
        {
            get
            {
                // Formats the entity's AmountDue with FormatCurrencyValue on each read, so the
                // bound text follows the invoice currency.
                return this.FormatCurrencyValue(this.EditObject.AmountDue);
            }
        }

        public ObservableCollection<PaymentTerms> PaymentTermsList
        {
            get
            {
                this.DbContext.PaymentTerms.Load();
                return this.DbContext.PaymentTerms.Local;
            }
        }

        public bool ReverseCharge
        {
            get
            {
                return this.reverseCharge;
            }

            set
            {
                if (this.reverseCharge == value)
                {
                    return;
                }

                // Reverse charge and differential taxation exclude each other. Setting this true
                // clears DifferentialTaxation, whose setter recalculates again, but its own check
                // then finds the value false, so the two setters never loop.
                SetProperty(ref this.reverseCharge, value);
                this.EditObject.ReverseCharge = this.reverseCharge;
                // Calculable is false while InitModel restores the saved flags, so loading an
                // invoice does not recompute its stored totals.
                if (this.Calculable)
                {
                    this.EditObject.Calculate(this.GetInvoiceLines());
                }

                if (this.DifferentialTaxation && value)
                {
                    this.DifferentialTaxation = false;
                }
            }
        }

        public bool DifferentialTaxation
        {
            get
            {
                return this.differentialTaxation;
            }

            set
            {
                if (this.differentialTaxation == value)
                {
                    return;
                }

                // Example: with ReverseCharge on, setting this true stores it, recalculates, then
                // turns ReverseCharge off, which triggers one more recalculation without the
                // reverse charge.
                SetProperty(ref this.differentialTaxation, value);
                this.EditObject.DifferentialTaxation = value;
                if (this.Calculable)
                {
                    this.EditObject.Calculate(this.GetInvoiceLines());
                }

                if (this.ReverseCharge && value)
                {
                    this.ReverseCharge = false;
                }
            }
        }

        public ObservableCollection<MeasureUnit> MeasureUnitList
        {
            get
            {
                this.DbContext.MeasureUnit.Load();
                return this.DbContext.MeasureUnit.Local;
            }
        }

        public ObservableCollection<Company> BuyerList
        {
            get
            {
                return this.GetBuyerList();
            }
        }

        private ObservableCollection<Company> GetBuyerList()
        {
            List<Company> companies = null;
            // New invoices list active companies other than the seller. When editing, the current
            // buyer is also kept, even if inactive, so the saved choice stays selectable.
            if (this.DataAction == DataAction.Create)
            {
                companies = this.DbContext.Company.Where(x => x.IsActive && x.Id != this.EditObject.SellerId).ToList();
            }
            else
            {
                // && binds tighter than ||, so a company passes if it is active and not the
                // seller, or if it is the current buyer.
                companies = this.DbContext.Company.Where(x => x.IsActive && x.Id != this.EditObject.SellerId || x.Id == this.EditObject.BuyerId).ToList();
            }

            return new ObservableCollection<Company>(companies);
        }

        public ObservableCollection<Category> PaymentMethodList
        {
            get
            {
                return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.PaymentMethod);
            }
        }

        public ObservableCollection<Category> InvoiceStatusList
        {
            get
            {
                // The category filters apply in order, each narrowing the previous result by
                // category No.
                var categories = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.InvoiceStatus);
                // Category No 4 is removed when creating, and when updating an invoice whose
                // status name is not "Cancelled", compared case-insensitively.
                if (this.DataAction == DataAction.Create ||
                    (this.DataAction == DataAction.Update
                    && string.Compare(this.EditObject.InvoiceStatus.Name, "Cancelled", true) != 0))
                {
                    categories = new System.Collections.ObjectModel.ObservableCollection<WellaVo.Data.Models.Category>(categories.Where(x => x.No != 4));
                }

                // Example: for a printed invoice that is not cancelled, No 4 is removed first, so
                // only No 2 survives this filter. A booked invoice then keeps No 2 and 3 of
                // whatever is left.
                if (this.IsPrinted)
                {
                    categories = new System.Collections.ObjectModel.ObservableCollection<WellaVo.Data.Models.Category>(categories.Where(i => i.No == 4 || i.No == 2));
                }

                if (this.IsBooked)
                {
                    categories = new System.Collections.ObjectModel.ObservableCollection<WellaVo.Data.Models.Category>(categories.Where(s => s.No == 2 || s.No == 3));
                }

                return categories;
            }
        }

        public int? InvoiceStatusId
        {
            get
            {
                return this.EditObject.InvoiceStatusId;
            }

            set
            {
                if (InvoiceStatusId == value)
                {
                    return;
                }

                // A null value only raises the change, so the bound control reverts to the
                // entity's stored status.
                this.HasError = false;

                if (!value.HasValue)
                {
                    this.RaisePropertyChanged("InvoiceStatusId");
                    return;
                }

                // The read-only date rule runs before the status is stored, and it may reset the
                // date to today for cash or card invoices.
                this.SetReadOnlyDate(this.EditObject.PaymentMethodId, value.Value);
                // Kept so the date-based branch can restore the previous status if no number can
                // be found.
                int oldValue = this.EditObject.InvoiceStatusId;
                this.EditObject.InvoiceStatusId = value.Value;

                if (!dateCheckNumerSeries)
                {
                    string nrSeries = InvoiceText;
                    // oldInvoiceStatusId is the status at load. Leaving draft draws a number from
                    // InvoiceCashPayment for cash or card, and from Invoice otherwise.
                    if (oldInvoiceStatusId == invoiceStatusDraft.Id && EditObject.InvoiceStatusId != invoiceStatusDraft.Id)
                    {
                        if (this.EditObject.PaymentMethodId == EnumConstants.CashPaymentMethod.Id ||
                            this.EditObject.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                        {
                            nrSeries = InvoiceCashPaymentText;
                        }

                        try
                        {
                            EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, nrSeries, true);
                        }
                        catch (Exception ex)
                        {
                            // A failed lookup marks the form in error and shows the exception, but
                            // the new status stays on the entity.
                            HasError = true;
                            MessageService.ShowErrorBox(ex);
                        }
                    }
                    else if (this.EditObject.InvoiceStatusId == invoiceStatusDraft.Id)
                    {
                        this.EditObject.No = oldInvoiceNo;
                    }
                }
                else
                {
                    try
                    {
                        // The lookup runs after the new status is already on the entity, so
                        // ChangeInvoiceNoByDate sees it both as a parameter and on EditObject.
                        var tempNo = ChangeInvoiceNoByDate(EditObject.PaymentMethodId, value.Value, this.EditObject.Date);
                        if (string.IsNullOrEmpty(tempNo))
                        {
                            // The revert is queued on the dispatcher so it runs after the current
                            // binding update completes. It then restores the previous status,
                            // re-enables saving and tells the view to re-read the status.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                this.EditObject.InvoiceStatusId = oldValue;
                                this.IsNumberSeriesCorrect = true;
                                OnPropertyChanged(() => this.InvoiceStatusId);
                            }));

                            this.RaisePropertyChanged("InvoiceStatusId");
                            return;
                        }

                        this.EditObject.No = tempNo;
                    }
                    catch (Exception ex)
                    {
                        HasError = true;
                        MessageService.ShowErrorBox(ex);
                    }
                }

                // Syncs the bound number and raises every property that depends on the status,
                // including IsCanceledOnStatus for the view.
                this.EditObjectNo = this.EditObject.No;
                this.OnPropertyChanged(() => this.InvoiceStatusId);
                this.OnPropertyChanged(() => this.InvoiceStatus);
                this.OnPropertyChanged(() => this.IsCanceledOnStatus);
                this.RaisePropertyChanged("InvoiceStatusId");
            }
        }

        public string InvoiceStatus
        {
            get
            {
                // Single requires the current status to be in the filtered InvoiceStatusList. Its
                // Name is used as a resource key for the localized label.
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + this.InvoiceStatusList.Single(d => d.Id == this.EditObject.InvoiceStatusId).Name, (IValueConverter)null, null);
            }
        }

        public int? BuyerId
        {
            get
            {
                return this.buyerId;
            }

            set
            {
                if (this.buyerId == value)
                {
                    return;
                }

                SetProperty(ref this.buyerId, value);

                // An empty buyer clears the buyer, its finance data and the bottom-up flag, so
                // reminders and line pricing no longer use them.
                this.IsBuyerValid = value.HasValue ? true : false;
                if (!value.HasValue)
                {
                    this.EditObject.BuyerId = 0;
                    this.EditObject.Buyer = null;
                    this.buyerFinanceInfo = null;
                    this.EditObject.IsBottomUp = false;
                }
                else
                {
                    // Only the open finance record, the one with no ThruDate, counts.
                    // SingleOrDefault throws if a company has more than one.
                    CompanyFinance companyFinanceInfo = this.DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == this.buyerId && x.ThruDate == null);
                    if (companyFinanceInfo != null)
                    {
                        // The VAT number is the two registration parts joined with no separator.
                        // For example, "AB" and "123" give "AB123".
                        this.EditObject.BuyerVatNo = companyFinanceInfo.VatRegNo1 + companyFinanceInfo.VatRegNo2;
                    }
                    else
                    {
                        this.EditObject.BuyerVatNo = null;
                    }

                    this.EditObject.BuyerId = this.buyerId;

                    // The bottom-up flag is true only when the buyer's finance record uses the
                    // bottom-up discount type.
                    this.EditObject.IsBottomUp = companyFinanceInfo == null ? false : companyFinanceInfo.DiscountTypeId == EnumConstants.ButtomUpDiscountType.Id;

                    this.DbContext.CompanyContact.Where(x => x.CompanyId == buyerId).Load();
                    // Contacts are loaded first so the main contact can be picked from Local.
                    // EnableReminder needs that contact's email.
                    this.buyerContactInfo = this.DbContext.CompanyContact.Local.SingleOrDefault(x => x.CompanyId == this.buyerId && x.IsMainContact);

                    this.DbContext.CompanyFinance.Where(x => x.CompanyId == buyerId).Load();
                    this.buyerFinanceInfo = companyFinanceInfo;

                    if (this.buyerFinanceInfo != null)
                    {
                        // Payment terms come from the buyer's finance record. If the id no longer
                        // matches a PaymentTerms row, PaymentTermsId becomes 0.
                        if (this.buyerFinanceInfo.PaymentTermsId != null)
                        {
                            this.EditObject.PaymentTerms = this.PaymentTermsList.FirstOrDefault(x => x.Id == this.buyerFinanceInfo.PaymentTermsId);
                            this.EditObject.PaymentTermsId = this.EditObject.PaymentTerms != null ? this.EditObject.PaymentTerms.Id : 0;
                        }
                    }

                    if (this.buyerFinanceInfo != null)
                    {
                        this.InvoiceDeliveredBy = this.buyerFinanceInfo.InvoiceDeliveryMethod;
                    }

                    // isBuyerInitialize is set only at the end of InitModel, so choosing the buyer
                    // while loading does not reprice lines loaded from the database.
                    if (this.isBuyerInitialize)
                    {
                        this.CaluclateInvoice();
                    }

                    OnPropertyChanged(() => IsReminderEnabled);
                }
            }
        }

        public bool IsLocked
        {
            get
            {
                // A new invoice is never locked. Otherwise any of cancelled, printed or booked
                // locks the header.
                if (this.DataAction == DataAction.Create)
                {
                    return false;
                }
                return this.IsCanceled || this.IsPrinted || this.IsBooked;
            }
        }

        public bool AreInvoiceLinesAndNotesLocked
        {
            get
            {
                if (this.DataAction == DataAction.Create)
                {
                    return false;
                }
                // Lines and notes stay editable when the invoice is not cancelled and not booked,
                // and either not printed or the Invoice.EnableEditAfterPrint setup is true.
                if (!this.IsCanceled && (!this.IsPrinted || this.enableEditAfterPrint) && !this.IsBooked)
                {
                    return false;
                }

                return true;
            }
        }

        public bool IsCanceled
        {
            get
            {
                // Each of these status checks looks up the category id on every read and compares
                // it with the entity's current status.
                return this.EditObject.InvoiceStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Cancelled);
            }
        }

        public bool IsCanceledOnStatus => IsCanceled;

        public bool IsPrinted
        {
            get
            {
                return this.EditObject.InvoiceStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Printed);
            }
        }

        public bool IsBooked
        {
            get
            {
                return this.EditObject.InvoiceStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Booked);
            }
        }

        public string NotesText
        {
            get
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceReverseChargeWarning", (IValueConverter)null, null);
            }
        }

        private bool isBuyerValid;
        public bool IsBuyerValid
        {
            get
            {
                return this.isBuyerValid;
            }
            set
            {
                if (this.isBuyerValid == value)
                {
                    return;
                }

                this.isBuyerValid = value;
                RaisePropertyChanged("IsBuyerValid");
            }
        }

        public bool IsSendTimeEnabled
        {
            get
            {
                // The send-time control is enabled only when the buyer has finance data with a
                // known delivery method whose name is not "Email".
                if (this.buyerFinanceInfo == null)
                {
                    return false;
                }

                var invMethod = this.InvoiceDeliveryMethod.SingleOrDefault(x => x.Id == this.buyerFinanceInfo.InvoiceDeliveryMethod);
                if (invMethod == null)
                {
                    return false;
                }

                return !invMethod.Name.Equals("Email", StringComparison.OrdinalIgnoreCase);
            }
        }

        public int? InvoiceDeliveredBy
        {
            get
            {
                return this.invoiceDeliveredBy;
            }

            set
            {
                if (this.invoiceDeliveredBy == value)
                {
                    return;
                }

                SetProperty(ref this.invoiceDeliveredBy, value);
                this.EditObject.InvoiceDeliveredBy = this.invoiceDeliveredBy;
                OnPropertyChanged(() => IsSendTimeEnabled);
            }
        }

        public string Error
        {
            // No object-level error is reported; validation is per column only.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // Only the payment method and status columns forward to the entity's own
                // validation; every other column reports no error.
                switch (columnName)
                {
                    case "PaymentMethodId":
                        return this.EditObject["PaymentMethodId"];
                    case "InvoiceStatusId":
                        return this.EditObject["InvoiceStatusId"];
                }

                return null;
            }
        }

        private DateTime selectableDateEnd;
        public DateTime SelectableDateEnd
        {
            get
            {
                return this.selectableDateEnd;
            }

            set
            {
                if (this.selectableDateEnd == value)
                {
                    return;
                }
                // Set to today in InitModel. The setter raises the change only when the value
                // differs.
                this.selectableDateEnd = value;
                this.RaisePropertyChanged("SelectableDateEnd");
            }
        }

        /// <summary>
        /// Initializes the IV model.
        /// </summary>
        public override void InitModel()
        {
            this.invoiceStatusDraft = EnumConstants.InvoiceDraftStatus;
            // A missing setup row, an empty value or text that does not parse leaves editing after
            // print turned off.
            Setup enableEditAfterPrintSetup = DbContext.Setup.SingleOrDefault(x => string.Compare("Invoice.EnableEditAfterPrint", x.Name) == 0);
            if (enableEditAfterPrintSetup != null && enableEditAfterPrintSetup.Value != null)
            {
                bool.TryParse(enableEditAfterPrintSetup.Value, out this.enableEditAfterPrint);
            }

            SelectableDateEnd = DateTime.Today;
            // Calculable is false until every line and saved flag is in place, so the
            // ReverseCharge and DifferentialTaxation setters below do not recalculate totals.
            this.Calculable = false;
            this.InvoiceLines = new ObservableCollection<InvoiceLineVM>();
            if (this.DataAction == DataAction.Create)
            {
                this.EditObject = new Invoice();
                var currentEmployee = this.DbContext.GetCurrentEmployee();
                if (currentEmployee != null)
                {
                    this.EditObject.CreatedBy = currentEmployee;
                    this.EditObject.CreatedById = currentEmployee.Id;
                }

                // An int as the first parameter is a service order id. The invoice and its lines
                // are generated from that order as a draft, and BuyerId.Value requires the order
                // to carry a buyer.
                if (this.Parameters != null && this.Parameters.Length > 0 && this.Parameters[0] is int)
                {
                    int serviceOrderId = (int)this.Parameters[0];
                    ObservableCollection<InvoiceLine> invoiceLines = new ObservableCollection<InvoiceLine>();
                    GenerateDocuments.OrderToInvoice(this.EditObject, invoiceLines, this.DbContext, serviceOrderId);
                    int invoiceStatusId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, EnumConstants.InvoiceDraftStatus.No);
                    this.EditObject.InvoiceStatusId = invoiceStatusId;
                    this.FillLines(invoiceLines);
                    // Uses the setter so buyer VAT number, contacts, finance data and payment
                    // terms load exactly as if the buyer had been chosen by hand.
                    this.BuyerId = this.EditObject.BuyerId.Value;
                    this.EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, InvoiceDraftNoText, true);
                }
                else
                {
                    this.InitCreateAction();
                }
            }
            else
            {
                // Single throws if the id does not exist. Lines are ordered by LineNo so list
                // position matches LineNo - 1, which the up and down commands rely on.
                this.EditObject = this.DbContext.Invoice.Single(x => x.Id == this.EditObjectId);
                this.BuyerId = this.EditObject.BuyerId.HasValue ? this.EditObject.BuyerId.Value : 0;
                ObservableCollection<InvoiceLine> invoiceLines = new ObservableCollection<InvoiceLine>(this.DbContext.InvoiceLine.Where(x => x.InvoiceId == this.EditObject.Id).OrderBy(x => x.LineNo));
                this.FillLines(invoiceLines);
            }

            // The date is written to the field, not the setter, so loading does not trigger
            // renumbering. originalDate is the baseline for later date changes.
            this.editObjectDate = this.EditObject.Date;
            this.originalDate = this.EditObject.Date;
            this.EditObjectNo = this.EditObject.No;
            this.ReverseCharge = this.EditObject.ReverseCharge;
            this.DifferentialTaxation = this.EditObject.DifferentialTaxation;
            this.SelectedItem = null;
            this.Calculable = true;
            // Snapshots are taken after the number is final. Draft detection, restoring the number
            // and AreInvoiceNumberDependeciesChanged all compare against them.
            this.oldInvoiceNo = this.EditObject.No;
            this.originalPaymentMethodId = this.EditObject.PaymentMethodId;
            this.originalInvoiceStatusId = this.EditObject.InvoiceStatusId;
            this.oldInvoiceStatusId = this.EditObject.InvoiceStatusId;
            this.DbContext.CompanyContact.Where(x => x.CompanyId == this.EditObject.Seller.Id).Load();
            this.sellerContactInfo = this.DbContext.CompanyContact.Local.SingleOrDefault(x => x.CompanyId == this.EditObject.Seller.Id && x.IsMainContact);
            // Pending reminders are loaded into Local for UpdateReminder and EnableReminder, which
            // read the local set rather than querying.
            this.DbContext.ReminderLog.Where(x => x.InvoiceId == this.EditObject.Id && x.IsSent == false && x.IsValid == true).Load();
            this.InvoiceStatusId = this.EditObject.InvoiceStatusId;

            // The delivery method is applied only when buyer finance data exists, matching how the
            // BuyerId setter sets it.
            if (this.buyerFinanceInfo != null)
            {
                this.InvoiceDeliveredBy = this.EditObject.InvoiceDeliveredBy;
            }

            // From here on, buyer changes reprice the lines. InitSchedule comes last because it
            // reads EditObject.Id and sets schedule flags through setters.
            this.isBuyerInitialize = true;
            this.InitSchedule();

            this.OnPropertyChanged(() => this.EditObjectDate);
            this.OnPropertyChanged(() => this.IsLocked);
        }

        public override void CheckForMandatoryData()
        {
            // Each missing prerequisite adds its own message: no company that can be a buyer, or
            // no payment methods defined.
            if (!this.BuyerList.Any())
            {
                this.NotificationMessages.Add(buyersRequiredNotificationMessage);
            }

            if (!this.PaymentMethodList.Any())
            {
                this.NotificationMessages.Add(paymentMethodsRequiredNotificationMessage);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }

        public ObservableCollection<InvoiceLine> GetInvoiceLines()
        {
            ObservableCollection<InvoiceLine> lines = new ObservableCollection<InvoiceLine>();
            // Builds InvoiceLine entities from the line view models. StoreInvoice adds those with
            // Id 0 and copies the rest onto tracked rows.
            ICollectionExt.InjectFrom<InvoiceLineVM, InvoiceLine>(lines, this.InvoiceLines);
            return lines;
        }

        public override void SaveChanges()
        {
            this.HasError = false;
            // A fresh GUID identifies this save in the shared Setup row named LockId, which serves
            // as a cross-client lock.
            Guid lockGuid = Guid.NewGuid();

            try
            {
                // The update claims the lock only if the row's value is null. Example: client A
                // writes its GUID; client B's update then matches no row, its count is 0, and B
                // gets the failure alert.
                this.DbContext.Database.ExecuteSqlCommand("update Setup set value = {0} where Name = 'LockId' and Value is null", lockGuid.ToString());

                if (this.DbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = {0}", lockGuid.ToString()).FirstOrDefault() < 1)
                {
                    this.HasError = true;
                    MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceFailed", (IValueConverter)null, null));
                    return;
                }

                // All numbering and writes in StoreInvoice run while the lock is held, so two
                // clients cannot take the same number at once.
                this.StoreInvoice();
            }
            catch (Exception ex)
            {
                this.HasError = true;
                // Exceptions, including the number-series error thrown by StoreInvoice, are shown
                // here and leave HasError set.
                new ErrorBox(ex, ex.Message);
            }
            finally
            {
                // Runs on every path, including the early return. It clears the value only if it
                // still holds this GUID, so a failed attempt never releases another client's lock.
                this.DbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = {0}", lockGuid.ToString());
            }
        }

        public void StoreInvoice()
        {
            // Seller and buyer names are copied onto the invoice when empty, so the stored
            // document keeps them even if the companies are renamed later.
            if (string.IsNullOrWhiteSpace(this.EditObject.SellerName))
            {
                this.EditObject.SellerName = this.EditObject.Seller.Name;
            }

            if (string.IsNullOrWhiteSpace(this.EditObject.BuyerName))
            {
                this.EditObject.BuyerName = (this.EditObject.Buyer ?? this.DbContext.Company.Single(x => x.Id == this.EditObject.BuyerId)).Name;
            }

            ObservableCollection<InvoiceLine> lines = this.GetInvoiceLines();
            ObservableCollection<InvoiceLine> existingLines = new ObservableCollection<InvoiceLine>(this.DbContext.InvoiceLine.Where(x => x.InvoiceId == this.EditObject.Id).OrderBy(x => x.LineNo));
            // New lines, with Id 0, are added. Existing ones are copied onto the tracked rows
            // loaded for this invoice, and Single throws if a line's id is not among them.
            foreach (InvoiceLine line in lines)
            {
                if (line.Id == 0)
                {
                    this.DbContext.InvoiceLine.Add(line);
                }
                else
                {
                    StaticValueInjecter.InjectFrom(existingLines.Single(x => x.Id == line.Id), line);
                }
            }

            if (this.DataAction != DataAction.Delete)
            {
                if (this.EditObject.TotalAmount < decimal.Zero)
                {
                    this.EditObject.HasNegativeAmount = true;
                }

                if (this.DataAction == DataAction.Create)
                {
                    this.DbContext.Invoice.Add(this.EditObject);
                }

                // A saved invoice that was draft at load and is no longer draft replaces its
                // temporary number with a final one. A date before today uses the past-date
                // generator.
                bool isUseTemporaryNumber = this.oldInvoiceStatusId == EnumConstants.InvoiceDraftStatus.Id && InvoiceStatusId != EnumConstants.InvoiceDraftStatus.Id && this.EditObject.Id > 0;

                var numSeriesId = WellaVo.Infrastructure.DocumentNumberLinks.GetNrSeriesLineIdDictionary(this.DbContext);
                if (isUseTemporaryNumber)
                {
                    if (this.EditObject.Date < DateTime.Today)
                    {
                        this.EditObjectNo = DocumentNumberLinks.GenerateNumberSeriesPastDate(this.EditObject, this.DbContext, this.oldInvoiceStatusId, this.oldInvoiceNo, this.DataAction);
                    }
                    else
                    {
                        this.EditObjectNo = DocumentNumberLinks.GenerateNumberSeries(this.EditObject, this.DbContext, this.oldInvoiceStatusId, this.oldInvoiceNo, this.DataAction, numSeriesId);
                    }
                }
                else if (this.DataAction == DataAction.Create)
                {
                    // A new invoice draws its number at save time from the series chosen by
                    // payment method and status.
                    string nrSeries = this.GetNrSeriesEntityName(this.EditObject.PaymentMethodId, this.EditObject.InvoiceStatusId);

                    // Date has changed (from today) then create temp number series
                    if (this.EditObject.Date != this.originalDate)
                    {
                        Tuple<string, string> tempNoOut = NumberSeriesDatabaseHelper.GetNumberSeriesByDocDate(true, true, this.DbContext, nrSeries, this.EditObject.Date, this.EditObject, this.EditObject.PaymentMethodId, this.EditObject.InvoiceStatusId, true);
                        // A non-null first item is a resource key for an error. Saving is disabled
                        // and the localized text is thrown, so SaveChanges shows it and releases
                        // the lock.
                        if (tempNoOut.Item1 != null)
                        {
                            this.isNumberSeriesCorrect = false;
                            string errorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + tempNoOut.Item1.ToString(), (IValueConverter)null, null);
                            (this.SaveCommand as DelegateCommand).RaiseCanExecuteChanged();
                            throw new Exception(errorMessage);
                        }

                        this.EditObjectNo = tempNoOut.Item2;
                    }
                    else
                    {
                        this.EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, true, this.DbContext, nrSeries, true);
                    }
                }

                // Recurrence is attached before the base save so the schedule is written in the
                // same call.
                this.SaveReccurence();
                base.SaveChanges();

                if (this.HasError)
                {
                    return;
                }

                // The receipt check runs after the base save, so a receipt is created at most once
                // per invoice and only for cash or card invoices that are printed or booked.
                var res = DbContext.CashDeskReceipt.SingleOrDefault(x => x.InvoiceId == EditObject.Id);
                int? cashDeskReceiptId = null;

                if (InvoiceExtensions.HasSignReceipt)
                {
                    if (this.EditObject.PaymentMethodId == EnumConstants.CashPaymentMethod.Id ||
                        this.EditObject.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                    {
                        if (this.IsPrinted || this.IsBooked)
                        {
                            if (res == null)
                            {
                                cashDeskReceiptId = InvoiceExtensions.CreateReceipt(EditObject, DbContext, true);
                            }
                        }
                    }
                }

                if (ApplicationSettings.HasDocuWareRights)
                {
                    IDocuWareDocument result = this.DbContext.Invoice.Include(x => x.InvoiceStatus)
                        .Include(x => x.CurrencyDetail).Include(x => x.CreatedBy).Include(x => x.PaymentMethod)
                        .Where(x => x.Id == this.EditObject.Id).FirstOrDefault();

                    // Counts as paid in cash when nothing is due and the method is cash or credit
                    // card; this flag is passed to the upload.
                    bool isPaidInCash = this.EditObject.AmountDue == decimal.Zero &&
                        (this.EditObject.PaymentMethodId == EnumConstants.CashPaymentMethod.Id ||
                        this.EditObject.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id);

                    // Uploaded only once: at the save that takes a draft-at-load invoice to
                    // printed, and only while it has no stored document id.
                    if (DocuwareConnectionHelper.HasDocuware &&
                        IsPrinted &&
                        this.originalInvoiceStatusId == EnumConstants.InvoiceDraftStatus.Id &&
                        !EditObject.DocuwareDocumentId.HasValue)
                    {
                        UploadDocumentToDocuWare(cashDeskReceiptId, EditObject.Id, result, DocuwareFieldsType.Invoice, isPaidInCash);
                    }
                }

                // Create and update end here; the base save below runs only for a delete.
                return;
            }

            if (this.DataAction == DataAction.Delete)
            {
                this.DbContext.Invoice.Remove(this.EditObject);
            }

            base.SaveChanges();
        }

        public void CalculateLine(InvoiceLineVM line)
        {
            // With a buyer, the line is priced using the buyer's finance data and discounts;
            // without one, the line's own calculation is used.
            if (this.EditObject.BuyerId.HasValue && this.EditObject.BuyerId > 0)
            {
                line.Calculate(this.EditObject.BuyerId.Value, this.buyerFinanceInfo, this.DbContext);
            }
            else
            {
                line.Calculate();
            }
        }

        protected override void OnDownCommand()
        {
            // LineNo is 1-based and the list index is LineNo - 1, so the last line cannot move
            // down.
            if (this.SelectedItem.LineNo - 1 >= this.InvoiceLines.Count - 1)
            {
                return;
            }

            InvoiceLineVM selectedLine = this.SelectedItem;
            // Example: with [L1, S, L3] and S at LineNo 2, L3 at index 2 is removed and reinserted
            // at index 1, giving [L1, L3, S]. L3 becomes 2 and S becomes 3.
            InvoiceLineVM previousLine = this.InvoiceLines[this.SelectedItem.LineNo];

            this.InvoiceLines.RemoveAt(this.SelectedItem.LineNo);
            this.InvoiceLines.Insert(this.SelectedItem.LineNo - 1, previousLine);

            // The selection is reassigned because removing and inserting items in the bound list
            // can clear it.
            this.SelectedItem = selectedLine;
            this.InvoiceLines[this.SelectedItem.LineNo - 1].LineNo--;
            this.SelectedItem.LineNo++;

            // Focus moves to the item-number cell of the moved row, so the keyboard keeps working
            // on the same line.
            InvoiceGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(
                    InvoiceGridControler.Grid.Items[this.SelectedItem.LineNo - 1],
                    InvoiceGridControler.Grid.Columns[(int)GridColumnName.ItemNumber]);

            InvoiceGridControler.Grid.Focus();
        }

        protected override void OnUpCommand()
        {
            // The first line, LineNo 1, cannot move up.
            if (this.SelectedItem.LineNo < 2)
            {
                return;
            }

            InvoiceLineVM selectedLine = this.SelectedItem;
            // Example: with [L1, S, L3] and S at LineNo 2, index 1 holds S itself. It is removed
            // and reinserted at index 0, giving [S, L1, L3]. L1 becomes 2 and S becomes 1.
            InvoiceLineVM previousLine = this.InvoiceLines[this.SelectedItem.LineNo - 1];

            this.InvoiceLines.RemoveAt(this.SelectedItem.LineNo - 1);
            this.InvoiceLines.Insert(this.SelectedItem.LineNo - 2, previousLine);

            this.SelectedItem = selectedLine;
            this.InvoiceLines[this.SelectedItem.LineNo - 1].LineNo++;
            this.SelectedItem.LineNo--;

            InvoiceGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(
                    InvoiceGridControler.Grid.Items[this.SelectedItem.LineNo - 1],
                    InvoiceGridControler.Grid.Columns[(int)GridColumnName.ItemNumber]);

            InvoiceGridControler.Grid.Focus();
        }

        protected override void OnDeleteCommand()
        {
            bool deleteNewLine = false;
            var activeRowIndex = this.SelectedItem.LineNo - 1;

            if (this.DataAction == DataAction.Update)
            {
                // When editing, a line that came from a rendered service frees that service by
                // clearing its InvoiceId, so it can be invoiced again.
                if (SelectedItem.ServiceRenderedId != null)
                {
                    this.DbContext.ServiceRendered.Find(this.SelectedItem.ServiceRenderedId.Value).InvoiceId = null;
                }
            }

            InvoiceGridControler.DeleteRow();

            // The grid always keeps at least one line. When the last one is deleted, a blank line
            // numbered 1 is added and focus goes to its description.
            if (this.InvoiceLines.Count == 0)
            {
                var newLine = new InvoiceLineVM(this.DbContext);
                newLine.Invoice = this.EditObject;
                newLine.ItemList = this.ItemList;
                newLine.LineNo = 1;
                this.InvoiceLines.Add(newLine);
                deleteNewLine = true;
            }

            this.InvoiceGridControler.FocusColumn(activeRowIndex, deleteNewLine ? (int)GridColumnName.ItemDescription : (int)GridColumnName.ItemNumber, deleteNewLine);
        }

        protected override void OnAddCommand()
        {
            // No row is inserted while the grid reports an invalid row.
            if (this.InvoiceGridControler.HasInvalidRow())
            {
                return;
            }

            // ctrl key pressed
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) > 0)
            {
                // Holding Control passes true as InsertRow's first argument; otherwise false is
                // passed.
                this.InvoiceGridControler.InsertRow(true, false);
            }
            else
            {
                this.InvoiceGridControler.InsertRow(false, false);
            }
        }

        protected override bool IsModelValid()
        {
            // Duplicate line numbers throw rather than returning false, so the error reaches the
            // save path as an exception.
            this.CheckLineNumbers(this.InvoiceLines);

            if (!this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid)
            {
                return false;
            }

            foreach (var line in this.GetInvoiceLines())
            {
                if (!this.DbContext.Entry(line).GetValidationResult().IsValid)
                {
                    return false;
                }
            }

            // The recurrence entity is validated only when the schedule is active, because
            // SaveReccurence stores it only in that case.
            if (this.ActivateSchedule)
            {
                return this.DbContext.Entry(this.InvoiceRecurrence).GetValidationResult().IsValid;
            }

            return true;
        }

        private void SetReadOnlyDate(int paymentMethodId, int invoiceStatusId)
        {
            // Cash or card invoices that are printed or booked get a read-only date. If the
            // invoice was loaded as draft, the date is also set to today through EditObjectDate,
            // which may renumber.
            if ((paymentMethodId == EnumConstants.CashPaymentMethod.Id || paymentMethodId == EnumConstants.CreditCardPaymentMethod.Id) &&
                (invoiceStatusId == EnumConstants.InvoiceBookedStatus.Id || invoiceStatusId == EnumConstants.InvoicePrintedStatus.Id))
            {
                this.IsDocumentDateReadOnly = true;
                if (this.originalInvoiceStatusId == EnumConstants.InvoiceDraftStatus.Id)
                {
                    this.EditObjectDate = DateTime.Today;
                }

                return;
            }

            // Invoices that were draft at load, and new ones, keep an editable date; every other
            // case is read-only.
            if (this.originalInvoiceStatusId == invoiceStatusDraft.Id || this.DataAction == DataAction.Create)
            {
                this.IsDocumentDateReadOnly = false;
                return;
            }

            this.IsDocumentDateReadOnly = true;
        }

        private void InitCreateAction()
        {
            int invoiceStatusId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Draft);
            this.EditObject.InvoiceStatusId = invoiceStatusId;
            this.EditObject.Date = DateTime.Today;
            this.EditObject.DateOfPayment = DateTime.Today;
            this.EditObject.PaymentDueDate = DateTime.Today;
            this.EditObject.Seller = this.DbContext.GetCurrentCompany();
            this.EditObject.SellerId = this.EditObject.Seller.Id;
            CompanyFinance sellerFinance = null;
            try
            {
                // The seller needs exactly one open finance record. Several records throw inside
                // SingleOrDefault and none at all is caught below, and both report the same
                // localized message.
                sellerFinance = this.DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == this.EditObject.SellerId && x.ThruDate == null);
            }
            catch (Exception ex)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataInvoice", (IValueConverter)null, null), ex);
            }

            if (sellerFinance == null)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataInvoice", (IValueConverter)null, null));
            }

            this.EditObject.SellerVatNo = sellerFinance.VatRegNo1 + sellerFinance.VatRegNo2;
            this.EditObject.CurrencyDetail = this.DbContext.GetMasterCompanyCurrency();
            this.BuyerId = null;
            // A new invoice starts with a temporary number from the draft series; StoreInvoice
            // draws the real one at save time.
            this.EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, InvoiceDraftNoText, true);

            // The form opens with one empty line numbered 1 with quantity 1, copied into a view
            // model that recalculates as it is edited.
            InvoiceLine line = new InvoiceLine();
            line.LineNo = 1;
            line.Quantity = decimal.One;
            line.Invoice = this.EditObject;

            InvoiceLineVM invoiceLine = new InvoiceLineVM(this.DbContext);
            invoiceLine.InjectFrom(line);
            invoiceLine.ItemList = this.ItemList;
            invoiceLine.Calculatable = true;
            this.InvoiceLines.Add(invoiceLine);
        }

        private void CheckLineNumbers(ObservableCollection<InvoiceLineVM> lines)
        {
            List<int> lineNos = new List<int>();
            foreach (InvoiceLineVM line in lines)
            {
                // Example: line numbers 1, 2, 2 pass the first two and throw on the second 2.
                if (lineNos.Contains(line.LineNo))
                {
                    throw new ArgumentException(Strings.DuplicateLineNumber);
                }

                lineNos.Add(line.LineNo);
            }
        }

        private bool EnableReminder()
        {
            // Checks run in a fixed order and the first one that fails sets the message. An empty
            // message therefore means every check passed.
            this.ReminderErrorText = null;
            if (this.buyerContactInfo == null || this.buyerFinanceInfo == null)
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:BuyerNotSpecified", (IValueConverter)null, null);
                return false;
            }

            // Reminders need the e-mail delivery method from the delivery-method category list.
            if (this.buyerFinanceInfo.InvoiceDeliveryMethod != CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceDeliveryMethod, (int)InvoiceDeliveryEnum.Email))
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceDeliveryMethodNotEmail", (IValueConverter)null, null);
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.sellerContactInfo?.Email))
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SellerEmailNotSpecified", (IValueConverter)null, null);
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.buyerContactInfo.Email))
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:BuyerEmailNotSpecified", (IValueConverter)null, null);
                return false;
            }

            if (this.EditObject.AmountDue == decimal.Zero)
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceIsPaid", (IValueConverter)null, null);
                return false;
            }

            if (this.EditObject.PaymentDueDate == null)
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PaymentDueDateNotSpeficied", (IValueConverter)null, null);
                return false;
            }

            if (this.EditObject.PaymentDueDate > DateTime.Today)
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PaymentDueDateNotReached", (IValueConverter)null, null);
                return false;
            }

            // At most four reminders are allowed; OnRemindCommand uses the same limit.
            if (this.EditObject.ReminderNo >= 4)
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MaximumNumberOfRemindersReached", (IValueConverter)null, null);
                return false;
            }

            // Local counts every ReminderLog the context tracks and has not removed, including one
            // InsertReminder has just added, so a second reminder waits until the first is
            // handled.
            this.DbContext.ReminderLog.Where(x => x.InvoiceId == this.EditObject.Id && x.IsSent == false && x.IsValid == true).Load();
            if (DbContext.ReminderLog.Local.Count > 0)
            {
                this.ReminderErrorText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PreviousReminderNotSend", (IValueConverter)null, null);
                return false;
            }

            return true;
        }

        private void InsertReminder()
        {
            // InvoiceId is the invoice's current Id, which is 0 before a new invoice is saved.
            // UpdateReminder treats that case as a reminder it may remove outright.
            ReminderLog reminder = new ReminderLog()
            {
                InvoiceId = this.EditObject.Id,
                Invoice = this.EditObject,
                IsSent = false,
                IsValid = true,
                EntryTime = DateTime.Now
            };

            this.DbContext.ReminderLog.Add(reminder);
        }

        public void UpdateReminder()
        {
            // Only the first tracked reminder is updated; InitModel loaded the pending ones into
            // Local.
            ReminderLog reminder = this.DbContext.ReminderLog.Local.FirstOrDefault();
            if (reminder == null)
            {
                return;
            }

            // When the payment is not yet due or is fully paid, an unsaved reminder is dropped and
            // the count is lowered, while a saved, unsent one is marked invalid.
            if (this.EditObject.PaymentDueDate > DateTime.Today || this.EditObject.AmountDue == decimal.Zero)
            {
                if (reminder.InvoiceId == 0)
                {
                    this.DbContext.ReminderLog.Remove(reminder);
                    this.EditObject.ReminderNo--;
                }
                else if (!reminder.IsSent)
                {
                    reminder.IsValid = false;
                }
            }
            else if (this.EditObject.PaymentDueDate <= DateTime.Today && this.EditObject.AmountDue > decimal.Zero && !reminder.IsSent)
            {
                reminder.IsValid = true;
            }

            OnPropertyChanged(() => IsReminderEnabled);
        }

        private void SetTitle()
        {
            // Example: localized "Invoice", number "INV-7" and a date give "Invoice INV-7 / "
            // followed by the date in the current culture's short pattern.
            string invoiceTextContent = "{0} {1} / {2:d}";
            this.InvoiceTitle = string.Format(invoiceTextContent, LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Invoice", (IValueConverter)null, null), this.EditObjectNo, this.EditObjectDate);
        }

        private void OnRemindCommand()
        {
            // The counter and the new log entry move together, and only below four, so ReminderNo
            // matches the reminders queued.
            if (this.EditObject.ReminderNo < 4)
            {
                this.EditObject.ReminderNo++;
                this.InsertReminder();
            }

            OnPropertyChanged(() => IsReminderEnabled);
        }

        private string FormatCurrencyValue(decimal value)
        {
            // Formats with the current culture's currency pattern and removes its symbol. For
            // example, en-US turns 1234.5 into "$1,234.50" and then "1,234.50", and
            // CurrencyConverter's text for the invoice currency follows it.
            string result = String.Format(CultureInfo.CurrentCulture, "{0:C}", value).Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, string.Empty);

            CurrencyConverter converter = new CurrencyConverter();
            result = String.Format("{0} {1}", result, converter.Convert(this.EditObject.CurrencyDetail, typeof(string), null, CultureInfo.CurrentCulture));

            return result;
        }

        private void FillLines(ObservableCollection<InvoiceLine> invoiceLines)
        {
            foreach (InvoiceLine line in invoiceLines)
            {
                InvoiceLineVM viewLine = new InvoiceLineVM(this.DbContext);
                // Calculatable is off while values are copied in, so the line does not recalculate
                // on each injected property and keeps its stored amounts.
                viewLine.Calculatable = false;
                viewLine.ItemList = this.ItemList;
                viewLine.InjectFrom(line);
                viewLine.Calculatable = true;
                this.InvoiceLines.Add(viewLine);
            }
        }

        private string ChangeInvoiceNoByDate(int paymentMethodId, int invoiceStatusId, DateTime documentDate)
        {
            // With no payment method or status yet, the number held at load is kept.
            if (paymentMethodId == 0 || invoiceStatusId == 0)
            {
                return oldInvoiceNo;
            }

            var areDependeciesChanged = this.AreInvoiceNumberDependeciesChanged(invoiceStatusId, paymentMethodId, documentDate);
            string nrSeries = GetNrSeriesEntityName(paymentMethodId, invoiceStatusId);

            string tempNo = string.Empty;

            // A date-based number is needed only when the date is before today, the invoice is not
            // cancelled, and either the date differs from the loaded one or the series has
            // changed.
            if ((this.originalDate != documentDate || (this.originalDate == documentDate && areDependeciesChanged)) &&
                documentDate < DateTime.Today &&
                this.EditObject.InvoiceStatusId != EnumConstants.InvoiceCancelledStatus.Id)
            {
                // Is document date not today, but earlier
                Tuple<string, string> tempNoOut = NumberSeriesDatabaseHelper.GetNumberSeriesByDocDate(false, false, DbContext, nrSeries, documentDate, this.EditObject, paymentMethodId, invoiceStatusId, true);
                if (tempNoOut.Item1 != null)
                {
                    IsNumberSeriesCorrect = false;
                    // The series name is inserted into the localized error text. Returning null
                    // tells every caller to roll back its change.
                    MessageService.ShowAlertMessage(string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + tempNoOut.Item1, (IValueConverter)null, null), nrSeries));
                    return null;
                }

                tempNo = tempNoOut.Item2;

                IsNumberSeriesCorrect = true;
            }
            else
            {
                // Otherwise an unchanged series keeps the loaded number, and a changed one takes
                // the next number from the current series.
                if (!areDependeciesChanged)
                {
                    tempNo = oldInvoiceNo;
                }
                else
                {
                    tempNo = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, nrSeries, true);
                }
            }

            IsNumberSeriesCorrect = true;

            return tempNo;
        }

        private string GetNrSeriesEntityName(int paymentMethodId, int invoiceStatusId)
        {
            // Example: a draft or unset status gives InvoiceDraftNo; a non-draft cash or card
            // invoice gives InvoiceCashPayment; any other non-draft invoice gives Invoice.
            string nrSeries = InvoiceDraftNoText;
            if (invoiceStatusId > 0 && invoiceStatusId != invoiceStatusDraft.Id)
            {
                if (paymentMethodId == EnumConstants.CashPaymentMethod.Id ||
                    paymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                {
                    nrSeries = InvoiceCashPaymentText;
                    return nrSeries;
                }
            }

            if (invoiceStatusId > 0 && invoiceStatusId != invoiceStatusDraft.Id)
            {
                nrSeries = InvoiceText;
            }

            return nrSeries;
        }

        private bool CanExecuteSaveCommand()
        {
            // Mirrors IsNumberSeriesCorrect; its setter raises CanExecuteChanged on SaveCommand
            // whenever the flag changes.
            return IsNumberSeriesCorrect;
        }

        private void CaluclateInvoice()
        {
            // Queued on the dispatcher so it runs after the BuyerId setter has finished storing
            // the buyer's finance data. Each line is repriced first, then the totals are computed
            // from them.
            Application.Current.Dispatcher.InvokeAsync(new Action(() =>
            {
                foreach (InvoiceLineVM line in this.InvoiceLines)
                {
                    if (this.EditObject.BuyerId.HasValue && this.EditObject.BuyerId.Value > 0)
                    {
                        line.Calculate(this.EditObject.BuyerId.Value, this.buyerFinanceInfo, this.DbContext);
                    }
                    else
                    {
                        line.Calculate();
                    }
                }

                this.EditObject.Calculate(this.GetInvoiceLines());
            }));
        }

        private bool AreInvoiceNumberDependeciesChanged(int currentInvoiceStatusId, int currentPaymentMethodId, DateTime currentDocumentDate)
        {
            // New invoices and a missing payment method always count as changed, and so does a
            // draft whose date moved.
            if (this.DataAction == DataAction.Create || currentPaymentMethodId == 0)
            {
                return true;
            }
            else if (this.EditObject.InvoiceStatusId == this.invoiceStatusDraft.Id && currentDocumentDate != this.originalDate)
            {
                return true;
            }

            // Requires the invoice to have been loaded with a payment method. Example: loaded
            // printed with a non-cash method (series Invoice), switching to cash gives
            // InvoiceCashPayment, so the result is true.
            string originalNrSeries = GetNrSeriesEntityName(originalPaymentMethodId.Value, originalInvoiceStatusId);
            string currentNrSeries = GetNrSeriesEntityName(currentPaymentMethodId, currentInvoiceStatusId);

            if (originalNrSeries.CompareTo(currentNrSeries) != 0 || originalDate != currentDocumentDate)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Recurrence status captured at the end of InitSchedule. SaveReccurence compares it with
        /// the current status to detect a reactivation.
        /// </summary>
        private Category statusBuffer;
        public Category StatusBuffer
        {
            get
            {
                return this.statusBuffer;
            }
            set
            {
                if (object.Equals(this.statusBuffer, value))
                {
                    return;
                }

                this.statusBuffer = value;
                this.RaisePropertyChanged("StatusBuffer");
            }
        }

        public bool IsControlReadOnly
        {
            get
            {
                return this.isControlReadOnly;
            }

            set
            {
                if (this.isControlReadOnly == value)
                {
                    return;
                }

                this.isControlReadOnly = value;
                this.RaisePropertyChanged("IsControlReadOnly");
            }
        }

        public bool ActiveScheduleEnable
        {
            get
            {
                return this.activeScheduleEnabled;
            }

            set
            {
                if (this.activeScheduleEnabled == value)
                {
                    return;
                }

                this.activeScheduleEnabled = value;
                this.RaisePropertyChanged("ActiveScheduleEnable");
            }
        }

        public ObservableCollection<Category> EventStatus
        {
            get { return this.eventStatus; }
            set
            {
                if (object.Equals(this.eventStatus, value))
                {
                    return;
                }

                this.eventStatus = value;
                this.RaisePropertyChanged("EventStatus");
            }
        }

        /// <summary>
        /// Gets or sets the start date for the recurring invoice.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return this.InvoiceRecurrence.StartDate;
            }

            set
            {
                if (this.StartDate.Equals(value))
                {
                    return;
                }

                DateTime oldDate = this.InvoiceRecurrence.StartDate;

                // A past date is written to the entity first so the binding completes, then a
                // queued action restores the old date.
                if (value < DateTime.Today)
                {
                    this.isDateUpdate = false;
                }

                this.InvoiceRecurrence.StartDate = value;

                if (!this.isDateUpdate)
                {
                    this.isDateUpdate = true;
                    // The queued revert also sets PeriodOccurance to 1, whose setter shifts the
                    // date. Example: with period 3 and old start X, the result is X minus 2 days;
                    // with period 0, it is tomorrow.
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        this.InvoiceRecurrence.StartDate = oldDate;
                        this.PeriodOccurance = 1;
                        OnPropertyChanged(() => StartDate);
                    }));
                }

                this.RaisePropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Gets today's date.
        /// </summary>
        public DateTime Today
        {
            get
            {
                return DateTime.Today;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the activate schedule should be activated or not.
        /// </summary>
        public bool ActivateSchedule
        {
            get
            {
                return this.activateSchedule;
            }

            set
            {
                if (this.activateSchedule == value)
                {
                    return;
                }

                SetProperty(ref this.activateSchedule, value);

                // When turning the schedule on for a saved invoice, the status choices shrink to
                // Active, and the controls become editable if the selected status is already
                // Active.
                if (this.DataAction == DataAction.Update && this.SelectedCategory != null && value)
                {
                    if (string.Compare(this.SelectedCategory.Name, EventStatusEnum.Active.ToString(), true) == 0)
                    {
                        this.IsControlReadOnly = false;
                        this.EventStatus = new ObservableCollection<Category>(this.statuses.Where(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0).ToList());
                    }
                }

                if (this.DataAction == DataAction.Update && this.SelectedCategory != null && value)
                {
                    if (string.Compare(this.SelectedCategory.Name, EventStatusEnum.Active.ToString(), true) != 0)
                    {
                        this.EventStatus = new ObservableCollection<Category>(this.statuses.Where(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating period occurence.
        /// </summary>
        public int PeriodOccurance
        {
            get
            {
                return this.periodOccurance;
            }

            set
            {
                if (this.periodOccurance == value)
                {
                    return;
                }

                if (this.InvoiceRecurrence != null)
                {
                    // Example: going from 5 to 7 sets the start to today plus 7 days; going from 7
                    // to 4 moves the current start back by 3 days.
                    if (this.periodOccurance < value)
                    {
                        this.InvoiceRecurrence.StartDate = DateTime.Today.AddDays(value);
                    }
                    else
                    {
                        this.InvoiceRecurrence.StartDate = this.InvoiceRecurrence.StartDate.AddDays(-Math.Abs(value - this.periodOccurance));
                    }
                }

                // StartDate is raised before the stored value changes, because the start moves on
                // the recurrence entity, not in this property's own field.
                OnPropertyChanged(() => StartDate);
                SetProperty(ref this.periodOccurance, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected category.
        /// </summary>
        public Category SelectedCategory
        {
            get
            {
                return this.selectedCategory;
            }

            set
            {
                if (object.Equals(this.selectedCategory, value))
                {
                    return;
                }

                this.selectedCategory = value;
                this.RaisePropertyChanged("SelectedCategory");

                // InvoiceRecurrence must already be set by InitSchedule. New or unsaved schedules
                // always allow the checkbox.
                if (this.DataAction == DataAction.Create || this.InvoiceRecurrence.Id == 0)
                {
                    this.ActiveScheduleEnable = true;
                }
                else if (this.selectedCategory == null)
                {
                    this.ActiveScheduleEnable = true;
                    this.IsControlReadOnly = false;
                }
                else
                {
                    if (this.DataAction == DataAction.Update)
                    {
                        // Choosing a non-Active status on a saved schedule turns it off. Choosing
                        // Active keeps the controls read-only, and also locks the checkbox if the
                        // schedule is already on.
                        if (string.Compare(value.Name, EventStatusEnum.Active.ToString(), true) != 0)
                        {
                            this.ActivateSchedule = false;
                            this.ActiveScheduleEnable = true;
                        }
                        else if (!this.ActivateSchedule)
                        {
                            this.ActiveScheduleEnable = true;
                            this.IsControlReadOnly = true;
                        }
                        else
                        {
                            this.ActiveScheduleEnable = false;
                            this.IsControlReadOnly = true;
                        }
                    }
                }
            }
        }

        public InvoiceRecurrence InvoiceRecurrence
        {
            get
            {
                return this.invoiceRecurrence;
            }

            set
            {
                if (object.Equals(this.invoiceRecurrence, value))
                {
                    return;
                }

                this.invoiceRecurrence = value;
                // StartDate reads from the recurrence entity, so replacing the entity raises it as
                // well.
                this.RaisePropertyChanged("StartDate");
                this.RaisePropertyChanged("InvoiceRecurrence");
            }
        }

        protected void FilterEventStatuses()
        {
            if (this.DataAction == DataAction.Create || this.InvoiceRecurrence.Id == 0)
            {
                this.EventStatus = new ObservableCollection<Category>(this.statuses.Where(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0).ToList());
                return;
            }
            else
            {
                // A saved schedule with every event done offers Active or Finished, while one with
                // events left offers Active or Cancel. When the current count exceeds the planned
                // one, EventStatus stays as it was.
                if (this.InvoiceRecurrence.NumberOfRecurrence == this.InvoiceRecurrence.CurrentEventNumber)
                {
                    this.EventStatus = new ObservableCollection<Category>(this.statuses.Where(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0 || string.Compare(x.Name, EventStatusEnum.Finished.ToString(), true) == 0).ToList());
                    return;
                }
                else if (this.InvoiceRecurrence.NumberOfRecurrence > this.InvoiceRecurrence.CurrentEventNumber)
                {
                    this.EventStatus = new ObservableCollection<Category>(this.statuses.Where(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0 || string.Compare(x.Name, EventStatusEnum.Cancel.ToString(), true) == 0).ToList());
                    return;
                }
            }
        }

        protected void InitSchedule()
        {
            // A new recurrence starts today plus PeriodOccurance days, which is today at first
            // load, with one recurrence and a period of 1.
            this.InvoiceRecurrence = this.DbContext.InvoiceRecurrence.SingleOrDefault(x => x.InvoiceId == this.EditObject.Id);
            if (this.InvoiceRecurrence == null)
            {
                this.InvoiceRecurrence = new InvoiceRecurrence()
                {
                    StartDate = DateTime.Today.AddDays(this.PeriodOccurance),
                    NumberOfRecurrence = 1,
                    OccurancePeriod = 1,
                    InvoiceId = this.EditObject.Id,
                    Invoice = this.EditObject,
                };
            }
            else
            {
                // Goes through the setter, so a stored period above 0 also moves StartDate to
                // today plus that many days.
                this.PeriodOccurance = this.InvoiceRecurrence.OccurancePeriod;
            }

            this.statuses = CategoryEnums.GetCategoryTypeItems(this.DbContext, CategoryTypeEnum.EventStatus);
            this.FilterEventStatuses();

            if (this.InvoiceRecurrence.Id == 0)
            {
                // Requires an Active status among the loaded event statuses; First throws
                // otherwise.
                this.InvoiceRecurrence.Status = this.EventStatus.First(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0);
                this.InvoiceRecurrence.StatusId = this.EventStatus.First(x => string.Compare(x.Name, EventStatusEnum.Active.ToString(), true) == 0).Id;
                this.ActiveScheduleEnable = true;
            }
            else
            {
                // A saved schedule counts as active while fewer events have run than planned.
                this.ActivateSchedule = this.InvoiceRecurrence.CurrentEventNumber < this.InvoiceRecurrence.NumberOfRecurrence ? true : false;
            }

            this.StatusBuffer = this.InvoiceRecurrence.Status;
        }

        protected void SaveReccurence()
        {
            // Nothing is stored unless the schedule is active, so clearing the checkbox leaves an
            // existing recurrence row unchanged.
            if (!this.ActivateSchedule)
            {
                return;
            }

            if (InvoiceRecurrence.Id == 0)
            {
                InvoiceRecurrence.OccurancePeriod = this.PeriodOccurance;
                this.DbContext.InvoiceRecurrence.Add(this.InvoiceRecurrence);
            }
            else
            {
                InvoiceRecurrence.OccurancePeriod = this.PeriodOccurance;
            }

            if (this.StatusBuffer != null && !string.IsNullOrEmpty(this.InvoiceRecurrence.Status.Name))
            {
                // A saved schedule whose status was not Active at load and is Active now restarts
                // its event count from zero.
                if (string.Compare(this.StatusBuffer.Name, EventStatusEnum.Active.ToString(), true) != 0 && this.InvoiceRecurrence.Id != 0)
                {
                    if (string.Compare(this.InvoiceRecurrence.Status.Name, EventStatusEnum.Active.ToString(), true) == 0)
                    {
                        this.InvoiceRecurrence.CurrentEventNumber = 0;
                    }
                }
            }
        }
    }
}
