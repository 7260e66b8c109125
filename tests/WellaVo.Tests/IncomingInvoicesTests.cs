/*
 * Tests the incoming invoice form's rules: converting forex amounts at the exchange rate, the two
 * tax modes that exclude each other, the limit on payments and the cost center commands and
 * amount. A "Required" property here reads 1 while its value is missing and 0 once it is set. So a
 * sum of these properties is 0 only when every field is filled.
 */
namespace WellaVo.Tests
{
    using System.Collections.ObjectModel;
    using WellaVo.Data.Models;
    using WellaVo.IncomingInvoices;
    using Xunit;

    public class IncomingInvoicesTests
    {
        [Fact]
        public void IncomingInvoiceConvertsForexAmountsAtTheExchangeRate()
        {
            var model = new IncomingInvoiceFormViewModel { EditObject = new IncomingInvoice() };
            // A new invoice has no exchange rate yet, so the rate counts as missing.
            Assert.Equal(1, model.ExchangeRateRequired);

            model.TotalAmountForex = 1170m;
            model.NetAmountForex = 585m;
            // Without a rate, the forex amounts leave the base amounts at 0.
            Assert.Equal(0m, model.EditObject.TotalAmount);

            model.ExchangeRate = 1.17m;
            // Each forex amount is divided by the rate: 1170 / 1.17 = 1000 and 585 / 1.17 = 500.
            Assert.Equal(1000m, model.EditObject.TotalAmount);
            Assert.Equal(500m, model.EditObject.NetAmount);
            Assert.Equal(0, model.ExchangeRateRequired + model.NetAmountForexRequired + model.TotalAmountForexRequired);
        }

        [Fact]
        public void IncomingInvoiceReverseChargeAndDifferentialTaxationExcludeEachOther()
        {
            var model = new IncomingInvoiceFormViewModel { EditObject = new IncomingInvoice() };

            model.ReverseCharge = true;
            // Turning differential taxation on while reverse charge is set clears reverse charge
            // on the invoice.
            model.DifferentialTaxation = true;
            Assert.False(model.EditObject.ReverseCharge);
            Assert.True(model.EditObject.DifferentialTaxation);

            // Turning reverse charge on again clears differential taxation, so the flag set last
            // wins.
            model.ReverseCharge = true;
            Assert.False(model.DifferentialTaxation);
            Assert.True(model.EditObject.ReverseCharge);
        }

        [Fact]
        public void IncomingInvoiceTakesPaymentsOnlyUpToItsForexTotal()
        {
            var invoice = new IncomingInvoice { TotalAmountForex = 1000m, IncomingInvoicePayments = new ObservableCollection<IncomingInvoicePayments>() };
            var model = new IncomingInvoiceFormViewModel { EditObject = invoice };

            // 600 of the 1000 total leaves room for more payments. Adding 400 reaches 1000, and no
            // further payment is allowed.
            invoice.IncomingInvoicePayments.Add(new IncomingInvoicePayments { Amount = 600m });
            Assert.True(model.CanAddPayments);
            invoice.IncomingInvoicePayments.Add(new IncomingInvoicePayments { Amount = 400m });
            Assert.False(model.CanAddPayments);
        }

        [Fact]
        public void CostCenterUpdateAndDeleteFollowTheSelection()
        {
            var model = new IncomingInvoiceFormViewModel { EditObject = new IncomingInvoice() };
            var raised = 0;
            model.UpdateCostCenterCommand.CanExecuteChanged += (sender, e) => raised++;
            model.DeleteCostCenterCommand.CanExecuteChanged += (sender, e) => raised++;

            // Choosing a cost center raises CanExecuteChanged once on each of the two commands, so
            // the count is 2, and both commands become enabled.
            model.SelectedCostCenter = new IncomingInvoiceCostCenter();
            Assert.Equal(2, raised);
            Assert.True(model.UpdateCostCenterCommand.CanExecute() && model.DeleteCostCenterCommand.CanExecute());
        }

        [Fact]
        public void CostCenterNeedsAPositiveAmount()
        {
            var model = new CostCenterFormViewModel { EditObject = new IncomingInvoiceCostCenter() };
            Assert.Equal(1, model.AmountRequired);

            // A positive amount is stored on the cost center and clears the required flag.
            model.Amount = 250m;
            Assert.Equal(250m, model.EditObject.Amount);
            Assert.Equal(0, model.AmountRequired);
        }
    }
}
