namespace WellaVo.Tests
{
    using System;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Sales;
    using Xunit;

    public class SalesTests
    {
        [Fact]
        public void SubscriptionTemplateOffersPaymentPeriodsWithinTheContractAndChecksItsPeriods()
        {
            var model = new SubscriptionTemplateFormViewModel { DataAction = DataAction.New, Parameters = new object[0] };
            model.InitModel();

            Assert.Equal(new[] { 1 }, model.PaymentPeriods.Values);
            model.ContractPeriod = 6;
            Assert.Equal(new[] { 1, 3, 6 }, model.PaymentPeriods.Values);
            Assert.Equal(6, model.EditObject.ContractPeriod);

            model.ContractPeriod = 1;
            model.SelectedIssuingInvoice = model.IssuingInvoice[0];
            Assert.True(model.IsValid);

            model.TestPeriod = 31;
            Assert.NotNull(model["TestPeriod"]);
            Assert.NotNull(model["ContractPeriod"]);
            model.TestPeriod = 30;
            Assert.Null(model["TestPeriod"]);

            model.DiscountPeriod = 2;
            Assert.NotNull(model["DiscountPeriod"]);
            model.DiscountPeriod = 1;

            model.ValidFrom = DateTime.Today;
            model.ValidTo = DateTime.Today;
            Assert.NotNull(model["ValidTo"]);
            Assert.False(model.IsValid);
        }

        [Fact]
        public void SubscriptionLineMainItemIsOneFixedUnitWithinItsMaximum()
        {
            var model = new SubscriptionLineTemplateFormViewModel();

            model.IsMainItem = true;
            Assert.True(model.FixedAmount);
            Assert.Equal(1, model.Amount);
            Assert.NotNull(model["Amount"]);
            Assert.NotNull(model["MaxMainItemUnits"]);

            model.MaxMainItemUnits = 1;
            Assert.Null(model["Amount"]);
            Assert.Null(model["MaxMainItemUnits"]);
            Assert.NotNull(model["SelectedItem"]);
            Assert.False(model.IsValid);
        }

        [Fact]
        public void InvoiceCancellationOffersACreditNoteOnlyForPaymentsThatAreNotCashOrCheque()
        {
            var model = new InvoiceCancellationFormViewModel { Parameters = new object[] { PaymentMethodEnum.Cash.ToString() } };
            model.InitModel();
            Assert.Equal(new[] { "Invoice" }, model.SelectionList);

            model = new InvoiceCancellationFormViewModel { Parameters = new object[] { PaymentMethodEnum.Cheque.ToString() } };
            model.InitModel();
            Assert.Equal(new[] { "Invoice" }, model.SelectionList);

            model = new InvoiceCancellationFormViewModel { Parameters = new object[] { PaymentMethodEnum.BankTransfer.ToString() } };
            model.InitModel();
            Assert.Equal(new[] { "Invoice", "Credit Note" }, model.SelectionList);
            Assert.Equal("Invoice", model.SelectedItem);

            model.SelectedItem = "Credit Note";
            model.ReasonToCancel = "Wrong buyer";
            model.SaveChanges();
            Assert.True(model.DialogResult);
            Assert.Equal(Tuple.Create("Credit Note", "Wrong buyer"), model.ReturnValue);
        }
    }
}
