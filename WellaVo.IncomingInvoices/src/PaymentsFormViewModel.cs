/*
 * Holds the dialog state for adding, editing or deleting a payment against an incoming invoice.
 * InitModel takes the invoice from Parameters[0], creates a new payment for Add, and sums the
 * invoice's other payments. It also fills the lookup lists and defaults empty IBANs from main bank
 * accounts. Setting Amount checks the resulting total against the invoice total and sets
 * ErrorAmount and the tooltip. IsModelValid rejects the payment while ErrorAmount is set.
 * SaveChanges stages an Add or Remove on the shared context and sets DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.IncomingInvoices
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PaymentsFormViewModel : FormViewModelBase<IncomingInvoicePayments>
    {
        /// <summary>
        /// The invoice being paid, set in InitModel; IsAmountValid relies on it.
        /// </summary>
        private IncomingInvoice incomingInvoice;
        /// <summary>
        /// The invoice's other payments, excluding the one being edited.
        /// </summary>
        private List<IncomingInvoicePayments> payments = new List<IncomingInvoicePayments>();
        /// <summary>
        /// Holds the last value written through Amount. The setter compares against this field,
        /// which starts at zero, rather than against EditObject.
        /// </summary>
        private decimal amount;
        /// <summary>
        /// Sum of the other payments' amounts, computed once in InitModel.
        /// </summary>
        private decimal paymentsSum;

        private string invalidAmountErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidAmount");
        private string equalIbans = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EqualIbans");
        #region Constructor

        public PaymentsFormViewModel()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// All currencies in the database, offered for selection.
        /// </summary>
        private List<Currency> currency;
        public List<Currency> Currency
        {
            get { return currency; }
            set
            {
                if (Equals(currency, value)) return;
                currency = value;
                OnPropertyChanged(nameof(Currency));
            }
        }

        private ObservableCollection<Category> typeOfPayment;
        public ObservableCollection<Category> TypeOfPayment
        {
            get { return typeOfPayment; }
            set
            {
                if (Equals(typeOfPayment, value)) return;
                typeOfPayment = value;
                OnPropertyChanged(nameof(TypeOfPayment));
            }
        }

        private ObservableCollection<Category> paymentStatus;
        public ObservableCollection<Category> PaymentStatus
        {
            get { return paymentStatus; }
            set
            {
                if (Equals(paymentStatus, value)) return;
                paymentStatus = value;
                OnPropertyChanged(nameof(PaymentStatus));
            }
        }

        /// <summary>
        /// True when the last entered amount puts the invoice's payment total out of range;
        /// IsModelValid returns false while it is set.
        /// </summary>
        private bool errorAmount;
        public bool ErrorAmount
        {
            get { return errorAmount; }
            set
            {
                if (this.errorAmount == value) return;
                this.errorAmount = value;
                OnPropertyChanged(nameof(ErrorAmount));
            }
        }

        /// <summary>
        /// Holds the localized invalid-amount text while ErrorAmount is true, and null otherwise.
        /// </summary>
        private string amountToolTipMessage;
        public string AmountToolTipMessage
        {
            get { return amountToolTipMessage; }
            set
            {
                if (string.Equals(amountToolTipMessage, value, StringComparison.Ordinal)) return;
                this.amountToolTipMessage = value;
                this.OnPropertyChanged(nameof(AmountToolTipMessage));
            }
        }



        public decimal Amount
        {
            get { return this.EditObject.Amount; }
            set
            {
                if (amount != value)
                {
                    SetProperty(ref amount, value, nameof(Amount));
                    EditObject.Amount = amount;
                    // For example, with other payments summing to 500 against a total of 1000,
                    // entering 600 sets ErrorAmount to true.
                    ErrorAmount = !IsAmountValid();
                    AmountToolTipMessage = this.ErrorAmount ? this.invalidAmountErrorMessage : null;
                }
            }
        }

        #endregion

        #region Override Methods
      
        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // A direct cast, so a first parameter that is not an IncomingInvoice throws
            // InvalidCastException.
            this.incomingInvoice = (IncomingInvoice)Parameters[0];
            if (DataAction == DataAction.Add)
            {
                // A new payment defaults to the current time and the invoice's currency.
                EditObject = new IncomingInvoicePayments()
                {
                    PaymentDate = DateTime.Now,
                    CurrencyId = this.incomingInvoice.CurrencyId,
                    Currency = this.incomingInvoice.Currency,

                };
                EditObject.IncomingInvoice = this.incomingInvoice;
                EditObject.IncomingInvoiceId = EditObject.IncomingInvoice.Id;
            }

            // Loads this invoice's saved payments into Local. The filter below then also sees
            // payments that are tracked but not yet saved.
            this.DbContext.IncomingInvoicePayments.Where(x => x.IncomingInvoiceId == this.incomingInvoice.Id).Load();
            // A new payment still has Id 0, so it is told apart by UniqueIdentifier, compared
            // case-insensitively; an existing payment is told apart by Id.
            if (this.EditObject.Id == 0)
            {
                this.payments = this.DbContext.IncomingInvoicePayments.Local.Where(x => x.IncomingInvoiceId == this.incomingInvoice.Id && !x.UniqueIdentifier.Equals(EditObject.UniqueIdentifier, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            else
            {
                this.payments = this.DbContext.IncomingInvoicePayments.Local.Where(x => x.IncomingInvoiceId == this.incomingInvoice.Id && x.Id != EditObject.Id).ToList();
            }
            // For example, other payments of 300 and 200 give 500.
            this.paymentsSum = this.payments.Sum(x => x.Amount);
            this.Currency = this.DbContext.Currency.ToList();
            this.PaymentStatus = CategoryEnums.GetCategoryTypeItems(this.DbContext, CategoryTypeEnum.IncomingInvoicePaymentStatus);
            this.TypeOfPayment = CategoryEnums.GetCategoryTypeItems(this.DbContext, CategoryTypeEnum.IncomingInvoicePaymentTypeOfPayment);
            // Falls back to the invoice's currency when an edited payment has none.
            if (EditObject.Currency == null)
            {
                this.EditObject.CurrencyId = this.incomingInvoice.CurrencyId;
                this.EditObject.Currency = this.incomingInvoice.Currency;
            }

            //Default payment IBANs
            if (string.IsNullOrWhiteSpace(EditObject.IbanReceiver))
            {
                // The receiver IBAN defaults to the invoice issuer's main bank account; it is left
                // empty if the issuer has none.
                var receiverCompanyBankAccount = DbContext.CompanyBankAccount.FirstOrDefault(x => x.CompanyId == incomingInvoice.IssuerId && x.IsMain);
                if (receiverCompanyBankAccount != null)
                    EditObject.IbanReceiver = receiverCompanyBankAccount.Iban;
            }

            if (string.IsNullOrWhiteSpace(EditObject.IbanPayee))
            {
                var currentCompany = DbContext.GetCurrentCompany();
                // The payee IBAN defaults to the current company's main bank account.
                var payeeCompanyBankAccount = DbContext.CompanyBankAccount.FirstOrDefault(x => x.CompanyId == currentCompany.Id && x.IsMain);
                if (payeeCompanyBankAccount != null)
                    EditObject.IbanPayee = payeeCompanyBankAccount.Iban;
            }
        }

        public override void SaveChanges()
        {
            // Other actions add or remove nothing here; only DialogResult is set.
            switch (DataAction)
            {
                case DataAction.Add:
                    this.DbContext.IncomingInvoicePayments.Add(this.EditObject);
                    break;
                case DataAction.Delete:
                    this.DbContext.IncomingInvoicePayments.Remove(this.EditObject);
                    break;
            }

            DialogResult = true;
        }
        protected override bool IsModelValid()
        {
            // ErrorAmount is recomputed only when Amount is set, so this check reflects the last
            // entered value.
            if (this.errorAmount)
            {
               return false;
            }
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }
        private bool IsAmountValid()
        {
            // The total must be above zero and no more than TotalAmountForex. With a total of 1000
            // and others at 500, entering 400 gives 900, which is valid; entering 600 gives 1100,
            // which is invalid; entering -500 gives 0, which is invalid.
            var sum = this.paymentsSum + this.EditObject.Amount;
            return sum <= this.incomingInvoice.TotalAmountForex && sum > decimal.Zero;
        }
        #endregion
    }

}
