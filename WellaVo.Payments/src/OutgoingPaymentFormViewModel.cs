/*
 * Records an outgoing payment to a creditor and spreads the payment's unused amount over that
 * creditor's credit notes that still have an open balance. InitModel and ReloadData fill two grids
 * from the shared DbContext: outstanding credit notes, and the PaymentLink rows already paid from
 * this payment. PayExecuteCommand moves a note into the paid grid, RemoveRowCommand moves it back,
 * and CalculateChange follows an edited paid amount. Each of these keeps Payment.UnusedAmount, the
 * note's AmountPaid and its AmountDue in step. Saved links taken off the payment wait in
 * removedFromPayment until SaveChanges deletes them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Payments
{
    /// <summary>
    /// NonShared makes the container create a new instance for each import, so every opened form
    /// has its own grids, removal list and context state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class OutgoingPaymentFormViewModel : FormViewModelBase<Payment>
    {
        #region  fields
        private CreditNote selectedCreditNote;
        private PaymentLink selectedPaymentLink;
        /// <summary>
        /// Only used for the equality check in SelectedCreditor's setter; the getter reads
        /// EditObject.Creditor instead.
        /// </summary>
        private Company selectedCreditor;
        #endregion
        #region .ctor & Initialization of ViewModel

        /// <summary>
        /// Set in InitModel and used by CompanyPartners to leave the current company out of the
        /// creditor list.
        /// </summary>
        private int CurrentCompanyId;
        //flag for account payment
        private bool useAccountPayment;
        /// <summary>
        /// Holds a paid cell's amount from before the user edits it, so CalculateChange can apply
        /// only the difference.
        /// </summary>
        private decimal oldCellValue;
        private ObservableCollection<CreditNote> outstandingCreditNotes;
        private ObservableCollection<PaymentLink> creditNotesPaidBy;
        /// <summary>
        /// List of removed PaymentLink
        /// </summary>
        private ObservableCollection<PaymentLink> removedFromPayment = new ObservableCollection<PaymentLink>();

        private Currency companyCurrency;
        public OutgoingPaymentFormViewModel()
        {
            // Both commands are enabled only while their grid has a selected row; the selection
            // setters call RaiseCanExecuteChanged to refresh this.
            PayExecuteCommand = new DelegateCommand(OnPayExecuteCommand, () => selectedCreditNote != null);
            RemoveRowCommand = new DelegateCommand(OnRemoveRowCommand, () => selectedPaymentLink != null);
        }
        #endregion
        #region public properties

        public bool UseAccountPayment
        {
            get { return useAccountPayment; }
            set
            {
                if (useAccountPayment == value) return;
                useAccountPayment = value;
                OnPropertyChanged("UseAccountPayment");
            }
        }

        /// <summary>
        /// Binded to the last value from the PaidAmount column in the paid grid
        /// </summary>
        public decimal OldCellValue
        {
            get { return oldCellValue; }
            set
            {
                if (oldCellValue == value) return;
                oldCellValue = value;
                OnPropertyChanged("OldCellValue");
            }
        }

        /// <summary>
        /// Binded to the CreditNotes grid
        /// </summary>
        public ObservableCollection<CreditNote> OutstandingCreditNotes
        {
            get { return outstandingCreditNotes; }
            set
            {
                if (Equals(outstandingCreditNotes, value)) return;
                outstandingCreditNotes = value;
                OnPropertyChanged("OutstandingCreditNotes");
            }
        }

        /// <summary>
        /// Binded to the PaidCreditNotes grid
        /// </summary>
        public ObservableCollection<PaymentLink> CreditNotesPaidBy
        {
            get { return creditNotesPaidBy; }
            set
            {
                if (Equals(creditNotesPaidBy, value)) return;
                creditNotesPaidBy = value;
                // AcceptedEnabled depends on this collection's Count. Adding or removing rows in
                // place does not pass through here, so the command handlers raise it themselves.
                OnPropertyChanged("AcceptedEnabled");
                OnPropertyChanged("CreditNotesPaidBy");
            }
        }

        public Currency CompanyCurrency
        {
            get { return companyCurrency; }
            set
            {
                if (Equals(companyCurrency, value)) return;
                companyCurrency = value;
                OnPropertyChanged("CompanyCurrency");
            }
        }
        /// <summary>
        /// Activate accept btn if grid is not empty
        /// </summary>
        public bool AcceptedEnabled { get { return !IsReadOnly && CreditNotesPaidBy.Count > 0; } }


        /// <summary>
        /// Return all available creditors    
        /// </summary>
        public ObservableCollection<Company> CompanyPartners =>
            new ObservableCollection<Company>(DbContext.Company.Where(x => x.Id != CurrentCompanyId && (x.IsCareGiver || x.IsSupplier)).ToList());

        /// <summary>
        /// Represents creditor
        /// </summary>
        public Company SelectedCreditor
        {
            // Reads from the payment rather than from selectedCreditor, so the binding shows the
            // creditor loaded with the payment.
            get { return EditObject.Creditor; }
            set
            {
                if (Equals(selectedCreditor, value)) return;
                SetProperty(ref selectedCreditor, value);
                EditObject.Creditor = value;
                if (value != null)
                {
                    var old = EditObject.CreditorId;
                    EditObject.CreditorId = value.Id;
                    EditObject.CreditorName = value.Name;
                    // A payment with no creditor yet, or a switch to another creditor, reverses
                    // every current link and reloads with an empty paid grid. Choosing the same
                    // creditor again reloads but keeps the links.
                    if (!old.HasValue || value.Id != old.Value)
                    {
                        OnChangeCreditor();
                        ReloadData(true);
                    }
                    else
                    {
                        ReloadData();
                    }
                }
                else
                {
                    // Clearing the creditor only clears the id; the grids and amounts stay as they
                    // are.
                    EditObject.CreditorId = null;
                }
            }
        }

        /// <summary>
        /// Looked up by resource key again on each read.
        /// </summary>
        public string ErrorMessage => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnusedAmountLessThenPaidAmount");
        /// <summary>
        /// Selected value from outstanding CreditNotes Grid
        /// </summary>
        public CreditNote SelectedCreditNote
        {
            get { return selectedCreditNote; }
            set
            {
                if (Equals(selectedCreditNote, value)) return;
                SetProperty(ref selectedCreditNote, value);
                // Lets the Pay command refresh whether it can run for the new selection.
                PayExecuteCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Selected value from paidCreditNotes Grid
        /// </summary>
        public PaymentLink SelectedPaidRow
        {
            get { return selectedPaymentLink; }
            set
            {
                if (Equals(selectedPaymentLink, value)) return;
                SetProperty(ref selectedPaymentLink, value);
                RemoveRowCommand.RaiseCanExecuteChanged();
            }
        }

        private DelegateCommand payExecuteCommand;

        public DelegateCommand PayExecuteCommand
        {
            get { return payExecuteCommand; }
            set
            {
                if (Equals(payExecuteCommand, value)) return;
                payExecuteCommand = value;
                OnPropertyChanged("PayExecuteCommand");
            }
        }

        private DelegateCommand removeRowCommand;

        public DelegateCommand RemoveRowCommand
        {
            get { return removeRowCommand; }
            set
            {
                if (Equals(removeRowCommand, value)) return;
                removeRowCommand = value;
                OnPropertyChanged("RemoveRowCommand");
            }
        }

        #endregion
        #region OVERRIDES/EVENTS

        /// <summary>
        /// The order matters. The collections are made non-null first, because the
        /// CreditNotesPaidBy setter raises AcceptedEnabled, which reads Count. EditObject must be
        /// loaded before the queries that filter on its CreditorId and Id.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            CreditNotesPaidBy = new ObservableCollection<PaymentLink>();
            OutstandingCreditNotes = new ObservableCollection<CreditNote>();
            var currentCompany = DbContext.GetCurrentCompany();
            CompanyCurrency = DbContext.GetMasterCompanyCurrency();
            CurrentCompanyId = currentCompany.Id;
            if (DataAction != DataAction.Create) //if data exists
                EditObject = DbContext.Payment.Find(EditObjectId);
            //else we are creating a new payment

            //Load all CreditNotes where unpaid balance is > 0 and who's CompanyToId is Credited company
            DbContext.CreditNote.Where(x => x.SellerId == EditObject.CreditorId && x.TotalAmount > x.AmountPaid).Load();
            // Local holds the credit note entities this context is tracking, built from what the
            // query above loaded.
            OutstandingCreditNotes = new ObservableCollection<CreditNote>(DbContext.CreditNote.Local);
            //Load all payment refference
            DbContext.PaymentLink.Where(x => x.PaymentId == EditObject.Id).Load();
            // Local holds the tracked PaymentLink entities, so unsaved links added later show up
            // in it too.
            CreditNotesPaidBy = new ObservableCollection<PaymentLink>(DbContext.PaymentLink.Local);
            // A note that this payment already pays is taken out of the outstanding grid, so it is
            // not offered twice.
            foreach (var link in CreditNotesPaidBy)
            {
                var db = OutstandingCreditNotes.SingleOrDefault(x => x.Id == link.CreditNoteId);
                if (db != null) OutstandingCreditNotes.Remove(db);
            }
        }
        /// <summary>
        /// DialogResult is set before the read-only check, so a read-only form still closes as
        /// accepted without writing anything.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;
            if (IsReadOnly) return;
            // A deleted payment gives its amounts back to the credit notes and takes its links along.
            if (DataAction == DataAction.Delete)
            {
                // OnChangeCreditor gives each link's amount back to its note and puts the saved
                // links on removedFromPayment. They are deleted together with the payment.
                OnChangeCreditor();
                DbContext.PaymentLink.RemoveRange(removedFromPayment);
                DbContext.Payment.Remove(EditObject);
                base.SaveChanges();
                return;
            }
            foreach (var x in CreditNotesPaidBy)
            {
                // Id 0 marks a link made in this form that the context does not yet hold. Links
                // loaded from the database are already tracked.
                if (x.Id == 0)
                    DbContext.PaymentLink.Add(x);
            }
            DbContext.PaymentLink.RemoveRange(removedFromPayment);

            // Once both parties are set, the payment no longer counts as a failed match.
            if (EditObject.CreditorId.HasValue && EditObject.DebitorId.HasValue)
                EditObject.MatchingFailed = false;

            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Uses Entity Framework's validation on the payment entity alone; links and credit
            // notes are not checked here.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }
        #endregion
        #region methods

        /// <summary>
        /// Executed from command from row context menu
        /// </summary>
        private void OnPayExecuteCommand()
        {
            //Add from selected credit note to paid reffrence
            PaymentLink reffrence = removedFromPayment.SingleOrDefault(x => x.CreditNoteId == SelectedCreditNote.Id);

            // Pays the smaller of the note's AmountDue and the payment's UnusedAmount. For
            // example, with AmountDue 300 and UnusedAmount 200 it pays 200, leaving UnusedAmount 0
            // and AmountDue 100.
            decimal payAmount = SelectedCreditNote.AmountDue >= EditObject.UnusedAmount
                ? EditObject.UnusedAmount
                : SelectedCreditNote.AmountDue;

            EditObject.UnusedAmount -= payAmount;
            SelectedCreditNote.AmountDue -= payAmount;
            SelectedCreditNote.AmountPaid += payAmount;
            
            // A saved link that was removed earlier in this session is reused and taken off the
            // removal list. Paying the same note again then updates that row instead of adding a
            // second one, and the save no longer deletes it.
            if (reffrence == null)
            {
                reffrence = new PaymentLink
                {
                    CreditNote = SelectedCreditNote,
                    CreditNoteId = SelectedCreditNote.Id,
                    PaymentId = EditObject.Id
                };
            }
            else
            {
                removedFromPayment.Remove(reffrence);
            }
            // The amount is overwritten, not added, because a link pulled back from the removal
            // list had its amount reset to 0.
            reffrence.Amount = payAmount;
            reffrence.Date = System.DateTime.Now;
            CreditNotesPaidBy.Add(reffrence);
            // The note leaves the outstanding grid even when it is only part paid.
            OutstandingCreditNotes.Remove(SelectedCreditNote);

            OnPropertyChanged(() => AcceptedEnabled);
        }

        /// <summary>
        /// Remove row from CreditNotesPaidBy, and move it to outstanding credit notes grid
        /// </summary>
        private void OnRemoveRowCommand()
        {
            // Guards the case where the command runs without passing through CanExecute.
            if (selectedPaymentLink == null) return;
            //add to outstandingCreditnotes 
            this.OutstandingCreditNotes.Add(DbContext.CreditNote.Find(selectedPaymentLink.CreditNoteId));
            //Change models
            EditObject.UnusedAmount += selectedPaymentLink.Amount;
            // AmountDue is rebuilt from TotalAmount before AmountPaid is reduced. For example,
            // with Total 500, Paid 350 and this link 200, AmountDue becomes 500 - 150 = 350 and
            // AmountPaid becomes 150.
            selectedPaymentLink.CreditNote.AmountDue = selectedPaymentLink.CreditNote.TotalAmount - (selectedPaymentLink.CreditNote.AmountPaid - selectedPaymentLink.Amount);
            selectedPaymentLink.CreditNote.AmountPaid -= selectedPaymentLink.Amount;
            // Zeroed so that a later save, or a reuse by OnPayExecuteCommand, does not count the
            // removed amount again.
            selectedPaymentLink.Amount = 0;
            //If selected row is from the DB, then add it to remove list
            //Else just remove it from grid
            if (selectedPaymentLink.Id > 0)
            {
                // Only rows that exist in the database need deleting; an unsaved row simply leaves
                // the grid.
                removedFromPayment.Add(selectedPaymentLink);
            }
            this.CreditNotesPaidBy.Remove(selectedPaymentLink);
            // A payment with no links left cannot stay accepted.
            if (this.CreditNotesPaidBy.Count == 0) EditObject.Accepted = false;
            this.OnPropertyChanged(() => AcceptedEnabled);
        }

        /// <summary>
        /// Expects OldCellValue to hold the amount from before the edit and link.Amount the new
        /// value. For example, old 100 and new 150 take 50 off UnusedAmount, add 50 to AmountPaid
        /// and take 50 off AmountDue. The note changed is the one of the selected paid row.
        /// </summary>
        public void CalculateChange(PaymentLink link)
        {
            if(link==null) return;
            
            EditObject.UnusedAmount += OldCellValue - link.Amount;
            selectedPaymentLink.CreditNote.AmountPaid += link.Amount-OldCellValue;
            selectedPaymentLink.CreditNote.AmountDue = selectedPaymentLink.CreditNote.AmountDue-link.Amount+OldCellValue;
            // Reset so that the next edit starts from the value the grid supplies.
            OldCellValue = 0;
        }
        /// <summary>
        /// userChanged true means a new creditor was chosen, so the old links are dropped. False
        /// rebuilds the paid grid from the saved links plus the unsaved ones.
        /// </summary>
        private void ReloadData(bool userChanged = false)
        {
            DbContext.CreditNote.Where(x => x.SellerId == EditObject.CreditorId && x.TotalAmount > x.AmountPaid).Load();
            // Local is filtered again, because it can still hold notes of an earlier creditor that
            // were tracked before.
            OutstandingCreditNotes = new ObservableCollection<CreditNote>(DbContext.CreditNote.Local.Where(x => x.SellerId == EditObject.CreditorId && x.TotalAmount > x.AmountPaid));
            if (!userChanged)
            {
                DbContext.PaymentLink.Where(x => x.PaymentId == EditObject.Id).Load();
                // Saved links waiting for deletion are left out, and unsaved links (Id 0) from the
                // current grid are merged in, so a reload does not lose the user's work.
                CreditNotesPaidBy = new ObservableCollection<PaymentLink>(DbContext.PaymentLink.Local.Where(x => x.PaymentId == EditObject.Id && !removedFromPayment.Contains(x))
                    .Union(CreditNotesPaidBy.Where(x => x.Id == 0)));
            }
            else
            {
                CreditNotesPaidBy = new ObservableCollection<PaymentLink>();
                // A new creditor starts with no links, so acceptance is withdrawn.
                EditObject.Accepted = false;
            }
            // As in InitModel, notes that are already paid are taken out of the outstanding grid.
            foreach (var link in CreditNotesPaidBy)
            {
                
                var db = OutstandingCreditNotes.SingleOrDefault(x => x.Id == link.CreditNoteId);
                if (db != null) OutstandingCreditNotes.Remove(db);
            }
            // Raised again because the notes were removed in place after the setters had already
            // fired.
            OnPropertyChanged(() => OutstandingCreditNotes);
            OnPropertyChanged(() => CreditNotesPaidBy);
            OnPropertyChanged(() => AcceptedEnabled);
        }

       

        /// <summary>
        /// Reverses every link in the paid grid but leaves the grid's rows in place. Callers either
        /// reload with an empty grid or delete the payment.
        /// </summary>
        public void OnChangeCreditor()
        {
            foreach (var link in CreditNotesPaidBy)
            {
                if (link.Id > 0) removedFromPayment.Add(link);
                // Each link's amount goes back to the payment, so UnusedAmount returns to what it
                // was before any notes were paid.
                EditObject.UnusedAmount += link.Amount;
                // Same rebuild of AmountDue as a single row removal, done before AmountPaid is
                // reduced. Only links that were saved go on the removal list, as in a single row
                // removal. SaveChanges passes that whole list to RemoveRange.
                link.CreditNote.AmountDue = link.CreditNote.TotalAmount - (link.CreditNote.AmountPaid - link.Amount);
                link.CreditNote.AmountPaid -= link.Amount;
                link.Amount = 0;
            }
        }
        #endregion
    }
}
