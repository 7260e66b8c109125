/*
 * Tests how invoices and credit notes are generated from services rendered and how a service
 * rendered is saved, all against an in-memory context whose connection is a stand-alone SQL Server
 * connection object. UseTheTestDatabase, run from DataTests' type initializer, registers a
 * connection factory that hands a ServicesConnection to any context built on TestConnectionString.
 * It also registers a token resolver that answers for that connection itself. Each ServicesContext
 * links itself to its connection, so when the code under test sends SQL, ServicesCommand records
 * the text and ServicesDatabase answers it from the context's Setup rows or from fixed values.
 * Category lookups are answered by entries written into the program's static category cache before
 * each test.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.ServicesDone;
    using Xunit;

    public class ServicesDoneTests
    {
        /// <summary>The connection string under which the contexts of these tests reach ServicesDatabase.</summary>
        private const string TestConnectionString = "Data Source=ServicesDoneTests;Initial Catalog=WellaVo;Integrated Security=True";

        /// <summary>
        /// Runs DataTests' type initializer, which installs the hooks of UseTheTestDatabase, before
        /// any test of this class builds a context.
        /// </summary>
        static ServicesDoneTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
        }

        /// <summary>
        /// Runs from DataTests' type initializer, before any context fixes the configuration:
        /// contexts on the test connection string get a ServicesConnection, whose provider is SQL
        /// Server at a fixed version; every other context keeps its own connection.
        /// </summary>
        internal static void UseTheTestDatabase()
        {
            DbConfiguration.Loaded += (sender, e) =>
            {
                // Wraps the factory EF already had, so only the test connection string is diverted
                // and other contexts keep their own connections.
                e.ReplaceService<IDbConnectionFactory>((factory, key) => new ServicesConnectionFactory(factory));
                // For ServicesConnection the token comes from ServicesManifestTokenResolver, so
                // the wrapped resolver is not called for it.
                e.ReplaceService<IManifestTokenResolver>((resolver, key) => new ServicesManifestTokenResolver(resolver));
            };
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so these entries are written again before
        /// each one; because the cache is static, they also stay for later tests.
        /// </summary>
        public ServicesDoneTests()
        {
            // The system categories as the program's category lookups hold them once read from the
            // database of its connection string.
            var categories = (ConcurrentDictionary<Tuple<string, int, int>, Category>)typeof(CategoryEnums)
                .GetField("Cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Keys are the program's connection string, the category type and the category number;
            // invoice status 1 and payment method 2 are asserted as 41 and 52 in the invoice test.
            categories[Tuple.Create(WellaVoDbContext.ConnectionString, (int)CategoryTypeEnum.InvoiceStatus, 1)] = new Category { Id = 41 };
            categories[Tuple.Create(WellaVoDbContext.ConnectionString, (int)CategoryTypeEnum.PaymentMethod, 2)] = new Category { Id = 52 };
            categories[Tuple.Create(WellaVoDbContext.ConnectionString, (int)CategoryTypeEnum.PriceListType, 1)] = new Category { Id = 61 };
        }

        [Fact]
        public void AnInvoiceFromServicesBillsTheRecipientForEachServiceInItsUnitAndTakesTheDueDayFromSetup()
        {
            var context = new ServicesContext();
            // The invoice due day is read from Setup by name; 14 reaches the period function as
            // its first argument, as the Commands assertion checks.
            context.Setup.Add(new Setup { Id = 2, Name = "DueDay.Invoice", Value = "14" });
            // This finance record belongs to the buyer, Company 2, and gives the invoice its
            // payment terms 3.
            context.CompanyFinance.Add(new CompanyFinance { Id = 2, CompanyId = 2, PaymentTermsId = 3, VatRegNo1 = "CD" });
            var services = context.Services(2, 7);

            var result = InvoiceGenerator.Generate(2, context, services);

            var invoice = result.Item1;
            Assert.Equal("Care Ltd", invoice.SellerName);
            Assert.Equal("Ann Client", invoice.BuyerName);
            // The seller's VAT number joins VatRegNo1 AB and VatRegNo2 123 with no space.
            Assert.Equal("AB123", invoice.SellerVatNo);
            Assert.Null(invoice.BuyerVatNo);
            Assert.Equal(3, invoice.PaymentTermsId);
            // Currency 5 matches the seller's finance record; the buyer's record has none.
            Assert.Equal(5, invoice.CurrencyId);
            Assert.Equal(41, invoice.InvoiceStatusId);
            Assert.Equal(52, invoice.PaymentMethodId);
            Assert.Equal(ServicesDatabase.DueDate, invoice.PaymentDueDate);
            Assert.Contains(((ServicesConnection)context.Database.Connection).Commands, x => x.StartsWith("select dbo.GetNextPeriodDate(14,"));

            // There is one line per service, numbered from 1, each pointing back to its service by
            // Id.
            Assert.Equal(new[] { 1, 2 }, result.Item2.Select(x => x.LineNo));
            Assert.Equal(new int?[] { 11, 12 }, result.Item2.Select(x => x.ServiceRenderedId));
            // Quantities are in hours, the services' unit: 90 minutes give 1.5 and 30 minutes give
            // 0.5.
            Assert.Equal(new[] { 1.5m, 0.5m }, result.Item2.Select(x => x.Quantity));
            // Net is 1.5 × 30 + 0.5 × 40 = 45 + 20 = 65; 20% VAT gives 13 and the total 78.
            Assert.Equal(65m, invoice.NetAmount);
            Assert.Equal(13m, invoice.VatAmount);
            Assert.Equal(78m, invoice.TotalAmount);

            // With no services there is nothing to bill, and the generator returns null.
            Assert.Null(InvoiceGenerator.Generate(2, context, new List<ServiceRendered>()));
        }

        [Fact]
        public void AnInvoiceIsGeneratedWhileTheCompanyHasOnlyClosedFinanceRecords()
        {
            var context = new ServicesContext();
            // Company 1's only finance record gets an end date that falls before the services'
            // start.
            context.CompanyFinance.Local.Single(x => x.CompanyId == 1).ThruDate = new DateTime(2029, 12, 31);

            var invoice = InvoiceGenerator.Generate(2, context, context.Services(2, 7)).Item1;

            // The invoice is still built: the seller name comes from Company, the VAT number is
            // then null, and the currency stays 5.
            Assert.Equal("Care Ltd", invoice.SellerName);
            Assert.Null(invoice.SellerVatNo);
            Assert.Equal(5, invoice.CurrencyId);
        }

        [Fact]
        public void ACreditNoteFromServicesHasTheCareGiverSellToTheCompanyUnderItsTermsAndSystemCategories()
        {
            var context = new ServicesContext();
            // Due day 30 under this setup name reaches the period function, as the Commands
            // assertion below checks.
            context.Setup.Add(new Setup { Id = 2, Name = "DueDay.CredintNote", Value = "30" });
            // The care giver, Company 7, needs a finance record; its payment terms 3 go onto the
            // note.
            context.CompanyFinance.Add(new CompanyFinance { Id = 2, CompanyId = 7, PaymentTermsId = 3 });
            context.PaymentTerms.Add(new PaymentTerms { Id = 3, Code = "net 30" });
            // The credit-note status and payment method are given as Category rows of the context,
            // and the note then carries them as 91 and 52.
            context.Category.Add(new Category { Id = 91, CategoryTypeId = (int)CategoryTypeEnum.CreditNoteStatus, No = 1 });
            context.Category.Add(new Category { Id = 52, CategoryTypeId = (int)CategoryTypeEnum.PaymentMethod, No = 2 });
            var services = new ObservableCollection<ServiceRendered>(context.Services(2, 7));

            var result = CreditNoteGenerator.GenerateCreditNote(services, context);

            var note = result.Item1;
            // The roles swap: the care giver sells and the company buys.
            Assert.Equal("Care Ltd", note.BuyerName);
            Assert.Equal("Bob Carer", note.SellerName);
            // As buyer, the company's VAT number is AB 123 with a space, unlike the invoice's
            // AB123.
            Assert.Equal("AB 123", note.BuyerVatNo);
            Assert.Null(note.SellerVatNo);
            Assert.Equal(3, note.PaymentTermsId);
            Assert.Equal(91, note.CreditNoteStatusId);
            Assert.Equal(52, note.PaymentMethodId);
            Assert.Equal(ServicesDatabase.DueDate, note.PaymentDueDate);
            Assert.Contains(((ServicesConnection)context.Database.Connection).Commands, x => x.StartsWith("select dbo.GetNextPeriodDate(30,"));
            Assert.Equal(new int?[] { 11, 12 }, result.Item2.Select(x => x.ServiceRenderedId));
            // These are the same two services as in the invoice test, so the total is again 78.
            Assert.Equal(78m, note.TotalAmount);

            Assert.Null(CreditNoteGenerator.GenerateCreditNote(new ObservableCollection<ServiceRendered>(), context));
        }

        [Fact]
        public void ACareGiverWithoutAnOpenFinanceRecordGetsNoCreditNote()
        {
            // A fresh context has no finance record for Company 7, so no credit note is generated.
            var context = new ServicesContext();
            var services = new ObservableCollection<ServiceRendered>(context.Services(2, 7));

            Assert.Null(CreditNoteGenerator.GenerateCreditNote(services, context));
        }

        [Fact]
        public void AServiceRenderedIsSavedAtTheCurrentPricesAndLastsAtLeastTheMinimumRoundedUpToTheStep()
        {
            var start = new DateTime(2030, 3, 4, 8, 0, 0);

            // Saves a 50-minute service; the prices come from the SQL price functions (30 sell, 18
            // buy), while the VAT rate and unit come from the service detail.
            var model = Save(50);
            Assert.Equal(30m, model.EditObject.SellPrice);
            Assert.Equal(18m, model.EditObject.BuyPrice);
            Assert.Equal(20m, model.EditObject.VatRateValue);
            Assert.Equal(4, model.EditObject.MeasureUnitId);
            Assert.True(model.DialogResult);
            // Each Save uses a new context, so exactly one SaveChanges call was made.
            Assert.Equal(1, ((ServicesContext)model.DbContext).Saved);

            // Past the minimum of 30 minutes, 50 round up to the next 15-minute step; 20 rise to the
            // minimum; 45 lie on a step.
            Assert.Equal(start.AddMinutes(60), model.EditObject.EndTime);
            Assert.Equal(start.AddMinutes(30), Save(20).EditObject.EndTime);
            Assert.Equal(start.AddMinutes(45), Save(45).EditObject.EndTime);

            // Builds and saves a form for service 9 whose price-list line sets a 30-minute minimum
            // and a 15-minute rounding step.
            ServiceRenderedFormViewModel Save(int minutes)
            {
                var form = new ServiceRenderedFormViewModel
                {
                    DbContext = new ServicesContext(),
                    DataAction = DataAction.Edit,
                    EditObject = new ServiceRendered { ServiceId = 9, StartTime = start, EndTime = start.AddMinutes(minutes) },
                    Services = new ObservableCollection<ServiceRenderedServiceDetail> { new ServiceRenderedServiceDetail { Id = 9, MeasureUnitId = 4, VatRate = new VatRate { Value = 20 } } },
                    PriceListDetails = new ObservableCollection<ActivePriceListLinesDetail>
                    {
                        new ActivePriceListLinesDetail { ItemId = 9, MinimumQuantity = 30, MinQuantityUnitCode = "min", RoundingStep = 15, RoundingUnitCode = "min" },
                    },
                };
                form.SaveChanges();
                return form;
            }
        }

        /// <summary>
        /// The program's context with its sets held in memory; its connection is the test database,
        /// which answers the SQL that the code sends itself.
        /// </summary>
        internal class ServicesContext : WellaVoDbContext
        {
            static ServicesContext()
            {
                // Like the program's context, this one never creates its database.
                Database.SetInitializer<ServicesContext>(null);
            }

            /// <summary>
            /// The base constructor gets a ServicesConnection from the factory registered in
            /// UseTheTestDatabase, and the cast below relies on that.
            /// </summary>
            public ServicesContext()
                : base(TestConnectionString)
            {
                ((ServicesConnection)this.Database.Connection).Context = this;
                // Only these sets are replaced; ServicesDatabase reads Setup.Local through the
                // connection's Context.
                this.Setup = new MemorySet<Setup>();
                this.Company = new MemorySet<Company>();
                this.CompanyFinance = new MemorySet<CompanyFinance>();
                this.PaymentTerms = new MemorySet<PaymentTerms>();
                this.Category = new MemorySet<Category>();
                var currency = new Currency { Id = 5, Code = "EUR" };
                // Setup CompanyId names Company 1, Care Ltd, which the tests expect as seller on
                // invoices and buyer on credit notes.
                this.Setup.Add(new Setup { Id = 1, Name = "CompanyId", Value = "1" });
                this.Company.Add(new Company { Id = 1, Name = "Care Ltd" });
                this.Company.Add(new Company { Id = 2, Name = "Ann Client", IsCareRecipient = true });
                this.Company.Add(new Company { Id = 7, Name = "Bob Carer", IsCareGiver = true });
                // At first only Company 1 has a finance record; the tests add any others they
                // need.
                this.CompanyFinance.Add(new CompanyFinance { Id = 1, CompanyId = 1, VatRegNo1 = "AB", VatRegNo2 = "123", Currency = currency, CurrencyId = 5 });
            }

            /// <summary>
            /// Counts SaveChanges calls; nothing is written, and the sets' Local views hold the
            /// data.
            /// </summary>
            public int Saved { get; private set; }

            public override int SaveChanges()
            {
                return ++this.Saved;
            }

            /// <summary>Two finished services of the giver for the recipient, priced per hour with 20% VAT.</summary>
            public List<ServiceRendered> Services(int clientId, int socialWorkerId)
            {
                // Both services are measured in hours, so the generators turn minutes into hours.
                var hour = new MeasureUnit { Id = 4, Name = "Hour", Code = "h" };
                var care = new Item { Id = 9, Name = "Home care" };
                var start = new DateTime(2030, 3, 4, 8, 0, 0);
                // Service 11 lasts 90 minutes at 30 and service 12 lasts 30 minutes at 40 the next
                // day; both carry 20% VAT.
                return new List<ServiceRendered>
                {
                    new ServiceRendered { Id = 11, ClientId = clientId, SocialWorkerId = socialWorkerId, Service = care, ServiceId = 9, MeasureUnit = hour, MeasureUnitId = 4, SellPrice = 30, VatRateValue = 20, StartTime = start, EndTime = start.AddMinutes(90) },
                    new ServiceRendered { Id = 12, ClientId = clientId, SocialWorkerId = socialWorkerId, Service = care, ServiceId = 9, MeasureUnit = hour, MeasureUnitId = 4, SellPrice = 40, VatRateValue = 20, StartTime = start.AddDays(1), EndTime = start.AddDays(1).AddMinutes(30) },
                };
            }
        }

        /// <summary>
        /// The test database: answers the setup values by name, the price functions and the period
        /// function with fixed values; it records each command.
        /// </summary>
        private static class ServicesDatabase
        {
            public static readonly DateTime DueDate = new DateTime(2030, 4, 1);

            /// <summary>
            /// Chooses the answer by the SQL text's prefix and returns a table whose reader stands
            /// in for the server's result.
            /// </summary>
            public static DataTable Answer(ServicesConnection connection, string sql, DbParameterCollection parameters)
            {
                var table = new DataTable();
                // Returns one row for each Setup entry of the linked context whose name equals the
                // @name parameter, so an unknown name gives an empty table.
                if (sql.StartsWith("select cast(value as int) from Setup"))
                {
                    table.Columns.Add("value", typeof(int));
                    var name = (string)parameters["@name"].Value;
                    var context = connection.Context;
                    foreach (var setup in context.Setup.Local.Where(x => x.Name == name))
                    {
                        table.Rows.Add(int.Parse(setup.Value));
                    }
                }
                else if (sql.StartsWith("select dbo.GetCurrentItemSellPrice(") || sql.StartsWith("select dbo.GetCurrentItemBuyPrice("))
                {
                    table.Columns.Add("price", typeof(decimal));
                    // Returns sell price 30 and buy price 18, whatever item or date the call
                    // names.
                    table.Rows.Add(sql.Contains("Sell") ? 30m : 18m);
                }
                else if (sql.StartsWith("select * from LocationDataInfo where ("))
                {
                    // No vehicle has a position yet: the view's columns and no rows.
                    foreach (var property in typeof(LocationDataInfo).GetProperties())
                    {
                        // Columns are added untyped, one for each LocationDataInfo property.
                        table.Columns.Add(property.Name);
                    }
                }
                else if (sql.StartsWith("select dbo.GetNextPeriodDate("))
                {
                    // Every period call gets DueDate, so tests compare due dates with it and check
                    // the arguments through Commands.
                    table.Columns.Add("date", typeof(DateTime));
                    table.Rows.Add(DueDate);
                }
                else
                {
                    // SQL that the test database does not know fails the test at once instead of
                    // returning an empty result.
                    throw new InvalidOperationException("The test database has no answer to: " + sql);
                }

                return table;
            }
        }

        private class ServicesConnectionFactory : IDbConnectionFactory
        {
            private readonly IDbConnectionFactory factory;

            public ServicesConnectionFactory(IDbConnectionFactory factory)
            {
                this.factory = factory;
            }

            /// <summary>
            /// Only the exact test connection string is diverted; any other goes to the wrapped
            /// factory.
            /// </summary>
            public DbConnection CreateConnection(string nameOrConnectionString)
            {
                return nameOrConnectionString == TestConnectionString ? new ServicesConnection() : this.factory.CreateConnection(nameOrConnectionString);
            }
        }

        private class ServicesManifestTokenResolver : IManifestTokenResolver
        {
            private readonly IManifestTokenResolver resolver;

            public ServicesManifestTokenResolver(IManifestTokenResolver resolver)
            {
                this.resolver = resolver;
            }

            public string ResolveManifestToken(DbConnection connection)
            {
                return connection is ServicesConnection ? "2008" : this.resolver.ResolveManifestToken(connection);
            }
        }

        /// <summary>
        /// A connection that never reaches a server: Open and Close only switch its state, and
        /// ServicesDatabase answers its commands.
        /// </summary>
        internal class ServicesConnection : DbConnection
        {
            private ConnectionState state = ConnectionState.Closed;

            /// <summary>
            /// Set by ServicesContext's constructor; Answer reads Setup rows through it.
            /// </summary>
            public ServicesContext Context { get; set; }

            /// <summary>
            /// Holds each command text in the order it ran, for the due-day assertions to read.
            /// </summary>
            public List<string> Commands { get; } = new List<string>();

            public override string ConnectionString { get; set; } = TestConnectionString;

            public override string Database => "WellaVo";

            public override string DataSource => "ServicesDoneTests";

            public override string ServerVersion => "10.00.0000";

            public override ConnectionState State => this.state;

            /// <summary>
            /// Returns SqlClientFactory, so EF treats the connection as SQL Server.
            /// </summary>
            protected override DbProviderFactory DbProviderFactory => SqlClientFactory.Instance;

            public override void ChangeDatabase(string databaseName)
            {
            }

            public override void Close()
            {
                this.SetState(ConnectionState.Closed);
            }

            public override void Open()
            {
                this.SetState(ConnectionState.Open);
            }

            /// <summary>
            /// Raises StateChange with the old and new state, as a real connection does.
            /// </summary>
            private void SetState(ConnectionState newState)
            {
                var oldState = this.state;
                this.state = newState;
                this.OnStateChange(new StateChangeEventArgs(oldState, newState));
            }

            /// <summary>
            /// Transactions are not supported, so code that begins one on this connection fails.
            /// </summary>
            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
            {
                throw new NotSupportedException();
            }

            protected override DbCommand CreateDbCommand()
            {
                return new ServicesCommand(this);
            }
        }

        private class ServicesCommand : DbCommand
        {
            private readonly ServicesConnection connection;

            /// <summary>
            /// A SqlCommand is kept only for its parameter collection, which accepts SqlParameter
            /// objects.
            /// </summary>
            private readonly SqlCommand parameters = new SqlCommand();

            public ServicesCommand(ServicesConnection connection)
            {
                this.connection = connection;
            }

            public override string CommandText { get; set; }

            public override int CommandTimeout { get; set; }

            public override CommandType CommandType { get; set; }

            public override bool DesignTimeVisible { get; set; }

            public override UpdateRowSource UpdatedRowSource { get; set; }

            protected override DbConnection DbConnection { get; set; }

            protected override DbParameterCollection DbParameterCollection => this.parameters.Parameters;

            protected override DbTransaction DbTransaction { get; set; }

            public override void Cancel()
            {
            }

            /// <summary>
            /// Only the reader path is answered; ExecuteNonQuery and ExecuteScalar throw.
            /// </summary>
            public override int ExecuteNonQuery()
            {
                throw new NotSupportedException();
            }

            public override object ExecuteScalar()
            {
                throw new NotSupportedException();
            }

            public override void Prepare()
            {
            }

            protected override DbParameter CreateDbParameter()
            {
                // Returns a SqlParameter because the SqlCommand's collection above takes only that
                // type.
                return new SqlParameter();
            }

            /// <summary>
            /// Records the text before answering, so Commands holds it even when Answer throws.
            /// </summary>
            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
            {
                this.connection.Commands.Add(this.CommandText);
                return ServicesDatabase.Answer(this.connection, this.CommandText, this.DbParameterCollection).CreateDataReader();
            }
        }
    }
}
