namespace WellaVo.Tests
{
    using System.Collections.ObjectModel;
    using WellaVo.Data.Models;
    using WellaVo.Payments;
    using Xunit;

    public class PaymentsTests
    {
        [Fact]
        public void IncomingPaymentPaysTheSmallerOfDueAndUnusedAndAnEditedRowMovesTheDifference()
        {
            var invoice = new Invoice { Id = 7, No = "I7", TotalAmount = 150, AmountDue = 150 };
            var model = new IncomingPaymentFormViewModel
            {
                EditObject = new Payment { Amount = 100, UnusedAmount = 100 },
                InvoicesPaidBy = new ObservableCollection<PaymentLink>(),
                OutstandingInvoices = new ObservableCollection<Invoice> { invoice },
            };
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
            Assert.Same(model.EditObject, model.InvoicesPaidBy[0].Payment);
            Assert.EndsWith(" A1,A2", model.ReasonForPayment);
        }
    }
}
