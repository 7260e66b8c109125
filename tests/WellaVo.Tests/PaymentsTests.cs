/*
 * Exercises the payment forms (incoming, outgoing and paid from an account) against in-memory
 * sets. It checks the amounts they move between a payment, the invoices or credit notes it pays,
 * and an account balance. The tests expect paying to take the smaller of the document's amount due
 * and the payment's unused amount, and deleting or editing to give amounts back. They also expect
 * saving an accepted payment to book its leftover to an account exactly once. PaymentsContext
 * keeps the payment sets in memory and counts saves, AccountsContext builds on the import tests'
 * context and its number series, and Link seeds a stored payment with one link.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Payments;
    using Xunit;

    public class PaymentsTests
    {
        static PaymentsTests()
        {
            // DataTests fixes EF's provider manifest token in its static constructor, which must
            // run before any context exists; the delete test builds one.
            RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
        }

        [Fact]
        public void IncomingPaymentPaysTheSmallerOfDueAndUnusedAndAnEditedRowMovesTheDifference()
        {
            // Due is 150 and unused is 100, so the payment covers 100: due drops to 50, paid rises
            // to 100, unused reaches 0 and the invoice leaves the outstanding list.
            var invoice = new Invoice { Id = 7, No = "I7", TotalAmount = 150, AmountDue = 150 };
            var model = new IncomingPaymentFormViewModel
            {
                EditObject = new Payment { Amount = 100, UnusedAmount = 100 },
                InvoicesPaidBy = new ObservableCollection<PaymentLink>(),
                OutstandingInvoices = new ObservableCollection<Invoice> { invoice },
            };
            // Nothing is paid yet, so the payment cannot be accepted; once it is fully used,
            // accepting is enabled and paying again is not.
            Assert.False(model.AcceptedEnabled);

            model.SelectedInvoice = invoice;
            model.PayExecuteCommand.Execute();

            var link = Assert.Single(model.InvoicesPaidBy);
            Assert.Equal(100, link.Amount);
            Assert.Equal(7, link.InvoiceId);
            Assert.Empty(model.OutstandingInvoices);
            Assert.Equal(0, model.EditObject.UnusedAmount);
            Assert.Equal(50, invoice.AmountDue);
            Assert.Equal(100, invoice.AmountPaid);
            Assert.True(model.AcceptedEnabled);
            Assert.False(model.PayExecuteCommand.CanExecute());

            // OldCellValue is set before the amount changes, as the edit is measured against it.
            // Going from 100 to 60 returns 40 to the unused amount, lowers paid to 60 and raises
            // due to 90, and the old value is reset to 0 afterwards.
            model.SelectedPaidRow = link;
            model.OldCellValue = link.Amount;
            link.Amount = 60;
            model.CalculateChange(link);

            Assert.Equal(40, model.EditObject.UnusedAmount);
            Assert.Equal(60, invoice.AmountPaid);
            Assert.Equal(90, invoice.AmountDue);
            Assert.Equal(0, model.OldCellValue);
        }

        [Fact]
        public void OutgoingPaymentSettlesACreditNoteUpToItsUnusedAmount()
        {
            // Due is 80 against 50 unused, so the link takes 50 and leaves 30 due on the credit
            // note.
            var creditNote = new CreditNote { Id = 3, TotalAmount = 80, AmountDue = 80 };
            var model = new OutgoingPaymentFormViewModel
            {
                EditObject = new Payment { Amount = 50, UnusedAmount = 50 },
                CreditNotesPaidBy = new ObservableCollection<PaymentLink>(),
                OutstandingCreditNotes = new ObservableCollection<CreditNote> { creditNote },
            };

            model.SelectedCreditNote = creditNote;
            model.PayExecuteCommand.Execute();

            var link = Assert.Single(model.CreditNotesPaidBy);
            Assert.Equal(50, link.Amount);
            Assert.Equal(3, link.CreditNoteId);
            Assert.Empty(model.OutstandingCreditNotes);
            Assert.Equal(0, model.EditObject.UnusedAmount);
            Assert.Equal(30, creditNote.AmountDue);
            Assert.Equal(50, creditNote.AmountPaid);
            Assert.True(model.AcceptedEnabled);
        }

        [Fact]
        public void PaymentFromAnAccountTakesTheAmountOffTheBalanceAndNamesThePaidInvoices()
        {
            // The account holds exactly the payment amount. The first invoice takes its full 30,
            // leaving 70 unused; the second, due 200, gets those 70 and keeps 130 due, so the
            // balance falls by 30 + 70 to 0.
            var account = new Account { Balance = 100 };
            var first = new Invoice { Id = 1, No = "A1", TotalAmount = 30, AmountDue = 30 };
            var second = new Invoice { Id = 2, No = "A2", TotalAmount = 200, AmountDue = 200 };
            var model = new InternalPaymentFormViewModel
            {
                EditObject = new Payment { Amount = 100, UnusedAmount = 100, Internal = true },
                SelectedUserAccount = account,
                InvoicesPaidBy = new ObservableCollection<PaymentLink>(),
                OutstandingInvoices = new ObservableCollection<Invoice> { first, second },
            };

            model.SelectedInvoice = first;
            model.PayExecuteCommand.Execute();
            model.SelectedInvoice = second;
            model.PayExecuteCommand.Execute();

            Assert.Equal(new decimal[] { 30, 70 }, new[] { model.InvoicesPaidBy[0].Amount, model.InvoicesPaidBy[1].Amount });
            Assert.Equal(0, account.Balance);
            Assert.Equal(0, model.EditObject.UnusedAmount);
            Assert.Equal(130, second.AmountDue);
            // Each link points back at the payment being edited, and the reason for payment ends
            // with the paid invoices' numbers in the order paid, joined by a comma.
            Assert.Same(model.EditObject, model.InvoicesPaidBy[0].Payment);
            Assert.EndsWith(" A1,A2", model.ReasonForPayment);
        }

        [Fact]
        public void DeletingAPaymentRemovesItWithItsLinksAndGivesTheAmountsBack()
        {
            var context = new PaymentsContext();
            // Each document holds the amounts its link left behind; deleting must add the link
            // amount back to due and take it off paid, e.g. 50 + 100 = 150 due and 0 paid for the
            // first invoice.
            var invoice = new Invoice { Id = 7, TotalAmount = 150, AmountDue = 50, AmountPaid = 100 };
            var paidFromAccount = new Invoice { Id = 8, TotalAmount = 60, AmountDue = 20, AmountPaid = 40 };
            var creditNote = new CreditNote { Id = 3, TotalAmount = 80, AmountDue = 30, AmountPaid = 50 };
            // The balance starts at 0, so deleting the payment made from the account must return
            // its 40.
            var account = new Account { Balance = 0 };
            var incoming = Link(context, 1, invoice, null, 100);
            var outgoing = Link(context, 2, null, creditNote, 50);
            var fromAccount = Link(context, 3, paidFromAccount, null, 40);

            // One form per kind of payment deletes its own payment and links; each delete saves
            // once, hence Saved is 3.
            new IncomingPaymentFormViewModel { DbContext = context, DataAction = DataAction.Delete, EditObject = incoming.Payment, InvoicesPaidBy = new ObservableCollection<PaymentLink> { incoming } }.SaveChanges();
            new OutgoingPaymentFormViewModel { DbContext = context, DataAction = DataAction.Delete, EditObject = outgoing.Payment, CreditNotesPaidBy = new ObservableCollection<PaymentLink> { outgoing } }.SaveChanges();
            new InternalPaymentFormViewModel { DbContext = context, DataAction = DataAction.Delete, EditObject = fromAccount.Payment, SelectedUserAccount = account, InvoicesPaidBy = new ObservableCollection<PaymentLink> { fromAccount } }.SaveChanges();

            Assert.Empty(context.Payment.Local);
            Assert.Empty(context.PaymentLink.Local);
            Assert.Equal(3, context.Saved);
            Assert.Equal(new decimal[] { 150, 0, 60, 0 }, new[] { invoice.AmountDue, invoice.AmountPaid, paidFromAccount.AmountDue, paidFromAccount.AmountPaid });
            Assert.Equal(new decimal[] { 80, 0 }, new[] { creditNote.AmountDue, creditNote.AmountPaid });
            Assert.Equal(40, account.Balance);
        }

        [Fact]
        public void ChangingThePayerAfterPayingSavesThePaymentWithoutTheDroppedRow()
        {
            var context = new PaymentsContext { Invoice = new MemorySet<Invoice>() };
            var invoice = context.Invoice.Add(new Invoice { Id = 7, BuyerId = 2, TotalAmount = 100, AmountDue = 100 });
            var payment = context.Payment.Add(new Payment { Id = 1, Amount = 100, UnusedAmount = 100, DebitorId = 2 });
            var model = new IncomingPaymentFormViewModel { DbContext = context, DataAction = DataAction.Edit, EditObject = payment, InvoicesPaidBy = new ObservableCollection<PaymentLink>(), OutstandingInvoices = new ObservableCollection<Invoice> { invoice } };

            model.SelectedInvoice = invoice;
            model.PayExecuteCommand.Execute();
            // Switching the debtor from 2 to 5 after paying drops the paid row and hands the 100
            // back. The saved payment keeps 100 unused, the invoice keeps 100 due and no link is
            // stored.
            model.SelectedDebtor = new Company { Id = 5 };
            model.SaveChanges();

            Assert.Equal(1, context.Saved);
            Assert.Empty(context.PaymentLink.Local);
            Assert.Equal(100, payment.UnusedAmount);
            Assert.Equal(100, invoice.AmountDue);
        }

        [Fact]
        public void SelectingTheSamePayerAgainKeepsThePaidRowsAsEdited()
        {
            var context = new PaymentsContext { Invoice = new MemorySet<Invoice>() };
            var payer = new Company { Id = 2 };
            var saved = context.Invoice.Add(new Invoice { Id = 7, BuyerId = 2, TotalAmount = 100, AmountDue = 60, AmountPaid = 40 });
            var open = context.Invoice.Add(new Invoice { Id = 8, BuyerId = 2, TotalAmount = 50, AmountDue = 50 });
            // The stored link pays 40 of invoice 7, which is why that invoice shows 60 due and 40
            // paid.
            var link = Link(context, 1, saved, null, 40);
            link.Payment.DebitorId = 2;
            var model = new IncomingPaymentFormViewModel { DbContext = context, EditObject = link.Payment, InvoicesPaidBy = new ObservableCollection<PaymentLink> { link }, OutstandingInvoices = new ObservableCollection<Invoice> { open } };

            // Removing the stored row returns its 40 and puts invoice 7 back among the outstanding
            // ones, so paying invoice 8 (due 50) takes the 40 available. Picking payer 2, the
            // payment's own debtor, must keep this row rather than drop it as a real change of
            // payer would.
            model.SelectedPaidRow = link;
            model.RemoveRowCommand.Execute();
            model.SelectedInvoice = open;
            model.PayExecuteCommand.Execute();
            model.SelectedDebtor = payer;

            var paid = Assert.Single(model.InvoicesPaidBy);
            Assert.Equal(8, paid.InvoiceId);
            Assert.Equal(40, paid.Amount);
            Assert.Same(saved, Assert.Single(model.OutstandingInvoices));
        }

        [Fact]
        public void SavingAnAcceptedPaymentAgainBooksItsLeftoverOnce()
        {
            var context = new AccountsContext { Account = new MemorySet<Account>(), AccountEntry = new MemorySet<AccountEntry>(), PaymentLink = new MemorySet<PaymentLink>() };
            context.AddNumberSeries("PaymentNo", "\"PAY\"####");
            context.AddNumberSeries("UserAccountNo", "\"ACC\"####");
            context.AddNumberSeries("TransactionNo", "\"TRN\"####");
            // Account 4 belongs to debtor 2 and starts with a balance of 10.
            var account = context.Account.Add(new Account { Id = 4, No = "A-4", OwnerId = 2, Balance = 10 });
            // Accepted with 40 of its 100 unused; the link below pays the other 60.
            var payment = new Payment { Id = 1, Amount = 100, UnusedAmount = 40, Accepted = true, DebitorId = 2 };
            var paid = new PaymentLink { Id = 3, PaymentId = 1, Payment = payment, InvoiceId = 7, Amount = 60 };

            // The first save, as Edit, books the 40 leftover: the balance goes from 10 to 50,
            // unused drops to 0 and an internal payment of 40 appears. The second save, as
            // EditAccepted, must not book it again, so the balance stays 50.
            new IncomingPaymentFormViewModel { DbContext = context, DataAction = DataAction.Edit, EditObject = payment, InvoicesPaidBy = new ObservableCollection<PaymentLink> { paid } }.SaveChanges();
            new IncomingPaymentFormViewModel { DbContext = context, DataAction = DataAction.EditAccepted, EditObject = payment, InvoicesPaidBy = new ObservableCollection<PaymentLink> { paid } }.SaveChanges();

            Assert.Equal(50, account.Balance);
            Assert.Equal("A-4", account.No);
            Assert.Equal(0, payment.UnusedAmount);
            Assert.Equal(40, context.Payment.Local.Single(x => x.Internal).Amount);
        }

        [Fact]
        public void SavingAnAcceptedPaymentWithALeftoverWhoseNumberSeriesKeepsFailingReportsTheFailure()
        {
            // Unlike the test above, no number series is added to this context.
            var context = new AccountsContext { PaymentLink = new MemorySet<PaymentLink>() };
            var payment = new Payment { Id = 1, Amount = 100, UnusedAmount = 40, Accepted = true, DebitorId = 2 };
            var form = new IncomingPaymentFormViewModel { DbContext = context, DataAction = DataAction.Edit, EditObject = payment, InvoicesPaidBy = new ObservableCollection<PaymentLink>() };

            // The save runs on another task with a 30-second wait, so a save that never returns
            // fails the test through Wait returning false instead of blocking the run; inside, any
            // exception counts as the expected report.
            Assert.True(Task.Run(() => Assert.ThrowsAny<Exception>(() => form.SaveChanges())).Wait(TimeSpan.FromSeconds(30)));
        }

        [Fact]
        public void SavingAnEditedAccountKeepsItsNumber()
        {
            var context = new AccountsContext();
            context.AddNumberSeries("UserAccountNo", "\"PAY\"####");
            // The account already has a number, and saving an edit must keep it rather than draw a
            // new one from the series.
            var account = new Account { Id = 4, No = "A-4" };

            new AccountFormViewModel { DbContext = context, DataAction = DataAction.Edit, EditObject = account }.SaveChanges();

            Assert.Equal("A-4", account.No);
        }

        /// <summary>
        /// Adds a payment and one link sharing the same Id, setting both the navigation properties
        /// and the foreign keys. Either document may be null, which leaves its key null. The
        /// payment's Amount equals the link amount, and its UnusedAmount stays at the default.
        /// </summary>
        private static PaymentLink Link(PaymentsContext context, int id, Invoice invoice, CreditNote creditNote, decimal amount)
        {
            var payment = context.Payment.Add(new Payment { Id = id, Amount = amount });
            return context.PaymentLink.Add(new PaymentLink { Id = id, PaymentId = id, Payment = payment, Invoice = invoice, InvoiceId = invoice?.Id, CreditNote = creditNote, CreditNoteId = creditNote?.Id, Amount = amount });
        }

        /// <summary>The program's context with the payment sets held in memory; SaveChanges only counts.</summary>
        private class PaymentsContext : WellaVoDbContext
        {
            /// <summary>
            /// Only Payment and PaymentLink are replaced here; tests that need other sets in memory
            /// assign them in their initialisers.
            /// </summary>
            public PaymentsContext()
                : base("Data Source=PaymentsTests;Initial Catalog=WellaVo;Integrated Security=True")
            {
                this.Payment = new MemorySet<Payment>();
                this.PaymentLink = new MemorySet<PaymentLink>();
            }

            public int Saved { get; private set; }

            /// <summary>
            /// Writes nothing; each call raises Saved by one and returns the new count.
            /// </summary>
            public override int SaveChanges()
            {
                return ++this.Saved;
            }
        }

        /// <summary>The import tests' context with its number series; SaveChanges writes nothing.</summary>
        private class AccountsContext : InfrastructureTests.ImportContext
        {
            /// <summary>
            /// Reports zero rows on every call, so saves in these tests change only in-memory
            /// state.
            /// </summary>
            public override int SaveChanges()
            {
                return 0;
            }
        }
    }
}
