/*
 * Checks the sales forms: the subscription template and its lines, invoice cancellation, the four
 * document line view models and price list lines. Most tests set a form's properties as a user
 * would, then read back the results and the error text the indexer returns per property. Tests
 * that need data use SalesContext, which holds price lists, VAT rates, setup, companies and items
 * in memory.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using Omu.ValueInjecter;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Infrastructure.ViewModels;
    using WellaVo.Sales;
    using Xunit;

    public class SalesTests
    {
        /// <summary>
        /// Runs DataTests' static setup before any SalesContext is built here.
        /// </summary>
        static SalesTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
        }

        [Fact]
        public void SubscriptionTemplateOffersPaymentPeriodsWithinTheContractAndChecksItsPeriods()
        {
            var model = new SubscriptionTemplateFormViewModel { DataAction = DataAction.New, Parameters = new object[0] };
            model.InitModel();

            // Right after InitModel only 1 is offered. A contract period of 6 widens the payment
            // periods to 1, 3 and 6 and is written through to the edited template.
            Assert.Equal(new[] { 1 }, model.PaymentPeriods.Values);
            model.ContractPeriod = 6;
            Assert.Equal(new[] { 1, 3, 6 }, model.PaymentPeriods.Values);
            Assert.Equal(6, model.EditObject.ContractPeriod);

            model.ContractPeriod = 1;
            // With a contract of 1 and an issuing-invoice option picked, the template is valid.
            model.SelectedIssuingInvoice = model.IssuingInvoice[0];
            Assert.True(model.IsValid);

            // A test period of 31 against a contract of 1 puts an error on both properties; 30 is
            // accepted.
            model.TestPeriod = 31;
            Assert.NotNull(model["TestPeriod"]);
            Assert.NotNull(model["ContractPeriod"]);
            model.TestPeriod = 30;
            Assert.Null(model["TestPeriod"]);

            // A discount period of 2 exceeds the contract of 1 and is rejected; 1 clears the
            // error.
            model.DiscountPeriod = 2;
            Assert.NotNull(model["DiscountPeriod"]);
            model.DiscountPeriod = 1;

            // Equal From and To dates are rejected, and that single error makes the whole form
            // invalid.
            model.ValidFrom = DateTime.Today;
            model.ValidTo = DateTime.Today;
            Assert.NotNull(model["ValidTo"]);
            Assert.False(model.IsValid);
        }

        [Fact]
        public void SubscriptionTemplateRenewsForThePeriodChosenAndNotAtAllWhenSwitchedOff()
        {
            var model = new SubscriptionTemplateFormViewModel { DataAction = DataAction.New, Parameters = new object[0] };
            model.InitModel();

            model.AutomaticRenewal = true;
            // Entry 3 of the offered renewal periods sets RenewalPeriod to 12; switching renewal
            // off clears it to null.
            model.RenewalPeriodString = model.RenewalPeriodsList[3];
            Assert.Equal(12, model.RenewalPeriod);

            model.AutomaticRenewal = false;
            Assert.Null(model.RenewalPeriod);
        }

        [Fact]
        public void SubscriptionLineMainItemIsOneFixedUnitWithinItsMaximum()
        {
            var model = new SubscriptionLineTemplateFormViewModel();

            // Becoming the main item forces a fixed amount of 1, which the default maximum does
            // not allow. A maximum of 1 clears those errors, but with no item chosen the form
            // stays invalid.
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
        public void AStoredMainItemLineWithoutAFixedAmountOpensAsStored()
        {
            var context = new SalesContext();
            context.Setup.Add(new Setup { Name = "CompanyId", Value = "1" });
            context.Company.Add(new Company { Id = 1 });
            // Stored as the main item with FixedAmount false and Amount 2, values that setting
            // IsMainItem would override.
            var stored = new SubscriptionLineTemplate { IsMainItem = true, FixedAmount = false, Amount = 2, MaxMainItemUnits = 3 };
            var model = new SubscriptionLineTemplateFormViewModel { DbContext = context, DataAction = DataAction.Update, EditObject = stored, Parameters = new object[] { 1 } };

            // The test expects InitModel on an update to load these stored values as they are, so
            // the amount stays 2.
            model.InitModel();

            Assert.True(model.IsMainItem);
            Assert.False(model.FixedAmount);
            Assert.Equal(2, model.Amount);
        }

        [Fact]
        public void InvoiceCancellationOffersACreditNoteOnlyForPaymentsThatAreNotCashOrCheque()
        {
            // Parameters carries the payment method's name as a string. Cash and cheque offer only
            // an invoice, while bank transfer adds a credit note and preselects the invoice.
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
            // Saving closes the dialog with a true result and returns the chosen option and the
            // reason as a pair.
            model.SaveChanges();
            Assert.True(model.DialogResult);
            Assert.Equal(Tuple.Create("Credit Note", "Wrong buyer"), model.ReturnValue);
        }

        [Fact]
        public void DocumentLinesLoadAsStoredAndPickingAnItemFillsItsNamePriceVatRateAndUnit()
        {
            var context = new SalesContext();
            var hour = new MeasureUnit { Id = 4, Name = "Hour" };
            // The care item has a unit and a price list line (30 net, 36 gross); the windows item
            // has neither. Both use VAT rate 3, whose value is 20.
            var care = new Item { Id = 9, Name = "Home care", VatRateId = 3, MeasureUnit = hour };
            var windows = new Item { Id = 8, Name = "Windows", VatRateId = 3 };
            context.VatRate.Add(new VatRate { Id = 3, Value = 20 });
            context.PriceList.Add(new PriceList { Id = 1, IsActive = true, Lines = new ObservableCollection<PriceListLine> { new PriceListLine { ItemId = 9, SellPrice = 30, GrossSellPrice = 36 } } });

            // The four line types share the same property names, so one loop drives them all
            // through dynamic.
            var lines = new[]
            {
                Tuple.Create<object, object>(new OfferLineVM(context), new OfferLine { Offer = new Offer() }),
                Tuple.Create<object, object>(new OrderLineVM(context), new OrderLine { Order = new Order() }),
                Tuple.Create<object, object>(new InvoiceLineVM(context), new InvoiceLine { Invoice = new Invoice() }),
                Tuple.Create<object, object>(new CreditNoteLineVM(context), new CreditNoteLine()),
            };
            foreach (var pair in lines)
            {
                // A stored line as the forms load it: calculation off while its values are copied in.
                dynamic stored = pair.Item2;
                stored.Name = "Windows, twice";
                stored.SellItem = windows;
                stored.Quantity = 2m;
                stored.UnitPrice = 25m;
                stored.DiscountPct = 10m;
                stored.VatRate = 10m;
                // 2 × 25 less 10 % is 45, not 22.5, so if copying the values set off a
                // recalculation, the Amount assertion would catch it.
                stored.Amount = 22.5m;
                dynamic line = pair.Item1;
                line.Calculatable = false;
                // Copies the stored line's properties into the view model by matching name and
                // type.
                StaticValueInjecter.InjectFrom(pair.Item1, stored);
                line.Calculatable = true;
                Assert.Equal("Windows, twice", (string)line.Name);
                Assert.Same(windows, (Item)line.SellItem);
                Assert.Equal(new decimal?[] { 2m, 25m, 10m, 10m, 22.5m }, new decimal?[] { line.Quantity, line.UnitPrice, line.DiscountPct, line.VatRate, line.Amount });

                // With calculation back on, picking the care item fills its name and unit, the
                // price list's net and gross prices, and the VAT value looked up through the
                // rate's Id.
                line.SellItem = care;
                Assert.Equal("Home care", (string)line.Name);
                Assert.Same(hour, (MeasureUnit)line.MeasureUnit);
                Assert.Equal(new decimal?[] { 30m, 36m, 20m }, new decimal?[] { line.UnitPrice, line.GrossPrice, line.VatRate });
            }
        }

        [Fact]
        public void PriceListLinesKeepTheirPricesWhenLoadedToEditOrCopy()
        {
            var stored = new PriceListLine { BuyPrice = 18, SellPrice = 30, GrossBuyPrice = 21.6m, GrossSellPrice = 36 };

            var line = new PriceListLineVM();
            // The test expects all four prices exactly as stored, with none recomputed from
            // another during the copy.
            line.InjectFrom(stored);

            Assert.Equal(new decimal?[] { 18m, 30m, 21.6m, 36m }, new[] { line.BuyPrice, line.SellPrice, line.GrossBuyPrice, line.GrossSellPrice });
        }

        /// <summary>The program's context with the price lists, VAT rates, company and items held in memory.</summary>
        private class SalesContext : WellaVoDbContext
        {
            /// <summary>
            /// Each set these tests read is replaced by a MemorySet; the connection string is only
            /// handed to the base class.
            /// </summary>
            public SalesContext()
                : base("Data Source=SalesTests;Initial Catalog=WellaVo;Integrated Security=True")
            {
                this.PriceList = new MemorySet<PriceList>();
                this.VatRate = new MemorySet<VatRate>();
                this.Setup = new MemorySet<Setup>();
                this.Company = new MemorySet<Company>();
                this.CompanyFinance = new MemorySet<CompanyFinance>();
                this.Item = new MemorySet<Item>();
            }
        }
    }
}
