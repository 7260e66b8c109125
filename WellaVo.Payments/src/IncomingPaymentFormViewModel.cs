/*
 * Records an incoming payment and spreads its amount over the payer's unpaid invoices, moving
 * money between the payment's UnusedAmount and each invoice's AmountDue and AmountPaid. InitModel
 * loads the payment, the payer's outstanding invoices and the payment's existing links, and keeps
 * every invoice in only one of the two lists. The pay and remove-row commands and CalculateChange
 * shift amounts in memory. Saved links taken off the payment are collected in removedFromPayment
 * so SaveChanges can delete them. Changing the payer reverses all allocations and reloads. On
 * save, an accepted payment's leftover amount goes to the payer's account as an internal payment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Payments
{
    /// <summary>
    /// Under MEF a NonShared part gives every import its own instance, so the allocation state
    /// below belongs to one form only.
    /// </summary>
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class IncomingPaymentFormViewModel : FormViewModelBase<Payment>
    {

        #region Private Properties

        /// <summary>
        /// Holds saved links (Id above zero) taken off this payment; SaveChanges deletes them.
        /// OnPayExecuteCommand takes a link back out of here when the same invoice is paid again,
        /// instead of creating a second link.
        /// </summary>
        private ObservableCollection<PaymentLink> removedFromPayment = new ObservableCollection<PaymentLink>();

        private Invoice selectedInvoice;
        private PaymentLink selectedPaymentLink;
        private Company selectedDebtor;

        /// <summary>
        /// Set in InitModel; until then it is 0, and CompanyClients excludes nothing by it.
        /// </summary>
        private int currentCompanyId;

        /// <summary>
        /// Amount a paid-row cell held before it was edited; CalculateChange uses it as the base of
        /// the difference and then sets it back to 0.
        /// </summary>
        private decimal oldCellValue;

        #endregion

        #region Constructors

        public IncomingPaymentFormViewModel()
        {
            // The predicates read current state but are evaluated only when RaiseCanExecuteChanged
            // is called, which is why the selection setters and every handler that changes amounts
            // call it.
            PayExecuteCommand = new DelegateCommand(OnPayExecuteCommand,
                () => SelectedInvoice != null && EditObject.UnusedAmount > 0);
            RemoveRowCommand = new DelegateCommand(OnRemoveRowCommand,
                () => SelectedPaidRow != null);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Derived from the paid-list count. Add and Remove on the collection do not pass through
        /// the InvoicesPaidBy setter, so the commands raise this change themselves.
        /// </summary>
        public bool AcceptedEnabled
        {
            get { return !IsReadOnly && InvoicesPaidBy.Count > 0; }
        }

        public decimal OldCellValue
        {
            get { return oldCellValue; }
            set
            {
                if (oldCellValue == value)
                    return;

                oldCellValue = value;
                OnPropertyChanged(() => OldCellValue);
            }
        }

        private ObservableCollection<Invoice> outstandingInvoices;

        public ObservableCollection<Invoice> OutstandingInvoices
        {
            get { return outstandingInvoices; }
            set
            {
                if (Equals(outstandingInvoices, value))
                    return;

                outstandingInvoices = value;
                OnPropertyChanged(() => OutstandingInvoices);
            }
        }

        private ObservableCollection<PaymentLink> invoicesPaidBy;

        public ObservableCollection<PaymentLink> InvoicesPaidBy
        {
            get { return invoicesPaidBy; }
            set
            {
                if (Equals(invoicesPaidBy, value))
                    return;

                invoicesPaidBy = value;
                // Raised with the collection because AcceptedEnabled depends on its count.
                OnPropertyChanged(() => AcceptedEnabled);
                OnPropertyChanged(() => InvoicesPaidBy);
            }
        }

        private Currency companyCurrency;

        public Currency CompanyCurrency
        {
            get { return companyCurrency; }
            set
            {
                if (Equals(companyCurrency, value))
                    return;

                companyCurrency = value;
                OnPropertyChanged(() => CompanyCurrency);
            }
        }

        /// <summary>
        /// Runs a new query on every read: all care recipients and clients except the current
        /// company.
        /// </summary>
        public ObservableCollection<Company> CompanyClients
        {
            get
            {
                return
                    new ObservableCollection<Company>(
                        DbContext.Company.Where(x => x.Id != currentCompanyId &&
                                                     (x.IsCareRecipient || x.IsClient)).ToList());
            }
        }

        /// <summary>
        /// The getter returns EditObject.Debitor; the field is used only by the equality guard. A
        /// new payer, or a first one, reverses every allocation and reloads with an empty paid
        /// list. The same payer reloads and keeps the links. Null clears DebitorId and reloads
        /// nothing.
        /// </summary>
        public Company SelectedDebtor
        {
            get { return EditObject.Debitor; }
            set
            {
                if (Equals(selectedDebtor, value))
                    return;

                SetProperty(ref selectedDebtor, value, () => SelectedDebtor);

                EditObject.Debitor = value;

                if (value != null)
                {
                    // Read before DebitorId is overwritten, so the comparison below sees the
                    // previous payer.
                    var oldDebitor = EditObject.DebitorId;
                    EditObject.DebitorId = value.Id;
                    EditObject.DebitorName = value.Name;

                    if (!oldDebitor.HasValue || value.Id != oldDebitor.Value)
                    {
                        OnChangeDebitor();
                        ReloadData(true);
                    }
                    else
                    {
                        ReloadData(false);
                    }

                }
                else
                    EditObject.DebitorId = null;
            }
        }

        public Invoice SelectedInvoice
        {
            get { return selectedInvoice; }
            set
            {
                if (Equals(selectedInvoice, value))
                    return;

                SetProperty(ref selectedInvoice, value, () => SelectedInvoice);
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

                SetProperty(ref selectedPaymentLink, value, () => SelectedPaidRow);
                RemoveRowCommand.RaiseCanExecuteChanged();
            }
        }

        private DelegateCommand payExecuteCommand;

        public DelegateCommand PayExecuteCommand
        {
            get { return payExecuteCommand; }
            set
            {
                if (Equals(payExecuteCommand, value))
                    return;

                payExecuteCommand = value;
                OnPropertyChanged(() => PayExecuteCommand);
            }
        }

        private DelegateCommand removeRowCommand;

        public DelegateCommand RemoveRowCommand
        {
            get { return removeRowCommand; }
            set
            {
                if (Equals(removeRowCommand, value))
                    return;

                removeRowCommand = value;
                OnPropertyChanged(() => RemoveRowCommand);
            }
        }

        public string ErrorMessage
        {
            get { return "WellaVo.Resources:Strings:UnusedAmountLessThenPaidAmount".GetLocalizedValue<string>(); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Order matters: EditObject must be set before the queries that filter on its DebitorId
        /// and Id. For a payment that is not new, it is fetched by EditObjectId.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;

            InvoicesPaidBy = new ObservableCollection<PaymentLink>();
            OutstandingInvoices = new ObservableCollection<Invoice>();

            if (DataAction != DataAction.New)
                EditObject = DbContext.Payment.Find(EditObjectId);

            // Only invoices not yet fully paid are loaded: with a total of 100 and 100 already
            // paid, the invoice is excluded.
            DbContext.Invoice.Where(
                x => x.BuyerId == EditObject.DebitorId &&
                     x.TotalAmount > x.AmountPaid).Load();

            // Local is the context's tracked set of invoices, holding at most one entity per key.
            // That is why the SingleOrDefault calls below can match only one invoice.
            OutstandingInvoices = new ObservableCollection<Invoice>(DbContext.Invoice.Local);

            DbContext.PaymentLink.Where(x => x.PaymentId == EditObject.Id).Load();
            InvoicesPaidBy = new ObservableCollection<PaymentLink>(DbContext.PaymentLink.Local);

            // Stored for CompanyClients, which leaves the current company out of the payer
            // choices.
            currentCompanyId = DbContext.GetCurrentCompany().Id;
            var currency = DbContext.GetMasterCompanyCurrency();

            CompanyCurrency = currency;

            //distribute paid invoices to both collection to avoid duplicity
            foreach (var link in InvoicesPaidBy)
            {
                // An invoice that is already linked to this payment is taken off the outstanding
                // list, so it appears in only one grid.
                var invoiceToRemove = OutstandingInvoices.SingleOrDefault(x => x.Id == link.InvoiceId);
                if (invoiceToRemove != null)
                    OutstandingInvoices.Remove(invoiceToRemove);
            }
        }

        /// <summary>
        /// DialogResult is set to true even when the form is read-only and nothing is saved.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;

            if (IsReadOnly)
                return;

            // A deleted payment gives its amounts back to the invoices and takes its links along.
            if (DataAction == DataAction.Delete)
            {
                // Returns all linked amounts to their invoices and queues the saved links, so the
                // RemoveRange call that follows deletes them.
                OnChangeDebitor();
                DbContext.PaymentLink.RemoveRange(removedFromPayment);
                DbContext.Payment.Remove(EditObject);
                base.SaveChanges();
                return;
            }

            // Runs before the links are added and saved, so the leftover amount is moved to the
            // payer's account and UnusedAmount is zero when stored.
            StoreUnusedAmount();

            // Links with Id 0 were created by OnPayExecuteCommand. Links revived from
            // removedFromPayment keep their Id and are already tracked.
            foreach (var link in InvoicesPaidBy.Where(x => x.Id == 0))
                DbContext.PaymentLink.Add(link);

            DbContext.PaymentLink.RemoveRange(removedFromPayment);
            
            // Once both creditor and debitor are known, the matching flag is cleared.
            if(EditObject.CreditorId.HasValue && EditObject.DebitorId.HasValue)
                EditObject.MatchingFailed = false;

            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Validates only the payment entity through Entity Framework validation; links,
            // invoices and accounts are not checked here.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reuses a link queued for deletion for the same invoice, so the invoice does not end up
        /// with a deleted link and a new one.
        /// </summary>
        private void OnPayExecuteCommand()
        {
            var removed = removedFromPayment.SingleOrDefault(x => x.InvoiceId == SelectedInvoice.Id);

            // Pays the smaller of the invoice's due amount and the money left. Example: with
            // UnusedAmount 50 and AmountDue 80, 50 is paid, leaving UnusedAmount 0 and AmountDue
            // 30. The command then turns disabled.
            var payment = SelectedInvoice.AmountDue > EditObject.UnusedAmount
                ? EditObject.UnusedAmount
                : SelectedInvoice.AmountDue;

            EditObject.UnusedAmount -= payment;
            SelectedInvoice.AmountDue -= payment;
            selectedInvoice.AmountPaid += payment;

            if (removed == null)
                removed = new PaymentLink
                {
                    Invoice = SelectedInvoice,
                    InvoiceId = SelectedInvoice.Id,
                    PaymentId = EditObject.Id
                };
            else
                removedFromPayment.Remove(removed);
            
            // Amount is set, not added, so a revived link carries only this new payment.
            removed.Amount = payment;
            removed.Date = DateTime.Now;

            InvoicesPaidBy.Add(removed);
            // The invoice leaves the outstanding list even when only partly paid; it comes back
            // only through remove-row or a reload.
            OutstandingInvoices.Remove(SelectedInvoice);

            PayExecuteCommand.RaiseCanExecuteChanged();
            OnPropertyChanged(()=>AcceptedEnabled);
        }

        private void OnRemoveRowCommand()
        {
            if (selectedPaymentLink == null)
                return;

            // Find returns the tracked invoice instance, the same object the link's Invoice refers
            // to.
            OutstandingInvoices.Add(DbContext.Invoice.Find(selectedPaymentLink.InvoiceId));
            EditObject.UnusedAmount += selectedPaymentLink.Amount;
            // Example: total 100, paid 70 of which this link holds 30. AmountDue becomes 100 - 70
            // + 30 = 60, then AmountPaid becomes 40.
            selectedPaymentLink.Invoice.AmountDue = selectedPaymentLink.Invoice.TotalAmount -
                                                    selectedPaymentLink.Invoice.AmountPaid + selectedPaymentLink.Amount;
            selectedPaymentLink.Invoice.AmountPaid -= selectedPaymentLink.Amount;
            selectedPaymentLink.Amount = 0;

            // Only saved links need a delete on save; an unsaved link is just dropped from the
            // list.
            if (selectedPaymentLink.Id > 0)
                removedFromPayment.Add(selectedPaymentLink);

            InvoicesPaidBy.Remove(selectedPaymentLink);
            PayExecuteCommand.RaiseCanExecuteChanged();

            // With no paid rows left, the payment cannot stay accepted, matching AcceptedEnabled.
            if (InvoicesPaidBy.Count == 0)
                EditObject.Accepted = false;

            OnPropertyChanged(()=>AcceptedEnabled);
        }

        /// <summary>
        /// Applies an edit of a paid row's amount as a difference from OldCellValue. Example: old
        /// 30 and new 20 give UnusedAmount +10, AmountPaid -10 and AmountDue +10. The invoice
        /// adjusted is the one of the selected paid row.
        /// </summary>
        public void CalculateChange(PaymentLink link)
        {
            if (link == null)
                return;

            EditObject.UnusedAmount += OldCellValue - link.Amount;
            selectedPaymentLink.Invoice.AmountPaid += (link.Amount - OldCellValue);
            selectedPaymentLink.Invoice.AmountDue = selectedPaymentLink.Invoice.AmountDue - link.Amount + OldCellValue;
            OldCellValue = 0;

            PayExecuteCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only for an accepted payment with money left over: that remainder becomes an internal
        /// payment back to the client, with creditor and debitor swapped, and is added to the
        /// balance of the client's account. The payment itself keeps no unused amount.
        /// </summary>
        private void StoreUnusedAmount()
        {
            if (!EditObject.Accepted || EditObject.UnusedAmount <= 0)
                return;

            // Creditor and debitor are swapped, so the remainder flows back to the payer.
            var payment = new Payment
            {
                ReasonForPayment = "WellaVo.Resources:Strings:StoreUnusedAmountToUserAccount".GetLocalizedValue<string>(),
                Amount = EditObject.UnusedAmount,
                UnusedAmount = EditObject.UnusedAmount,
                CreditorId = EditObject.DebitorId,
                Creditor = EditObject.Debitor,
                CreditorName = EditObject.DebitorName,
                CreditorIban = EditObject.DebitorIban,
                DebitorIban = EditObject.CreditorIban,
                DebitorId = EditObject.CreditorId,
                DebitorName = EditObject.CreditorName,
                Debitor = EditObject.Creditor,
                Internal = true,
                SystemEntryDate = DateTime.Now,
                DocumentDate = DateTime.Now
            };

            // If the number series call throws, it is retried once with the repeat flag set; a
            // second failure is passed on.
            bool repeat = false;
            bool hasError;
            do
            {
                try
                {
                    // Fills the new payment's number from the "PaymentNo" series.
                    payment.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, repeat, DbContext, "PaymentNo", true);
                    hasError = false;
                }
                catch
                {
                    if (repeat)
                        throw;
                    repeat = hasError = true;
                }
            } while (hasError);

            // The link has no invoice. Its Payment navigation ties it to the new payment, whose Id
            // is still 0 before saving.
            var link = new PaymentLink {Amount = payment.Amount, Date = DateTime.Now, PaymentId = payment.Id, Payment = payment};

            DbContext.Payment.Add(payment);
            DbContext.PaymentLink.Add(link);

            var operDte = DateTime.Now;

            // After the payer's accounts are loaded, the first tracked account is used. If there
            // is none, a new account with balance 0 is created, and DebitorId.Value then throws if
            // the payment has no debitor.
            DbContext.Account.Where(x => x.OwnerId == EditObject.DebitorId).Load();
            var account = DbContext.Account.Local.FirstOrDefault();
            if (account == null)
            {
                account = new Account {Balance = 0, OwnerId = EditObject.DebitorId.Value, Owner = EditObject.Debitor};

                DbContext.Account.Add(account);
            }

            // A number is drawn from the series only for a new account; an existing one keeps its own.
            repeat = hasError = false;
            do
            {
                try
                {
                    if (account.Id == 0)
                        account.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, repeat, DbContext, "UserAccountNo", true);
                    hasError = false;
                }
                catch
                {
                    if (repeat)
                        throw;
                    repeat = hasError = true;
                }
            } while (hasError);

            // Example: balance 20 and remainder 15 give 35. The "IN" entry below records the 15
            // with the same operation time.
            account.Balance += EditObject.UnusedAmount;
            account.DateLastOper = operDte;

            // For a new account AccountId is still 0 here; the Account navigation links the entry
            // to it.
            var accountEntry = new AccountEntry
            {
                Account = account,
                AccountId = account.Id,
                OperCode = "IN",
                OperDate = operDte,
                Amount = EditObject.UnusedAmount
            };

            repeat = hasError = false;
            do
            {
                try
                {
                    accountEntry.TransNo = NumberSeriesDatabaseHelper.GetNumberSeries(true, repeat, DbContext, "TransactionNo", true);
                    hasError = false;
                }
                catch
                {
                    if (repeat)
                        throw;
                    repeat = hasError = true;
                }
            } while (hasError);

            DbContext.AccountEntry.Add(accountEntry);
            // Cleared last, because every amount above reads the remainder first.
            EditObject.UnusedAmount = 0;
        }

        /// <summary>
        /// Re-queries the payer's unpaid invoices. It then filters Local by buyer, because the
        /// tracked set can still hold invoices of an earlier payer.
        /// </summary>
        private void ReloadData(bool userChanged = false)
        {
            DbContext.Invoice.Where(
                x => x.BuyerId == EditObject.DebitorId &&
                     x.TotalAmount > x.AmountPaid).Load();

            OutstandingInvoices = new ObservableCollection<Invoice>(
                DbContext.Invoice.Local.Where(x => x.BuyerId == EditObject.DebitorId &&
                                                   x.TotalAmount > x.AmountPaid));

            if (!userChanged)
            {
                DbContext.PaymentLink.Where(x => x.PaymentId == EditObject.Id).Load();
                // Saved links of this payment that are not queued for deletion, plus unsaved new
                // links kept from the current list.
                InvoicesPaidBy =
                    new ObservableCollection<PaymentLink>(
                        DbContext.PaymentLink.Local.Where(x => x.PaymentId == EditObject.Id && !removedFromPayment.Contains(x))
                            .Union(InvoicesPaidBy.Where(x => x.Id == 0)));
            }
            else
            {
                // After a payer change the paid list starts empty; the old saved links were
                // already queued by OnChangeDebitor.
                InvoicesPaidBy = new ObservableCollection<PaymentLink>();
                // Nothing is paid after a payer change, so acceptance is withdrawn.
                EditObject.Accepted = false;
            }

            //distribute paid invoices to both collection to avoid duplicity
            foreach (var link in InvoicesPaidBy)
            {
                var invoiceToRemove = OutstandingInvoices.SingleOrDefault(x => x.Id == link.InvoiceId);
                if (invoiceToRemove != null)
                    OutstandingInvoices.Remove(invoiceToRemove);
            }

            // AcceptedEnabled depends on the new paid list, so its change is raised along with
            // both lists.
            OnPropertyChanged(() => OutstandingInvoices);
            OnPropertyChanged(() => InvoicesPaidBy);
            OnPropertyChanged(()=>AcceptedEnabled);
        }

        /// <summary>
        /// Moves every amount of the current paid links back to UnusedAmount and restores each
        /// invoice, so that none of it is booked against the new payer's invoices. Saved links (Id
        /// above zero) are queued for deletion; unsaved ones are just dropped.
        /// </summary>
        public void OnChangeDebitor()
        {
            // Example: total 100, paid 70 including this link's 30. UnusedAmount grows by 30,
            // AmountDue becomes 100 - (70 - 30) = 60, and AmountPaid becomes 40.
            foreach (var invoice in InvoicesPaidBy)
            {
                if (invoice.Id > 0)
                    removedFromPayment.Add(invoice);
                EditObject.UnusedAmount += invoice.Amount;
                invoice.Invoice.AmountDue = invoice.Invoice.TotalAmount - (invoice.Invoice.AmountPaid - invoice.Amount);
                invoice.Invoice.AmountPaid -= invoice.Amount;
                // The links stay in the list at amount 0 until ReloadData(true) replaces the list
                // or the delete path removes them.
                invoice.Amount = 0;
            }
        }

        #endregion
    }
}
