/*
 * Backs a dialog for a company's finance settings, which works in one of two modes chosen by
 * IsReadOnly. In edit mode, InitModel binds EditObject as CurrentRecord, takes the company id from
 * Parameters[0], and draws creditor or debitor numbers from the number series according to the
 * company's roles. In read-only mode, it loads the company's finance versions ordered by FromDate
 * and wires previous/next commands that move Position and CurrentRecord through them. On save,
 * UpdateFinance stores the edit as a version starting today and closes the open one. IsModelValid
 * first checks the billing email, then entity validation.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data;
using System;
using System.Windows;
using WellaVo.Data.NumberSeries;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    /// <summary>
    /// CompanyFinance ViewModel Base Class
    /// </summary>
    public abstract class CompanyFinanceFormViewModelBase : FormViewModelBase<CompanyFinance>
    {
        #region Fields

        protected Category invoiceDelivery;
        protected int position;
        protected List<CompanyFinance> financeHistory;
        /// <summary>
        /// Set in InitModel from the company id before that id is overwritten, so a record arriving
        /// with id 0 counts as new.
        /// </summary>
        protected bool isNewObject;
        /// <summary>
        /// Resolved from the localized resources once, when the instance is created.
        /// </summary>
        protected string invoiceDeliveryMethodRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceDeliveryMethodRequiredNotificationMessage");

        #endregion


        #region Enumerable

        /// <summary>
        /// Reads CurrentRecord, so both the CurrentRecord setter and the EnableCreditNotes setter
        /// raise this property.
        /// </summary>
        public bool IsEnableCreditNoteDeliveryMethod => CurrentRecord.CreditNoteSystem && !IsReadOnly;

        private ObservableCollection<Category> invoiceDeliveryMethods;

        /// <summary>
        /// Read once, so the combo box finds the stored method again when the form's bindings read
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

        #endregion

        #region Propertys

        private DelegateCommand prevRecordCommand;
        public DelegateCommand PrevRecordCommand
        {
            get { return prevRecordCommand; }
            set
            {
                if (Equals(prevRecordCommand, value)) return;
                prevRecordCommand = value;
                OnPropertyChanged(() => PrevRecordCommand);
            }
        }

        private DelegateCommand nextRecordCommand;
        public DelegateCommand NextRecordCommand
        {
            get { return nextRecordCommand; }
            set
            {
                if (Equals(nextRecordCommand, value)) return;
                nextRecordCommand = value;
                OnPropertyChanged(() => NextRecordCommand);
            }
        }

        private List<PaymentTerms> paymentTerms;
        public List<PaymentTerms> PaymentTerms
        {
            get { return paymentTerms; }
            set
            {
                if (Equals(paymentTerms, value)) return;
                paymentTerms = value;
                OnPropertyChanged(() => PaymentTerms);
            }
        }

        public int Position
        {
            get { return position; }
            set
            {
                if (position == value) return;
                SetProperty(ref position, value);
                // Both commands are created only in InitModel's read-only branch, so Position must
                // not change before they exist. Each move re-evaluates whether the previous and
                // next buttons are enabled.
                PrevRecordCommand.RaiseCanExecuteChanged();
                NextRecordCommand.RaiseCanExecuteChanged();
            }
        }

        private CompanyFinance currentRecord;
        public CompanyFinance CurrentRecord
        {
            get { return currentRecord; }
            set
            {
                if (Equals(currentRecord, value)) return;
                currentRecord = value;
                OnPropertyChanged(() => IsEnableCreditNoteDeliveryMethod);
                OnPropertyChanged(() => CurrentRecord);
            }
        }

        private ObservableCollection<Currency> currency;
        public ObservableCollection<Currency> Currency
        {
            get { return currency; }
            set
            {
                if (Equals(currency, value)) return;
                currency = value;
                OnPropertyChanged(() => Currency);
            }
        }

        private ObservableCollection<Category> discountTypes;
        public ObservableCollection<Category> DiscountTypes
        {
            get { return discountTypes; }
            set
            {
                if (Equals(discountTypes, value)) return;
                discountTypes = value;
                OnPropertyChanged(() => DiscountTypes);
            }
        }

        /// <summary>
        /// CustomerRatings returns this same array instance.
        /// </summary>
        public readonly string[] Ratings = new[] { "A", "B", "C" };
        public string[] CustomerRatings => Ratings;

        private Currency masterCompanyCurrency;
        public Currency MasterCompanyCurrency
        {
            get { return masterCompanyCurrency; }
            set
            {
                if (Equals(masterCompanyCurrency, value)) return;
                masterCompanyCurrency = value;
                OnPropertyChanged(() => MasterCompanyCurrency);
            }
        }

        #endregion

        #region FormViewModelBase Members

        public override void SaveChanges()
        {
         
            // The dialog result is true even in read-only mode; only the editable case writes a
            // finance version.
            DialogResult = true;
            if (!IsReadOnly)
                UpdateFinance();
        }

        public override void InitModel()
        {
            // The Email delivery category, which CheckForRequiredEmail compares against
            // EditObject; that check therefore needs InitModel to have run first.
            invoiceDelivery = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceDeliveryMethod, (int)InvoiceDeliveryEnum.Email);
            IsDetail = true;
            DialogResult = false;
            // Read before CompanyId is overwritten from Parameters below.
            isNewObject = EditObject.CompanyId == 0;
            
            DbContext.PaymentTerms.Load();
            // Payment terms are copied into a plain list, while Currency binds the context's Local
            // collection itself.
            PaymentTerms = DbContext.PaymentTerms.Local.ToList();

            DbContext.Currency.Load();
            Currency = DbContext.Currency.Local;

            if (!IsReadOnly)
            {
                CurrentRecord = EditObject;
                // Parameters[0] is expected to hold the company id as a boxed int; the cast throws
                // if it holds anything else.
                CurrentRecord.CompanyId = (int)Parameters[0];

                // Set the creditor number if it is required.
                if (CurrentRecord.Company != null)
                    if (CurrentRecord.Company.IsCareGiver || CurrentRecord.Company.IsSupplier)
                        if (string.IsNullOrWhiteSpace(CurrentRecord.CreditorNo))
                            CurrentRecord.CreditorNo = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "CreditorNo", true);

                // Set the debitor number if it is required.
                if (CurrentRecord.Company != null)
                    if (CurrentRecord.Company.IsCareRecipient || CurrentRecord.Company.IsClient)
                        if (string.IsNullOrWhiteSpace(CurrentRecord.DebitorNo))
                            CurrentRecord.DebitorNo = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "DebitorNo", true);
            }
            else        //For History Invoice
            {
                DbContext.CompanyFinance.Load();
                // All finance rows are loaded, then filtered in memory to this company with the
                // oldest FromDate first, so the last index holds the newest version.
                financeHistory = new List<CompanyFinance>(DbContext.CompanyFinance.Local.Where(x => x.CompanyId == (int)Parameters[0]).OrderBy(x => x.FromDate));
                // The commands are created before Position is set because the Position setter
                // raises CanExecuteChanged on them.
                PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
                NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < financeHistory.Count - 1);
                // Opens on the newest version; with no history the edited object is shown instead.
                Position = financeHistory.Count - 1;
                // Example: three versions give Position 2, with Next disabled and Prev enabled. No
                // versions give Position -1, which disables both commands, and EditObject is shown
                // instead.
                CurrentRecord = financeHistory.Count > 0 ? financeHistory[Position] : EditObject;
            }

            MasterCompanyCurrency = DbContext.GetMasterCompanyCurrency();
            DiscountTypes = EnumConstants.DiscountTypes;

        }

        public override void CheckForMandatoryData()
        {
            // Tests only whether any invoice delivery categories exist at all, not which one the
            // record has selected.
            if (!InvoiceDeliveryMethod.Any())
                NotificationMessages.Add(invoiceDeliveryMethodRequiredNotificationMessage);
        }

        #endregion

        #region Custom Methods and Properties

        private decimal accountingSaldo;
        public decimal AccountingSaldo
        {
            get { return accountingSaldo; }
            set
            {
                if (Equals(accountingSaldo, value)) return;
                accountingSaldo = value;
                OnPropertyChanged(() => AccountingSaldo);
            }
        }


        /// <summary>
        /// To Update the customer finance
        /// </summary>
        protected void UpdateFinance()
        {
            // Returns without creating a version when the entity has no tracked changes and
            // DataAction is BeforeSave.
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged
                && DataAction == DataAction.BeforeSave)
                return;

            // The previous FromDate is kept to check whether this version is already stored. The
            // edit itself becomes an open-ended version starting today.
            var fromDate = EditObject.FromDate;
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;

            // Only when no stored row for the company has the previous FromDate is EditObject
            // added as a new row. If one matches, nothing is added or closed here.
            if (DbContext.CompanyFinance.ToList().Find(x => x.CompanyId == EditObject.CompanyId
                                                        && x.FromDate == fromDate) == null)
            {
                DbContext.CompanyFinance.Add(EditObject);

                // close old one
                var oldCompanyFinance = DbContext.CompanyFinance.ToList().Find(x => x.CompanyId == EditObject.CompanyId && !x.ThruDate.HasValue);
                // An open row found for the company is ended on the day before today, so it stops
                // right before the new version begins.
                if (oldCompanyFinance != null)
                    oldCompanyFinance.ThruDate = DateTime.Today.AddDays(-1);
            }
        }

        protected override bool IsModelValid()
        {
            // A missing billing email under email delivery fails the model before entity
            // validation runs. CheckForRequiredEmail has already shown its own alert in that case.
            if (CheckForRequiredEmail())
                return false;

            if (DbContext.Entry(EditObject).GetValidationResult().IsValid)
                return true;

            var errorMessage = GetNotificationErrorMessage();

            // The alert under the InvalidData key is closed first, and a new one with the same key
            // then shows the current errors.
            NotificationService.CloseAlert("InvalidData");
            NotificationService.ShowNotification(errorMessage, "NotificationInvalidData", "InvalidData");

            return false;

        }

        /// <summary>
        /// Go To Next Page
        /// </summary>
        protected virtual void OnNextRecordCommand()
        {
            // Returns at the last index; otherwise it moves one version forward in FromDate order.
            if (Position >= financeHistory.Count - 1) return;
            Position++;
            CurrentRecord = financeHistory[Position];
        }

        /// <summary>
        /// Go To Previous Page
        /// </summary>
        protected virtual void OnPrevRecordCommand()
        {
            // Returns at index 0; otherwise it moves one version back in FromDate order.
            if (Position <= 0) return;
            Position--;
            CurrentRecord = financeHistory[Position];
        }

        /// <summary>
        /// To check Email is empty when invoice delivery method is email
        /// </summary>
        /// <returns></returns>
        public bool CheckForRequiredEmail()
        {
            // Example: delivery set to the Email category with a blank or whitespace BillingEmail
            // shows the localized alert and returns true, which IsModelValid treats as invalid.
            if (EditObject.InvoiceDeliveryMethod == invoiceDelivery.Id && string.IsNullOrWhiteSpace(EditObject.BillingEmail))
            {  
                Infrastructure.MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EmailIsRequired"));               
                return true;
            }           

            return false;

        }
        #endregion

    }
}
