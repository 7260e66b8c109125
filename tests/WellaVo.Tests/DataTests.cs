// Mono's test host on Arm64 has crashed at times while test classes ran side by side, so they run one
// after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WellaVo.Tests
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using WellaVo.Data;
    using WellaVo.Data.Helpers;
    using WellaVo.Data.Models;
    using WellaVo.Data.NumberSeries;
    using Xunit;

    public class DataTests
    {
        static DataTests()
        {
            // The provider manifest token is fixed, so building the model never opens the
            // connection. Every test class that builds a context runs this first, before EF's
            // configuration is locked.
            DbConfiguration.Loaded += (sender, e) => e.ReplaceService<IManifestTokenResolver>((resolver, key) => new FixedManifestTokenResolver());
            ServicesDoneTests.UseTheTestDatabase();
        }

        [Fact]
        public void TheModelOfTheContextMapsEverySet()
        {
            // EdmxWriter builds the context's model and writes it as XML into this buffer; the
            // connection string only names the test database.
            var edmx = new StringBuilder();
            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True"))
            using (var writer = XmlWriter.Create(edmx))
            {
                EdmxWriter.WriteEdmx(context, writer);
            }

            // Every DbSet<T> property yields the name of its T, and Distinct drops a type that two
            // sets share. Each name must then appear as an EntityType, so any set whose type the
            // model leaves out fails the test.
            var sets = typeof(WellaVoDbContext).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0].Name)
                .Distinct()
                .ToList();
            // A floor on the set count keeps the loop from passing on an empty or badly filtered
            // list.
            Assert.True(sets.Count > 150);
            foreach (var entity in sets)
            {
                Assert.Contains("<EntityType Name=\"" + entity + "\"", edmx.ToString());
            }

            // The tables keep the singular names that the code's own SQL uses.
            Assert.Contains("<EntitySet Name=\"Setup\" EntityType=\"Self.Setup\" Schema=\"dbo\" Table=\"Setup\"", edmx.ToString());
        }

        [Fact]
        public void ALeasingBilledInArrearsStepsMonthlyFromItsStartAndStopsAtItsEnd()
        {
            var leasing = new EmployeeLeasing
            {
                FromDate = new DateTime(2030, 3, 15),
                ThruDate = new DateTime(2030, 6, 30),
                Employee = new Employee { FirstName = "Ann", LastName = "Lee" },
            };

            // With false, the first step from 15 March gives 15 April and a quantity of one whole
            // month. The line text names the span 15 March to 14 April and the employee's full
            // name.
            leasing.SetNextInvoiceDate(false);

            Assert.Equal(new DateTime(2030, 4, 15), leasing.NextInvoiceDate);
            Assert.Equal(1, leasing.Quantity);
            Assert.Equal("Leistungszeitraum: 03/15/2030-04/14/2030, Ann Lee", leasing.LineTextMessage);

            // The next run starts from 15 June, and with true the step stops at ThruDate, 30 June.
            // The quantity is the part month 15–30 June, 16 days over June's 30, about 0.533, and
            // the leasing is not yet completed.
            leasing.InvoiceDate = leasing.NextInvoiceDate;
            leasing.NextInvoiceDate = new DateTime(2030, 6, 15);
            leasing.SetNextInvoiceDate(true);

            Assert.Equal(new DateTime(2030, 6, 30), leasing.NextInvoiceDate);
            Assert.Equal(16 / 30.0, leasing.Quantity.Value, 6);
            Assert.False(leasing.Completed);
        }

        [Fact]
        public void MonthlyLeasingsOfMixedStatusesShareADirectlyCollectedInvoice()
        {
            // The invoice calculation also needs the category, invoice, line and link sets in
            // memory, so the import context gets them here.
            var context = new InfrastructureTests.ImportContext
            {
                Category = new MemorySet<Category>(),
                Invoice = new MemorySet<Invoice>(),
                InvoiceLine = new MemorySet<InvoiceLine>(),
                EmployeeLeasingInvoiceLink = new MemorySet<EmployeeLeasingInvoiceLink>(),
            };
            // Setup's CompanyId points at company 1 as the own company, whose finance row carries
            // the currency.
            context.Setup.Add(new Setup { Name = "CompanyId", Value = "1" });
            context.Company.Add(new Company { Id = 1, Name = "Own" });
            context.CompanyFinance.Add(new CompanyFinance { Id = 1, CompanyId = 1, Currency = new Currency { Id = 3, Code = "EUR" }, CurrencyId = 3 });
            context.Category.Add(new Category { Id = 8, CategoryTypeId = (int)CategoryTypeEnum.PaymentMethod, Name = "Bank transfer" });
            // Category ids 10 and 11 are the Issued and DirectlyCollected invoice statuses that
            // the leasings below use.
            context.Category.Add(new Category { Id = 10, CategoryTypeId = (int)CategoryTypeEnum.InvoiceStatus, No = (int)InvoiceStatusEnum.Issued });
            context.Category.Add(new Category { Id = 11, CategoryTypeId = (int)CategoryTypeEnum.InvoiceStatus, No = (int)InvoiceStatusEnum.DirectlyCollected });
            context.AddNumberSeries("Invoice", "\"PAY\"####");
            var buyer = new Company { Id = 2, Name = "Client" };
            // Three monthly leasings share one buyer and one payment method, with statuses Issued,
            // DirectlyCollected and Issued. They end up on one invoice whose status is
            // DirectlyCollected, so the one directly collected leasing decides the invoice's
            // status.
            var leasings = new[] { 10, 11, 10 }.Select(status => new EmployeeLeasing
            {
                Company = buyer,
                IsMonthlyInvoice = true,
                PaymentMethodId = 8,
                InvoiceStatusId = status,
                EmployeeLeasingLine = new System.Collections.ObjectModel.ObservableCollection<EmployeeLeasingLine>(),
            }).ToList();

            var invoice = Assert.Single(LeasingInvoiceCalculator.CreateInvoiceForClient(leasings, context));

            Assert.Equal(11, invoice.InvoiceStatusId);
        }

        [Fact]
        public void ASubscriptionBilledInArrearsIsFirstBilledTheDayAfterItsFirstPeriod()
        {
            // With a one-month period starting 15 January, the first bill covers 15 January to 15
            // February and falls on 16 February, the day after; SetNextInvoiceDate returns false
            // for this ongoing subscription.
            var subscription = new Subscription
            {
                InvoicePeriodStart = new DateTime(2030, 1, 15),
                InvoicePeriod = 1,
                ContractPeriod = 12,
                Status = EventStatusEnum.Ongoing,
            };

            Assert.False(subscription.SetNextInvoiceDate());
            Assert.Equal(new DateTime(2030, 1, 15), subscription.InvoiceStart);
            Assert.Equal(new DateTime(2030, 2, 15), subscription.InvoiceEnd);
            Assert.Equal(new DateTime(2030, 2, 16), subscription.NextInvoiceDate);

            // Cancelling alone makes HasExpired true, with no end date involved.
            subscription.Status = EventStatusEnum.Cancelled;
            Assert.True(subscription.HasExpired());
        }

        [Fact]
        public void ABookedGoodsNoteSavedAgainPutsItsLinesInTheLedgerOnce()
        {
            // Category and WarehouseLedger are held in memory, so the ledger rows the booking adds
            // can be counted from Local.
            using (var context = new WellaVoDbContext("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True")
            {
                Category = new MemorySet<Category>(),
                WarehouseLedger = new MemorySet<WarehouseLedger>(),
            })
            {
                // Note type 3 is the goods receipt category, so the note's lines are booked as
                // debits.
                context.Category.Add(new Category { Id = 3, CategoryTypeId = (int)CategoryTypeEnum.WarehouseNoteType, No = (int)WarehouseOperationEnum.GoodsReceipt });
                var note = new WarehouseGoodsNote { Id = 5, NoteType = 3 };
                note.Lines = new System.Collections.ObjectModel.ObservableCollection<WarehouseGoodsNoteLine> { new WarehouseGoodsNoteLine { ItemId = 1, Quantity = 2 }, new WarehouseGoodsNoteLine { ItemId = 2, Quantity = 3 } };

                note.Booked(context);
                // Booking a second time must not add the lines again: the ledger holds one debit
                // of 2 and one of 3.
                note.Booked(context);

                Assert.Equal(new decimal[] { 2, 3 }, context.WarehouseLedger.Local.Select(x => x.QuantityDebit));
            }
        }

        [Fact]
        public void PaymentTermsGiveTheDueDateAndTheDiscountOfTheDayPaid()
        {
            var calculator = new PaymentTermsCalculator();
            var invoiceDate = new DateTime(2030, 3, 5);

            // In "2/10 net 30", a discount of 2 holds for 10 days and payment is due in 30. An
            // invoice of 5 March is due on 4 April, a payment on 12 March earns 2, and a payment
            // on 20 March earns 0. Words in place of the numbers fail validation.
            Assert.True(calculator.ValidateTerms("2/10 net 30"));
            Assert.False(calculator.ValidateTerms("net thirty"));
            Assert.Equal(new DateTime(2030, 4, 4), calculator.GetPaymentDate(invoiceDate, "2/10 net 30"));
            // The eom form of the same invoice date lands on 30 April, the last day of a month.
            Assert.Equal(new DateTime(2030, 4, 30), calculator.GetPaymentDate(invoiceDate, "net 30 eom"));
            Assert.Equal(2, calculator.GetDiscount(new DateTime(2030, 3, 12), invoiceDate, "2/10 net 30"));
            Assert.Equal(0, calculator.GetDiscount(new DateTime(2030, 3, 20), invoiceDate, "2/10 net 30"));
        }

        [Fact]
        public void AnOrderDiscountIsTheGrossListPriceLessTheGrossTotal()
        {
            // One line with a list price of 100 sells for 90 at a VAT rate of 20. The gross total
            // is 90 + 18 = 108, the gross list price is 100 × 1.2 = 120, and the discount is their
            // difference, 12.
            var order = new Order();
            order.Calculate(new System.Collections.ObjectModel.ObservableCollection<OrderLine>
            {
                new OrderLine { UnitPrice = 100m, Amount = 90m, VatRate = 20m, VatAmount = 18m, Quantity = 1m }
            });

            Assert.Equal(108m, order.TotalAmount);
            Assert.Equal(120m, order.TotalAmountWithoutDiscount);
            Assert.Equal(12m, order.DiscountAmount);
        }

        [Fact]
        public void NumberSeriesHelpersCompareNumbersAndFindOverlappingLines()
        {
            var helper = new NumberSeriesHelper("\"INV\"YYYY####");
            // Equal numbers give NoError, a larger right number gives RightNumberBiggerThenLeft,
            // and a different literal prefix gives StringsNotMatching.
            Assert.Equal(NumberErrorInfo.NoError, helper.CompareNumbers("INV20300005", "INV20300005"));
            Assert.Equal(NumberErrorInfo.RightNumberBiggerThenLeft, helper.CompareNumbers("INV20300005", "INV20300007"));
            Assert.Equal(NumberErrorInfo.StringsNotMatching, helper.CompareNumbers("INV20300005", "ABC20300005"));
            // GetNextNumber gets a number of the current year, so only the four digits change,
            // from 0005 to 0006.
            var year = DateTime.Now.Year.ToString();
            Assert.Equal("INV" + year + "0006", helper.GetNextNumber("INV" + year + "0005"));

            var checker = new NumberSeriesLineChecker("\"INV\"YYYY####");
            var line = new NrSeriesLine { StartNo = "INV20300001", EndNo = "INV20300100" };
            Assert.True(checker.AreNrSeriesLineIntersect(line, new NrSeriesLine { StartNo = "INV20300050", EndNo = "INV20300200" }));
            Assert.False(checker.AreNrSeriesLineIntersect(line, new NrSeriesLine { StartNo = "INV20300101", EndNo = "INV20300200" }));
        }

        [Fact]
        public void NumberSeriesWithASubDigitStartsAndComparesByTheMainNumber()
        {
            // StartSequence returns a number of the current year whose main part begins at 100,
            // ahead of the sub-digit after the point.
            var helper = new NumberSeriesHelper("\"OF\"YYYY###.#");
            Assert.StartsWith("OF" + DateTime.Now.Year + "100", helper.StartSequence("OF2030100.1"));

            var checker = new NumberSeriesLineChecker("\"OF\"YYYY###.#");
            // Lines are compared by their main number: 050.2 lies inside 001–100 and overlaps,
            // while 200–300 does not.
            var line = new NrSeriesLine { StartNo = "OF2030001.1", EndNo = "OF2030100.1" };
            Assert.False(checker.AreNrSeriesLineIntersect(line, new NrSeriesLine { StartNo = "OF2030200.1", EndNo = "OF2030300.1" }));
            Assert.True(checker.AreNrSeriesLineIntersect(line, new NrSeriesLine { StartNo = "OF2030050.2", EndNo = "OF2030300.1" }));
        }

        [Fact]
        public void ANewLoginsPasswordReachesTheWebApiWhole()
        {
            // The password holds a slash, a # and a ?. Each must arrive inside its own path
            // segment, without splitting the path or starting a query or fragment.
            var path = SentPath(() => WebApiClient.Instance.CreateLogin("anna", "Sun/Rise#7?", "admin"));
            Assert.Equal(new[] { "api", "agent", "logins", "createLogin", "anna", "Sun/Rise#7?", "admin" }, path);
        }

        [Fact]
        public void AChangedLoginsPasswordsReachTheWebApiWhole()
        {
            var path = SentPath(() => WebApiClient.Instance.ChangeLoginPassword("anna", "Moon#8?", "Sun/Rise", "admin"));
            Assert.Equal(new[] { "api", "agent", "logins", "changeLoginPassword", "anna", "Moon#8?", "Sun/Rise", "admin" }, path);
        }

        /// <summary>
        /// The path segments of the request that the call sends, unescaped as the web API reads
        /// them. The request is answered here and never leaves the machine.
        /// </summary>
        private static string[] SentPath(Action call)
        {
            // HttpClientHelper keeps its HttpClient in the private static field Client, and the
            // test swaps in one over AnsweringHandler so the request is caught.
            var field = typeof(HttpClientHelper).GetField("Client", BindingFlags.NonPublic | BindingFlags.Static);
            var client = field.GetValue(null);
            var handler = new AnsweringHandler();
            field.SetValue(null, new HttpClient(handler));
            try
            {
                WebApiClient.Instance.SetRequestHeaders("WellaVo", "admin", "secret");
                call();
            }
            finally
            {
                // The original client goes back even if the call throws, so later tests send
                // through it.
                field.SetValue(null, client);
            }

            // AbsolutePath keeps the escapes. Splitting on / before unescaping keeps an escaped
            // slash inside its own segment, so "Sun/Rise" stays one value.
            return handler.Request.RequestUri.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
        }

        private class AnsweringHandler : HttpMessageHandler
        {
            /// <summary>
            /// Set by SendAsync to the last request sent; it is null until a call is made.
            /// </summary>
            public HttpRequestMessage Request { get; private set; }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                this.Request = request;
                // Every request gets an empty 200 OK, so the call completes without any server.
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK));
            }
        }

        private class FixedManifestTokenResolver : IManifestTokenResolver
        {
            public string ResolveManifestToken(System.Data.Common.DbConnection connection)
            {
                // The token is returned without looking at the connection, so EF never opens it to
                // ask the server.
                return "2008";
            }
        }
    }
}
