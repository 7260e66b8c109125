/*
 * Backs a form for an internal payment, where an account owner's account balance is spent on that
 * owner's outstanding invoices. InitModel builds or loads the Payment, and ReloadData splits the
 * debtor's invoices into an outstanding list and a list of paid links. The pay command, the
 * remove-row command, CalculateChange and OnChangeDebitor move amounts in memory on the shared
 * DbContext. They shift money between the payment's unused amount, each invoice's AmountDue and
 * AmountPaid, the account balance and the running AccountEntryAmount. SaveChanges then writes the
 * links, the payment number and, for an accepted payment, an outgoing account entry inside one
 * transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Transactions;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Payments
{
    /// <summary>
    /// Non-shared creation gives each import its own instance, so the form state below is never
    /// shared between two open forms.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InternalPaymentFormViewModel : FormViewModelBase<Payment>
    {
        private Invoice selectedInvoice;
        private PaymentLink selectedPaymentLink;
        private Company selectedAccountOwner;
        private Company wellaVo;
        private bool enableAccountOnwers;
        /// <summary>
        /// Total taken from the account in this form. It becomes the Amount of the OUT account
        /// entry on an accepted save. For a loaded payment it starts as Amount minus UnusedAmount.
        /// </summary>
        private decimal accountEntryAmount;
        private bool useAccountPayment;
        /// <summary>
        /// Link amount as it was before a grid edit. CalculateChange applies the difference to the
        /// new value and then resets this to zero.
        /// </summary>
        private decimal oldCellValue;
	    private Currency companyCurrency;
	    private ObservableCollection<Invoice> outstandingInvoices;
        private ObservableCollection<PaymentLink> invoicesPaidBy;
        private Account selectedUserAccount;
        /// <summary>
        /// Links already stored in the database (Id above zero) that were taken off the payment.
        /// They are deleted on save, and one is reused if its invoice is paid again.
        /// </summary>
        private ObservableCollection<PaymentLink> removedFromPayment = new ObservableCollection<PaymentLink>();
        private ObservableCollection<Company> accountOnwers = new ObservableCollection<Company>();
        /// <summary>
        /// Invoice numbers of the paid links, used to build the reason-for-payment text.
        /// </summary>
        private List<string> invoiceNo = new List<string>();
        private bool isEditable;
        private DelegateCommand payExecuteCommand;
        private DelegateCommand removeRowCommand;

        #region Properties

        public bool EnableAccountOnwers
        {
            get { return enableAccountOnwers; }
            set
            {
                if (enableAccountOnwers == value)
                    return;
                enableAccountOnwers = value;
                OnPropertyChanged("EnableAccountOnwers");
            }
        }

        private decimal AccountEntryAmount
        {
            get { return accountEntryAmount; }
            set
            {
                if (accountEntryAmount == value)
                    return;
                accountEntryAmount = value;
                OnPropertyChanged("AccountEntryAmount");
            }
        }

        public bool UseAccountPayment
        {
            get { return useAccountPayment; }
            set
            {
                if (useAccountPayment == value)
                    return;
                useAccountPayment = value;
                OnPropertyChanged("UseAccountPayment");
            }
        }

        public decimal OldCellValue
        {
            get { return oldCellValue; }
            set
            {
                if (oldCellValue == value)
                    return;
                oldCellValue = value;
                OnPropertyChanged("OldCellValue");
            }
        }

		public Currency CompanyCurrency
		{
			get { return companyCurrency; }
			set
			{
				if (Equals(companyCurrency, value)) 
                    return;
				companyCurrency = value;
				OnPropertyChanged("CompanyCurrency");
			}
		}

		public ObservableCollection<Invoice> OutstandingInvoices
        {
            get { return outstandingInvoices; }
            set
            {
	            if (Equals(outstandingInvoices, value))
		            return;
	            outstandingInvoices = value;
                OnPropertyChanged("OutstandingInvoices");
            }
        }

        public ObservableCollection<PaymentLink> InvoicesPaidBy
        {
            get { return invoicesPaidBy; }
            set
            {
	            if (Equals(invoicesPaidBy, value)) 
                    return;
	            invoicesPaidBy = value;
                // AcceptedEnabled depends on this collection, so it is raised along with it.
                OnPropertyChanged("AcceptedEnabled");
                OnPropertyChanged("InvoicesPaidBy");
            }
        }

        /// <summary>
        /// False in read-only mode or while no invoice is linked.
        /// </summary>
        public bool AcceptedEnabled => !IsReadOnly && InvoicesPaidBy.Count > 0;

        public string ReasonForPayment => GetReasonForPayment();

        public Company SelectedAccountOwner
        {
            // Reads the payment's Debitor rather than the backing field, which serves only the
            // equality check in the setter.
            get { return EditObject.Debitor; }            
            set
            {
                if (Equals(selectedAccountOwner, value))
                    return;

                SetProperty(ref selectedAccountOwner, value);

                EditObject.Debitor = value;
                if (value != null)
                {

                    // The old id is kept before it is overwritten, so a real change can be told
                    // apart from re-selecting the same owner, as happens when an existing payment
                    // is loaded.
                    var oldDebitor = EditObject.DebitorId;
                    EditObject.DebitorId = value.Id;
                    EditObject.DebitorName = value.Name;
                    // On a real change, the old links are undone and the new owner's account is
                    // looked up. Its whole balance becomes both Amount and UnusedAmount: a balance
                    // of 500 gives Amount 500 and UnusedAmount 500. The links are then reset.
                    if (!(oldDebitor.HasValue && value.Id == oldDebitor.Value))
                    {
                        // Must run before SelectedUserAccount is replaced, so the returned amounts
                        // go back to the previous owner's account.
                        OnChangeDebitor();
                        DbContext.Account.Where(x => x.OwnerId == EditObject.DebitorId).Load();
                        // SingleOrDefault expects at most one account per owner and throws if
                        // there are more.
                        SelectedUserAccount = DbContext.Account.SingleOrDefault(x => x.OwnerId == EditObject.DebitorId);
                        EditObject.UnusedAmount = SelectedUserAccount.Balance;
                        EditObject.Amount = SelectedUserAccount.Balance;
                        ReloadData(true);
                    }
                    else
                    {
                        // Same owner as before: the links are kept and only the lists are
                        // refreshed.
                        ReloadData(false);
                    }
                }
                else
                {
                    EditObject.DebitorId = null;
                }

                base.OnPropertyChanged(() => IsDebtorValid);
                OnPropertyChanged("IsDebtorValid");
            }
        }

        public ObservableCollection<Company> AccountOwners
        {
            get
            {
                // When creating a payment, only owners with a positive balance are offered; when
                // viewing one, any account owner is. The own company is always excluded, so
                // wellaVo must be set first. Every read of this property queries the database.
                if (DataAction != DataAction.New)
                    DbContext.Company.Where(c => DbContext.Account.Select(b => b.OwnerId).Contains(c.Id)).Load();
                else
                {
                    DbContext.Company.Where(c => DbContext.Account.Where(x => x.Balance > 0).Select(b => b.OwnerId).Contains(c.Id)).Load();
                }
                // Built from the context's local cache, so it also holds companies that were
                // loaded into the context for other reasons.
                return new ObservableCollection<Company>(DbContext.Company.Local.Where(x=>x.Id != wellaVo.Id));
            }
        }

        public Account SelectedUserAccount
        {
            get { return selectedUserAccount; }
            set
            {
                if (Equals(selectedUserAccount, value))
                    return;
                selectedUserAccount = value;
                OnPropertyChanged("SelectedUserAccount");
            }
        }

        public bool IsDebtorValid
        {
            get { return SelectedAccountOwner != null; }
        }

        public Invoice SelectedInvoice
        {  
            get { return selectedInvoice; }
            set
            {
                if (Equals(selectedInvoice, value))
                    return;
                SetProperty(ref selectedInvoice, value);
                // Pay is enabled only while an outstanding invoice is selected.
                PayExecuteCommand.RaiseCanExecuteChanged();
            }

        }

        public PaymentLink SelectedPaidRow
        {
            get { return selectedPaymentLink; }
            set
            {
                if (Equals(selectedPaymentLink, value))
                    return;
                SetProperty(ref selectedPaymentLink, value);

                RemoveRowCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (isEditable == value)
                    return;
                isEditable = value;
                OnPropertyChanged("IsEditable");
            }
        }

        #endregion

        #region Commands Handlers

        public DelegateCommand PayExecuteCommand
        {
            get { return payExecuteCommand; }
            set
            {
                if (Equals(payExecuteCommand, value))
                    return;
                payExecuteCommand = value;
                OnPropertyChanged("PayExecuteCommand");
            }
        }

        public DelegateCommand RemoveRowCommand
        {
            get { return removeRowCommand; }
            set
            {
                if (Equals(removeRowCommand, value))
                    return;
                removeRowCommand = value;
                OnPropertyChanged("RemoveRowCommand");
            }
        }

        #endregion

        public InternalPaymentFormViewModel()
        {
            // Both can-execute checks are re-evaluated only when the selection setters raise
            // CanExecuteChanged.
            PayExecuteCommand = new DelegateCommand(OnPayExecuteCommand, () => SelectedInvoice != null);
            RemoveRowCommand = new DelegateCommand(OnRemoveRowCommand, () => selectedPaymentLink != null);

        }

        #region Form ViewModel Methods

        public string ErrorMessage => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnusedAmountLessThenPaidAmount");

        public string FieldIsRequired => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");

        /// <summary>
        /// Expects DataAction and DbContext, and EditObjectId for anything but a new payment, to be
        /// set before it runs.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            IsEditable = DataAction == DataAction.New;
            InvoicesPaidBy = new ObservableCollection<PaymentLink>();
            OutstandingInvoices = new ObservableCollection<Invoice>();

            // The current company is the creditor of every new payment and is left out of
            // AccountOwners.
            wellaVo = DbContext.GetCurrentCompany();
            CompanyCurrency = DbContext.GetMasterCompanyCurrency();
            if(DataAction == DataAction.New)
            {
                // The number taken here is provisional; SaveChanges asks for it again with a true
                // first argument and overwrites No.
                EditObject = new Payment()
                {
                   No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "PaymentNo"),
                   Creditor = wellaVo,
                   CreditorId = wellaVo.Id,
                   CreditorName = wellaVo.Name,
                   DocumentDate = DateTime.Now,
                   SystemEntryDate = DateTime.Now,
                   Internal = true,
				   CurrencyId = CompanyCurrency.Id,
				   Currency = CompanyCurrency
				};
                EditObject.DebitorName = SelectedAccountOwner != null ? SelectedAccountOwner.Name : null;
            }
            else
            {
                EditObject = DbContext.Payment.Find(EditObjectId);
                // This goes through the SelectedAccountOwner setter. Because DebitorId already
                // matches, it only reloads the lists and does not reset the amounts.
                SelectedAccountOwner = DbContext.Company.Find(EditObject.DebitorId);
                // Amount already applied from the account: Amount 500 and UnusedAmount 120 give
                // 380.
                AccountEntryAmount = EditObject.Amount - EditObject.UnusedAmount;
                DbContext.Account.Where(x => x.OwnerId == EditObject.DebitorId).Load();
                SelectedUserAccount = DbContext.Account.SingleOrDefault(x => x.OwnerId == EditObject.DebitorId);
            }
            // Once a payment is accepted, its account owner can no longer be changed.
            EnableAccountOnwers = !EditObject.Accepted;
            ReloadData(false);
        }

        /// <summary>
        /// AccountOwners runs its database query on every read, including this one.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!AccountOwners.Any())
            {
                NotificationMessages.Add(accountOwnersRequiredNotificationMessage);
            }
        }

        private string accountOwnersRequiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AccountOwnersRequiredNotificationMessage");

        private void ReloadData(bool userChanged = false)
        {
            // The query filters on the stored values. The Local filter below then uses the
            // in-memory values, so an invoice fully paid in this form (TotalAmount 100, AmountPaid
            // 100) drops out.
            DbContext.Invoice.Where(x => x.BuyerId == EditObject.DebitorId && x.TotalAmount > x.AmountPaid).Load();
            OutstandingInvoices = new ObservableCollection<Invoice>(DbContext.Invoice.Local
                .Where(x => x.BuyerId == EditObject.DebitorId && x.TotalAmount > x.AmountPaid));
	        // When the debtor was just changed by the user, the previous links are discarded and
	        // acceptance is cleared. Otherwise the stored links are loaded, less those removed in
	        // the form, and the unsaved ones stay.
	        if(!userChanged)
	        {
				DbContext.PaymentLink.Where(x => x.PaymentId == EditObject.Id).Load();
		        // Stored links for this payment, minus those removed in the form, joined with the
		        // unsaved links that still have Id 0.
		        InvoicesPaidBy = new ObservableCollection<PaymentLink>(DbContext.PaymentLink.Local.Where(x => x.PaymentId == EditObject.Id && !removedFromPayment.Contains(x))
			        .Union(InvoicesPaidBy.Where(x => x.Id == 0)));
	        }
	        else
	        {
		        InvoicesPaidBy = new ObservableCollection<PaymentLink>();
		        EditObject.Accepted = false;
	        }
	        
            // invoiceNo is rebuilt from the links, and each linked invoice is taken off the
            // outstanding list so it cannot be paid twice. Each link's Invoice must be loaded.
            invoiceNo.Clear();
            foreach (var link in InvoicesPaidBy)
            {
                var invoice = OutstandingInvoices.SingleOrDefault(x => x.Id == link.InvoiceId);
                if (invoice != null)
                {
                    OutstandingInvoices.Remove(invoice);
                }

                invoiceNo.Add(link.Invoice.No);
            }

            base.OnPropertyChanged(() => OutstandingInvoices);
            base.OnPropertyChanged(() => InvoicesPaidBy);
            base.OnPropertyChanged(() => AcceptedEnabled);

        }

        public override void SaveChanges()
        {
            // DialogResult is set even for a read-only form, which then just closes.
            DialogResult = true;
            if (IsReadOnly)
                return;

            // A deleted payment gives its amounts back to the invoices and the account, and takes
            // its links along.
            if (DataAction == DataAction.Delete)
            {
                // OnChangeDebitor returns every link's amount and queues the saved links in
                // removedFromPayment, which are deleted together with the payment.
                OnChangeDebitor();
                DbContext.PaymentLink.RemoveRange(removedFromPayment);
                DbContext.Payment.Remove(EditObject);
                base.SaveChanges();
                return;
            }

            bool retry = false;
            bool failed = false;
            // Everything after this point shares one TransactionScope. Complete is reached only if
            // base.SaveChanges returns normally; otherwise the scope is disposed without
            // completing.
            using (var ts = new TransactionScope())
            {
                if (DataAction == DataAction.New)
                {
                    // The final payment number is only taken at save time. After a failure the
                    // helper is called once more with retry set; a second failure is passed on.
                    do
                    {
                        try
                        {
                            EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, retry, DbContext, "PaymentNo");
                            failed = false;
                        }
                        catch
                        {
                            if (retry)
                                throw;
                            retry = failed = true;
                        }
                    } while (failed);
                }

                // Only an accepted payment books an OUT entry for AccountEntryAmount on the
                // owner's account. DateLastOper gets the same timestamp as the entry.
                if(EditObject.Accepted)
                {
                    var accountEntry = new AccountEntry
                    {
                        Account = SelectedUserAccount,
                        AccountId = SelectedUserAccount.Id,
                        OperCode = "OUT",
                        OperDate = DateTime.Now,
                        Amount = AccountEntryAmount,
                    };
                    SelectedUserAccount.DateLastOper = accountEntry.OperDate;

                    // The flags are reset so the transaction number gets its own single retry.
                    retry = failed = false;
                    do
                    {
                        try
                        {
                            accountEntry.TransNo = NumberSeriesDatabaseHelper.GetNumberSeries(true, retry, DbContext, "TransactionNo");
                            failed = false;
                        }
                        catch
                        {
                            if (retry)
                                throw;
                            retry = failed = true;
                        }
                    } while (failed);

                    DbContext.AccountEntry.Add(accountEntry);
                }
                // Only new links with Id 0 are added. Existing links are already tracked by the
                // context, so their changed amounts are saved by base.SaveChanges.
                foreach (var paymentLink in InvoicesPaidBy)
                {
                    if(paymentLink.Id == 0)
                        DbContext.PaymentLink.Add(paymentLink);
                }
                DbContext.PaymentLink.RemoveRange(removedFromPayment);
	            // The reason text is rebuilt from invoiceNo just before saving.
	            EditObject.ReasonForPayment = GetReasonForPayment();
                base.SaveChanges();
                ts.Complete();
            }
        }

        private string GetReasonForPayment()
        {
            // A leading space, then each number followed by a comma, with the last comma trimmed.
            // Numbers A1 and A2 give " A1,A2", which fills the first placeholder of the localized
            // format; with no invoices, the argument is a single space.
            StringBuilder sb = new StringBuilder(string.Empty);
            sb.Append(' ');
            foreach (var no in invoiceNo)
            {
                sb.Append(no);
                sb.Append(',');
            }
            return string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InternalReasonForPayment"), sb.ToString().TrimEnd(','));
        }

        protected override bool IsModelValid()
        {
            // Needs entity validation to pass and a debtor id above zero; a null DebitorId makes
            // the comparison false.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && EditObject.DebitorId > 0;
        }

        #endregion

        #region Command rutines

        /// <summary>
        /// Applies as much of the selected invoice's due amount as the unused amount allows. With
        /// AmountDue 300 and UnusedAmount 200 it applies 200, leaving the invoice 100 due and
        /// nothing unused; the balance drops by 200 and AccountEntryAmount rises by 200.
        /// </summary>
        private void OnPayExecuteCommand()
        {
            // A link removed earlier for this invoice is reused, so the stored row is updated
            // instead of deleted and re-added. SingleOrDefault throws if two removed links share
            // the invoice.
            var removed = removedFromPayment.SingleOrDefault(x=>x.InvoiceId == SelectedInvoice.Id);
            var amount = SelectedInvoice.AmountDue > EditObject.UnusedAmount ? EditObject.UnusedAmount : SelectedInvoice.AmountDue;
            EditObject.UnusedAmount -= amount;
            SelectedInvoice.AmountDue -= amount;
            SelectedInvoice.AmountPaid += amount;
            SelectedUserAccount.Balance -= amount;
            AccountEntryAmount += amount;
            if (removed == null)
            {
                removed = new PaymentLink
                {
                    Invoice = SelectedInvoice,
                    InvoiceId = SelectedInvoice.Id,
                    PaymentId = EditObject.Id,
                    Payment = EditObject,
                };
            }
            else
            {
                removedFromPayment.Remove(removed);
            }
            // Adds to the link's amount. A reused link was set to zero when it was removed, so it
            // ends up holding just the new amount.
            removed.Amount += amount;
            removed.Date = DateTime.Now;
            InvoicesPaidBy.Add(removed);
            invoiceNo.Add(SelectedInvoice.No);
            // The invoice leaves the outstanding list even when only partly paid, and comes back
            // only through the remove-row command.
            OutstandingInvoices.Remove(SelectedInvoice);
            base.OnPropertyChanged(() => InvoicesPaidBy);
            base.OnPropertyChanged(() => OutstandingInvoices);
            base.OnPropertyChanged(() => ReasonForPayment);
            base.OnPropertyChanged(() => AcceptedEnabled);
        }

        /// <summary>
        /// Reverses a single link, putting its amount back on the payment, the invoice and the
        /// account.
        /// </summary>
        private void OnRemoveRowCommand()
        {
            if (selectedPaymentLink == null) 
                return;

            OutstandingInvoices.Add(DbContext.Invoice.Find(selectedPaymentLink.InvoiceId));

            EditObject.UnusedAmount += selectedPaymentLink.Amount;
            // AmountDue is recomputed from the total rather than incremented. TotalAmount 100,
            // AmountPaid 70 and a link of 30 give AmountDue 60, and then AmountPaid 40.
            selectedPaymentLink.Invoice.AmountDue = selectedPaymentLink.Invoice.TotalAmount -
                (selectedPaymentLink.Invoice.AmountPaid - selectedPaymentLink.Amount);
            selectedPaymentLink.Invoice.AmountPaid -= selectedPaymentLink.Amount;
            SelectedUserAccount.Balance += selectedPaymentLink.Amount;
            AccountEntryAmount -= selectedPaymentLink.Amount;
            selectedPaymentLink.Amount = decimal.Zero;
            // Only saved links need deleting on save; unsaved ones are simply dropped.
            if(selectedPaymentLink.Id > 0)
                removedFromPayment.Add(selectedPaymentLink);
            // List.Remove drops the first matching number only.
            invoiceNo.Remove(selectedPaymentLink.Invoice.No);
            InvoicesPaidBy.Remove(selectedPaymentLink);

            // A payment with no linked invoices cannot stay accepted.
            if(InvoicesPaidBy.Count == 0)
            {
                EditObject.Accepted = false;
            }
            base.OnPropertyChanged(() => ReasonForPayment);
            base.OnPropertyChanged(() => AcceptedEnabled);
        }

        /// <summary>
        /// Called after a grid edit of link.Amount, while OldCellValue still holds the earlier
        /// value; the invoice adjusted is that of the selected row. Going from old 50 to new 80
        /// moves 30: AccountEntryAmount and AmountPaid rise by 30, while UnusedAmount, AmountDue
        /// and the balance fall by 30.
        /// </summary>
        public void CalculateChange(PaymentLink link)
        {
            if (link == null)
                return;
            AccountEntryAmount += link.Amount - OldCellValue;
            EditObject.UnusedAmount += OldCellValue - link.Amount;
            selectedPaymentLink.Invoice.AmountPaid += link.Amount - OldCellValue;
            selectedPaymentLink.Invoice.AmountDue = selectedPaymentLink.Invoice.AmountDue - link.Amount + OldCellValue;
            SelectedUserAccount.Balance = SelectedUserAccount.Balance - link.Amount + OldCellValue;
            // Reset so the next edit starts from a fresh old value.
            OldCellValue = decimal.Zero;
        }

        /// <summary>
        /// Undoes every applied link when the debtor changes, returning each amount to the unused
        /// balance and to the account, with the same arithmetic as removing one row. The saved links
        /// are queued for deletion.
        /// </summary>
        public void OnChangeDebitor()
        {
            
            // Links are zeroed but left in the collection. Callers then either replace
            // InvoicesPaidBy through ReloadData(true) or delete the whole payment.
            foreach (var link in InvoicesPaidBy)
            {
                if (link.Id > 0)
                    removedFromPayment.Add(link);
                EditObject.UnusedAmount += link.Amount;
                link.Invoice.AmountDue = link.Invoice.TotalAmount -
                    (link.Invoice.AmountPaid - link.Amount);
                link.Invoice.AmountPaid -= link.Amount;
                SelectedUserAccount.Balance += link.Amount;
                AccountEntryAmount -= link.Amount;
                link.Amount = decimal.Zero;
                
            }
            invoiceNo.Clear();
            base.OnPropertyChanged(() => ReasonForPayment);
        }

        #endregion

    }
}
