/*
 * Tests infrastructure helpers (IBAN checks, password scores, price and unit conversion, ranges,
 * credit note numbering) and the payment and company imports. The imports run on ImportContext,
 * the program's context with its sets swapped for MemorySet. Their sheets are read from CSV text
 * or from an XLSX file written here, and Parameters maps the import's named constants onto the
 * sheet's columns in order. AddNumberSeries gives an entity an open number series, so imported
 * payments and notes can be numbered. The static constructor runs DataTests' one first, so EF is
 * configured before any context is built.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
    using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
    using Worksheet = Telerik.Windows.Documents.Spreadsheet.Model.Worksheet;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Infrastructure.IbanValidation;
    using Xunit;

    public class InfrastructureTests
    {
        static InfrastructureTests()
        {
            // DataTests fixes EF's provider manifest token in its static constructor, which must
            // run before any context exists; the imports below build contexts.
            RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
            // A null initializer keeps EF from creating or checking the database when an
            // ImportContext is first used.
            Database.SetInitializer<ImportContext>(null);
        }

        [Fact]
        public void IbanValidationChecksCountryLengthAndCheckDigits()
        {
            // Spaces and lower case are accepted. The other three fail on the check digits, on a
            // length one character short, and on an unknown country code.
            Assert.True(IbanValidator.CheckIban("de89 3704 0044 0532 0130 00", true).IsValid);
            Assert.False(IbanValidator.CheckIban("DE88370400440532013000", true).IsValid);
            Assert.False(IbanValidator.CheckIban("DE8937040044053201300", true).IsValid);
            Assert.False(IbanValidator.CheckIban("XX89370400440532013000", true).IsValid);
        }

        [Fact]
        public void PasswordScoreCountsCharacterClassesFromEightCharacters()
        {
            // A three-character password stays Weak even with three kinds of character. From eight
            // characters, letters with a digit give Medium, and adding a symbol gives Strong.
            Assert.Equal(PasswordScore.Blank, PasswordHelper.CheckStrength(string.Empty));
            Assert.Equal(PasswordScore.Weak, PasswordHelper.CheckStrength("a1!"));
            Assert.Equal(PasswordScore.Medium, PasswordHelper.CheckStrength("abcdefg1"));
            Assert.Equal(PasswordScore.Strong, PasswordHelper.CheckStrength("abcdef1!"));
        }

        [Fact]
        public void GrossAndNetPricesConvertBothWays()
        {
            // Gross is net × (1 + rate / 100): 100 at 19 gives 119, and 119 gives 100 back. 12.1
            // at 20 is 12.1 / 1.2 = 10.08333..., asserted to four places.
            Assert.Equal(119m, PriceCalculations.CalculateGrossPrice(100m, 19m));
            Assert.Equal(100m, PriceCalculations.CalculateNetPrice(119m, 19m));
            Assert.Equal(10.0833m, PriceCalculations.CalculateNetPrice(12.1m, 20m));
        }

        [Fact]
        public void MeasureUnitsConvertWithinTheirFamilyOnly()
        {
            // Two hours are 120 minutes, and unit names match regardless of case, as "H" shows.
            // Hours and kilograms share no family, so there is no bigger unit and null comes back.
            Assert.Equal(120m, MeasureUnitConverterHelper.ConvertTo("h", "min", 2m));
            Assert.Equal("min", MeasureUnitConverterHelper.GetTheSmallerMeasureUnit("H", "min"));
            Assert.Null(MeasureUnitConverterHelper.GetTheBiggerMeasureUnit("h", "kg"));
        }

        [Fact]
        public void LengthsConvertLikeTheOtherUnits()
        {
            // Lengths convert both up and down: millimetres to centimetres divides by 10, and
            // metres to centimetres multiplies by 100.
            Assert.Equal(2.5m, MeasureUnitConverterHelper.ConvertTo("mm", "cm", 25m));
            Assert.Equal(200m, MeasureUnitConverterHelper.ConvertTo("m", "cm", 2m));
        }

        [Fact]
        public void RangesInsideALongerOneLeaveNoGapAboveOrBetweenThem()
        {
            // HasGap returns null when the ranges cover 0–255 with nothing missing. Nested ranges
            // such as 10–20 and 30–40 inside 0–255 must not count as gaps above or between them.
            Assert.Null(Range.HasGap(new List<Range> { Range.Create(0, 255), Range.Create(10, 20) }, Range.Create(0, 255)));
            Assert.Null(Range.HasGap(new List<Range> { Range.Create(0, 255), Range.Create(10, 20), Range.Create(30, 40) }, Range.Create(0, 255)));
        }

        [Fact]
        public void ABackDatedDraftCreditNoteGetsItsDraftNumber()
        {
            // CategoryEnums caches categories in a private static dictionary keyed by connection
            // string, category type and status number. Filling it here gives each credit note
            // status the id 70 plus its number, with no Category set needed.
            var categories = (System.Collections.Concurrent.ConcurrentDictionary<System.Tuple<string, int, int>, Category>)typeof(CategoryEnums)
                .GetField("Cache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            foreach (var status in new[] { CreditNoteStatusEnum.Draft, CreditNoteStatusEnum.Sent, CreditNoteStatusEnum.Booked })
            {
                categories[System.Tuple.Create(WellaVoDbContext.ConnectionString, (int)CategoryTypeEnum.CreditNoteStatus, (int)status)] = new Category { Id = 70 + (int)status };
            }
            var context = new ImportContext();
            context.AddNumberSeries("CreditNoteDraftNo", "\"PAY\"####");
            // The note is dated three days back, before the series line's start of yesterday, and
            // its status id 71 is one of the cached ids; it must still get the series' first
            // number.
            var note = new CreditNote { Date = DateTime.Today.AddDays(-3), CreditNoteStatusId = 71 };

            Assert.Equal("PAY0001", DocumentNumberLinks.GenerateNumberSeriesPastDate(note, context, 0, null, DataAction.Add));
        }

        [Fact]
        public void PaymentsImportTurnsRowsIntoIncomingAndOutgoingPaymentsOnce()
        {
            // Semicolon CSV with a header row. R-1 is money in from a partner whose IBAN belongs
            // to company 2. R-2 has a negative amount and a partner with no IBAN. R-0 repeats the
            // stored reference r-0 in other case.
            var csv = "Reference;Amount;Partner;Partner IBAN\nR-1;150.00;Acme;AT611904300234573201\nR-2;-20.50;Unknown shop;\nR-0;5;Old;\n";
            var context = new ImportContext();
            context.Setup.Add(new Setup { Name = "CompanyId", Value = "1" });
            context.Company.Add(new Company { Id = 1, Name = "Own" });
            context.CompanyDetail.Add(new CompanyDetail { Id = 1, CompanyId = 1, Company = "Own" });
            context.CompanyDetail.Add(new CompanyDetail { Id = 2, CompanyId = 2, Company = "Acme Ltd" });
            context.CompanyBankAccount.Add(new CompanyBankAccount { Id = 1, CompanyId = 2, Iban = "AT611904300234573201" });
            context.Payment.Add(new Payment { ReferenceId = "r-0" });
            context.AddNumberSeries("PaymentNo", "\"PAY\"####");

            var import = new PaymentsImportProcessing();
            import.ImportData(Parameters(context, ImportCsv(csv), "ReferenceId", "Amount", "PartnerName", "PartnerIban"));

            Assert.Empty(import.ErrorList);
            // Added lists only the payments new in this import, so two rows came in and R-0 was
            // skipped as already stored.
            var added = context.Payment.Added;
            Assert.Equal(2, added.Count);
            var incoming = added.Single(x => x.ReferenceId == "R-1");
            Assert.True(incoming.Incoming);
            Assert.Equal(150m, incoming.Amount);
            // Money in runs from the partner, company 2, to the own company 1 named in Setup;
            // money out runs from company 1.
            Assert.Equal(2, incoming.DebitorId);
            Assert.Equal(1, incoming.CreditorId);
            Assert.Equal("PAY0001", incoming.No);
            var outgoing = added.Single(x => x.ReferenceId == "R-2");
            Assert.True(outgoing.Outgoing);
            // The negative amount is stored as a positive outgoing amount, and with no IBAN the
            // partner's name is kept as text.
            Assert.Equal(20.5m, outgoing.Amount);
            Assert.Equal("Unknown shop", outgoing.CreditorName);
            Assert.Equal(1, outgoing.DebitorId);
            // Numbers follow the row order from the series' first number.
            Assert.Equal("PAY0002", outgoing.No);
        }

        [Fact]
        public void PaymentsImportAddsNothingWhenOneRowHasAWrongAmount()
        {
            // One good row and one whose amount is not a number.
            var csv = "Reference;Amount\nR-1;150.00\nR-2;abc\n";
            var context = new ImportContext();
            context.Setup.Add(new Setup { Name = "CompanyId", Value = "1" });
            context.Company.Add(new Company { Id = 1, Name = "Own" });
            context.CompanyDetail.Add(new CompanyDetail { Id = 1, CompanyId = 1, Company = "Own" });
            context.AddNumberSeries("PaymentNo", "\"PAY\"####");

            var import = new PaymentsImportProcessing();
            import.ImportData(Parameters(context, ImportCsv(csv), "ReferenceId", "Amount"));

            // One bad amount rejects the whole import: there is a single WrongDataType error and
            // no payment, not even R-1.
            Assert.Equal(ErrorType.WrongDataType, Assert.Single(import.ErrorList).Type);
            Assert.Empty(context.Payment.Added);
        }

        [Fact]
        public void CompaniesImportFromAnXlsxSheet()
        {
            // A header row and two companies. The first row's client number C-7 matches the stored
            // c-7 in other case, and the second row has no client number.
            var sheet = WriteAndReadXlsx(
                new[] { "Client no", "Name", "Street", "Zip", "City", "Country" },
                new[] { "C-7", "Alpine Transport", "Annenstrasse 1", "8020", "Graz", "at" },
                new[] { string.Empty, "Berg Logistik", "Hafenstrasse 2", "4020", "Linz", "Austria" });
            var context = new ImportContext();
            context.Currency.Add(new Currency { Id = 3, Code = "EUR", Name = "Euro" });
            context.Country.Add(new Country { Id = 40, Code = "AT", Name = "Austria" });
            // Company 5 already exists, so with OverrideAll its name is replaced rather than a
            // second company being created.
            context.Company.Add(new Company { Id = 5, Name = "Old name", ClientNo = "c-7", IsActive = true });

            var import = new ImportProcessingCompany();
            var parameters = Parameters(context, sheet, "ClientNo", "Name", "Address", "Zipcode", "City", "Country", "FirstName", "LastName", "RfId");
            parameters.CompanyImportTemplate = ImportCompanyTypeEnum.Company;
            parameters.ImportBehavior = ImportBehavior.OverrideAll;
            import.ImportData(parameters);

            Assert.Empty(import.ErrorList);
            Assert.Empty(import.SkippedRows);
            Assert.Equal("Alpine Transport", context.Company.Local.Single(x => x.Id == 5).Name);
            var created = context.Company.Added.Single();
            Assert.Equal("Berg Logistik", created.Name);
            Assert.False(string.IsNullOrEmpty(created.ClientNo));
            // Both rows get an address, including the updated company. "at" and "Austria" both
            // resolve to country 40, and every finance row takes currency 3, the only currency in
            // the set.
            Assert.Equal(new[] { "Graz", "Linz" }, context.CompanyAddress.Added.Select(x => x.City).OrderBy(x => x));
            Assert.All(context.CompanyAddress.Added, x => Assert.Equal(40, x.CountryId));
            Assert.All(context.CompanyFinance.Added, x => Assert.Equal(3, x.CurrencyId));
        }

        internal static Worksheet ImportCsv(string csv)
        {
            var provider = new CsvFormatProvider();
            // The test CSV strings separate their fields with semicolons.
            provider.Settings.Delimiter = ';';
            return provider.Import(new MemoryStream(Encoding.UTF8.GetBytes(csv))).ActiveWorksheet;
        }

        /// <summary>Writes the rows as an XLSX file of inline strings and reads that file back.</summary>
        private static Worksheet WriteAndReadXlsx(params string[][] rows)
        {
            // A new GUID name keeps runs from sharing or overwriting one temp file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // The document is saved when it is disposed, so the file is complete before it is
                // opened for reading.
                using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
                {
                    var workbookPart = document.AddWorkbookPart();
                    workbookPart.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    // Each cell holds its text inline, so the file needs no shared string table.
                    var data = new SheetData(rows.Select(row => new Row(row.Select(text => new Cell
                    {
                        DataType = CellValues.InlineString,
                        InlineString = new InlineString(new Text(text)),
                    }))));
                    worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(data);
                    // Listing the part under Sheets is what makes it a worksheet of the workbook
                    // for the reader.
                    workbookPart.Workbook.AppendChild(new Sheets(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = "Companies" }));
                }

                using (var file = File.OpenRead(path))
                {
                    // Reading with the Telerik provider yields the same Worksheet type that
                    // ImportCsv returns.
                    return new XlsxFormatProvider().Import(file).ActiveWorksheet;
                }
            }
            finally
            {
                // The temp file is removed even if writing or reading fails.
                File.Delete(path);
            }
        }

        /// <summary>
        /// A template whose data starts on row 2, and the named constants mapped to the sheet's
        /// columns 1, 2, 3... in order; names past the sheet's columns stay unmapped.
        /// </summary>
        internal static ImportProcessingParameter Parameters(WellaVoDbContext context, Worksheet sheet, params string[] constants)
        {
            // Row 1 is the header and data begins on row 2, so the first line of a sheet is never
            // imported as data.
            var template = new ExcelImportTemplate { Id = 1, DataStartRowIndex = 2, HasHeaders = true, HeaderRowIndex = 1 };
            var columns = sheet.UsedCellRange.ColumnCount;
            // Indexes count from 1. With nine names on the six-column company sheet, names 1–6 get
            // columns 1–6, and the last three get 0 and stay unmapped.
            var links = constants.Select((name, i) => new ExcelImportLinkVM(
                new ExcelImportMappingConstant { Id = i + 1, ConstantName = name, DisplayName = name },
                new ExcelImportLink { ColumnIndex = i < columns ? i + 1 : 0, ImportTemplate = template }));
            return new ImportProcessingParameter
            {
                Template = template,
                Sheet = sheet,
                WellaVoContext = context,
                AllColumnConstants = new ObservableCollection<ExcelImportLinkVM>(links),
            };
        }

        /// <summary>The program's context with its sets held in memory.</summary>
        internal class ImportContext : WellaVoDbContext
        {
            /// <summary>
            /// The base constructor gets the test connection string, and the sets below replace the
            /// EF ones so these entities live in memory.
            /// </summary>
            public ImportContext()
                : base("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True")
            {
                this.Setup = new MemorySet<Setup>();
                this.Company = new MemorySet<Company>();
                this.CompanyDetail = new MemorySet<CompanyDetail>();
                this.CompanyBankAccount = new MemorySet<CompanyBankAccount>();
                this.CompanyAddress = new MemorySet<CompanyAddress>();
                this.CompanyContact = new MemorySet<CompanyContact>();
                this.CompanyFinance = new MemorySet<CompanyFinance>();
                this.Currency = new MemorySet<Currency>();
                this.Country = new MemorySet<Country>();
                this.Payment = new MemorySet<Payment>();
                this.NrSeriesEntity = new MemorySet<NrSeriesEntity>();
                this.NrSeriesLink = new MemorySet<NrSeriesLink>();
                this.NrSeries = new MemorySet<NrSeries>();
                this.NrSeriesLine = new MemorySet<NrSeriesLine>();
            }

            /// <summary>
            /// Each typed property casts the base set back to MemorySet so tests can read Added and
            /// Local; the cast holds while the set is one the constructor or a test assigned.
            /// </summary>
            public new MemorySet<Company> Company
            {
                get { return (MemorySet<Company>)base.Company; }
                set { base.Company = value; }
            }

            public new MemorySet<Payment> Payment
            {
                get { return (MemorySet<Payment>)base.Payment; }
                set { base.Payment = value; }
            }

            public new MemorySet<CompanyAddress> CompanyAddress
            {
                get { return (MemorySet<CompanyAddress>)base.CompanyAddress; }
                set { base.CompanyAddress = value; }
            }

            public new MemorySet<CompanyFinance> CompanyFinance
            {
                get { return (MemorySet<CompanyFinance>)base.CompanyFinance; }
                set { base.CompanyFinance = value; }
            }

            public void AddNumberSeries(string entityName, string pattern)
            {
                // Ids count up from the entities already added, so the first call uses 1 and the
                // next 2. The entity, link, series and line of one call share that id.
                var id = this.NrSeriesEntity.Local.Count + 1;
                this.NrSeriesEntity.Add(new NrSeriesEntity { Id = id, EntityName = entityName });
                this.NrSeriesLink.Add(new NrSeriesLink { Id = id, EntityId = id, NrSeriesId = id });
                this.NrSeries.Add(new NrSeries { Id = id, Name = entityName, Pattern = pattern });
                // The line is open, started yesterday, and runs from PAY0001 to PAY9999 in steps
                // of one; every caller here passes a "PAY"#### pattern that matches those numbers.
                this.NrSeriesLine.Add(new NrSeriesLine { Id = id, NrSeriesId = id, IsOpen = true, StartDate = DateTime.Today.AddDays(-1), StartNo = "PAY0001", EndNo = "PAY9999", IncrementBy = 1 });
            }
        }

        [Fact]
        public void EndOfMonthTermsMoveALateInvoiceToTheNextMonthsLastDayAndTheDiscountHoldsAllDay()
        {
            var calculator = new PaymentTermsCalculator();
            // An invoice of 28 February 2030 under net 30 eom is due on 30 April. A payment at
            // 14:00 on 15 March, the tenth day after 5 March, still earns the discount of 2, so
            // the time of day does not cut the last day short.
            Assert.Equal(new DateTime(2030, 4, 30), calculator.GetPaymentDate(new DateTime(2030, 2, 28), "net 30 eom"));
            Assert.Equal(2, calculator.GetDiscount(new DateTime(2030, 3, 15, 14, 0, 0), new DateTime(2030, 3, 5), "2/10 net 30"));
        }
    }
}
