/*
 * Hands out document numbers from number series kept in the database, following the chain
 * NrSeriesEntity to NrSeriesLink to NrSeries to NrSeriesLine. An entity name selects the link
 * valid on a given date, the link selects a series with a pattern, and a started line of that
 * series holds StartNo, EndNo, WarningNo and the counter LastNoUsed. NumberSeriesDatabaseHelper
 * resolves this chain and computes the next number through NumberSeriesHelper, a wrapper over one
 * NumberSeriesCalculator that adds number comparison and date checks. With save set, only the
 * tracked line's LastNoUsed and LastDateUsed change in the context, and nothing here calls
 * SaveChanges. NumberSeriesLineChecker tests whether two lines of one pattern overlap by date and
 * number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using WellaVo.NumberSeries;

namespace WellaVo.Data.NumberSeries
{ 
    public static class NumberSeriesDatabaseHelper
    {
        /// <summary>
        /// Scalar SQL function call used by GetNumberSeriesByDocDate; its result is read as a
        /// nullable invoice id that marks the last invoice to continue numbering from.
        /// </summary>
        private const string SelectLastInvoiceId = @"select dbo.GetLastInvoiceBy(@date,@invoiceStatusId,@paymentMethodId,@pattern)";

        /// <summary>
        /// An empty number gets a fresh main number from the series. Otherwise only the OfferNo
        /// entity is accepted, and the next sub-number is computed from the pattern alone without
        /// reading or updating any NrSeriesLine, so that path never changes LastNoUsed. Once the
        /// sub-part is at its end, it falls back to a fresh main number.
        /// </summary>
        public static string GetNextNumberWithDecimalPoint(string number, Models.WellaVoDbContext context, string entityName = "OfferNo", bool save = false)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                // save is passed as both save and reloadLine, so saving also reloads the line from
                // the database before incrementing.
                return GetNumberSeries(save, save, context, entityName);
            }
            // Case-insensitive comparison, so "offerno" passes as well.
            if (string.Compare("OfferNo", entityName, true) != 0)
            {
                throw new Exception("Invalid Parameters (entityName or number).");
            }
            string pattern = "select Pattern from NrSeries inner join NrSeriesLink on NrSeriesLink.NrSeriesId = NrSeries.Id " +
                "inner join NrSeriesEntity on NrSeriesEntity.Id = NrSeriesLink.EntityId where NrSeriesEntity.EntityName = @entityName " +
                "and (NrSeriesLink.ThruDate is null or NrSeriesLink.ThruDate >= getdate())";
            // Takes the first pattern of any link valid now; with no valid link strSeries is null
            // and still goes to the calculator.
            var strSeries = context.Database.SqlQuery<string>(pattern, new System.Data.SqlClient.SqlParameter("@entityName", entityName)).FirstOrDefault();
            NumberSeriesCalculator calculator = new NumberSeriesCalculator(strSeries);


            if(!calculator.HasReachedSubPartEnd(number))
            {
                // Increment 1 with incrementMainPart false steps only the sub-part and leaves the
                // main number as it is.
                return calculator.GetNextNumber(number, 1, false); 
            }
            else
            {
                return NumberSeriesDatabaseHelper.GetNumberSeries(save, save, context, entityName);
            }
            
        }

        /// <summary>
        /// Resolves the chain for today and returns the next number, throwing instead of returning
        /// error codes. A line with no LastNoUsed starts from StartNo's main part; otherwise
        /// LastNoUsed is advanced by IncrementBy after a length check against the pattern.
        /// </summary>
        public static string GetNumberSeries(bool save, bool reloadLine, Models.WellaVoDbContext databaseContext, string entityName, bool incrementMainDigit = true)
        {
            string newDocNumber = null;
            // Load pulls every row into the context so the Local queries below run in memory and
            // also see added but unsaved rows.
            databaseContext.NrSeriesEntity.Load();

            int entityId = 0;
            try
            {
                // Single throws on zero or several matches; both cases become the same "No Number
                // Series Defined" exception, with the original kept as inner exception.
                entityId = databaseContext.NrSeriesEntity.Local.Where(x => x.EntityName == entityName).Single().Id;
            }
            catch (System.Exception e)
            {
                throw new Exception(string.Format("No Number Series Defined for {0}", entityName), e);
            }

            databaseContext.NrSeriesLink.Load();
            int seriesNrId = 0;
            try
            {
                // A null FromDate counts as the earliest possible date and a null ThruDate as the
                // latest, so open-ended links match; two links valid today for one entity make
                // Single throw.
                seriesNrId = databaseContext.NrSeriesLink.Local.Where(x => x.EntityId == entityId
                                            && (x.FromDate ?? new DateTime(1, 1, 1)) <= DateTime.Today
                                            && DateTime.Today <= (x.ThruDate ?? new DateTime(9999, 12, 31))).Single().NrSeriesId;
            }
            catch (System.Exception e)
            {
                throw new Exception(string.Format("No Number Series Defined for {0}", entityName), e);
            }
            databaseContext.NrSeries.Load();

            // Queries the DbSet, not Local, and has no catch, so a missing series surfaces as the
            // framework's own exception.
            var serie = databaseContext.NrSeries.Single(x => x.Id == seriesNrId);

            databaseContext.NrSeriesLine.Load();

            // Picks the open line with the earliest StartDate that has already started; lines
            // starting after today are ignored.
            var line = databaseContext.NrSeriesLine.Local.Where(x => x.IsOpen && x.NrSeriesId == seriesNrId && x.StartDate <= DateTime.Today).OrderBy(x => x.StartDate).FirstOrDefault();
            if (line == null)
            {
                throw new WellaVo.NumberSeries.NoOpenNrSeriesException(string.Format("No open number series for {0}", entityName));
            }

            if (reloadLine)
            {
                // Reload replaces tracked values with database values, discarding unsaved changes
                // to LastNoUsed so a number taken through another context is seen.
                databaseContext.Entry(line).Reload();
            }
            NumberSeriesHelper nrHelper = new NumberSeriesHelper(serie.Pattern);
            // For dated patterns EndNo carries a date; if that date is before today, at the
            // precision the pattern holds, the line counts as closed.
            if (nrHelper.HasDate() && nrHelper.IsNumberPassToday(line.EndNo, DateTime.Today))
            {
                throw new WellaVo.NumberSeries.NoOpenNrSeriesException(string.Format("No open number series for {0}", entityName));
            }

            if (string.IsNullOrWhiteSpace(line.LastNoUsed))
            {
                // First use of the line: the sequence begins at StartNo's main part with no
                // document date.
                string tempNumber = nrHelper.StartSequence(line.StartNo);

                if (save)
                {
                    line.LastNoUsed = tempNumber;
                    line.LastDateUsed = DateTime.Now;
                }
                return tempNumber;
            }
            else
            {
                // Checked before incrementing: if, for example, the pattern allows 4 main digits
                // and the next main part would need 5, the series is exhausted and an exception is
                // thrown.
                if (nrHelper.GetNextNumberLenght(line.LastNoUsed, line.IncrementBy, incrementMainDigit, DateTime.Today) > nrHelper.DecimalMainPartLength)
                {
                    throw new Exception(string.Format("The {0} number series is exceeded", entityName));
                }

                newDocNumber = nrHelper.GetNextNumber(line.LastNoUsed, line.IncrementBy, incrementMainDigit);

                string dbName = databaseContext.GetDatabaseName();

                // The warning goes out only when saving and the new number equals WarningNo
                // exactly, ignoring case; a number that steps past WarningNo without landing on it
                // sends none.
                if (string.Compare(newDocNumber, line.WarningNo, true) == 0 && save)
                {
                    WellaVo.Data.WebApiClient.Instance.SendNumberSeriesWarning(serie.Name, newDocNumber, line.EndNo); 
                }

                if (save)
                {
                    line.LastNoUsed = newDocNumber;
                    line.LastDateUsed = DateTime.Now;
                }

                return newDocNumber;
            }
        }

        /// <summary>
        /// Extension that reports whether the entity's link has a ThruDate before today. An unknown
        /// entity name gives id 0, and an entity with no link gives a null date, so both return
        /// false.
        /// </summary>
        public static bool NumberSeriesHasExpired(this Models.WellaVoDbContext dbContext, string nrSeriesEntityName)
        {
            dbContext.NrSeriesEntity.Load();
            dbContext.NrSeriesLink.Load();

            int entityId = dbContext.NrSeriesEntity.Local.Where(x => x.EntityName == nrSeriesEntityName).Select(x=>x.Id).FirstOrDefault();

            DateTime? date;
            // Count covers the loaded links of all entities, not only those of this entity.
            if(dbContext.NrSeriesLink.Local.Count > 1)
            {
                // Lifted comparisons with a null FromDate or ThruDate are false, so open-ended
                // links are skipped here; any ThruDate found is on or after today, so this branch
                // never leads to true.
                date = dbContext.NrSeriesLink.Local.Where(x => x.EntityId == entityId
                                            && (DateTime.Today >= x.FromDate && DateTime.Today <= x.ThruDate)
                                            ).Select(x => x.ThruDate).FirstOrDefault();
            }
            else
            {
                // Takes the entity's first link whatever its dates, so an expired ThruDate can be
                // seen here.
                date = dbContext.NrSeriesLink.Local.Where(x => x.EntityId == entityId
                                            ).Select(x => x.ThruDate).FirstOrDefault();
            }

            if(date != null && date.Value < DateTime.Today)
            {
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// Mirrors the lookup in GetNumberSeries, but SingleOrDefault returns 0 instead of throwing
        /// when nothing matches, leading to a search for series 0 that finds no line. Several
        /// matching links still make SingleOrDefault throw. The EndNo date check of GetNumberSeries
        /// is not applied, so this can return true where GetNumberSeries throws.
        /// </summary>
        public static bool HasOpenNumberSeries(this Models.WellaVoDbContext dbContext, string nrSeriesEntityName)
        {
            dbContext.NrSeriesEntity.Load();
            dbContext.NrSeriesLink.Load();
            dbContext.NrSeriesLine.Load();

            int entityId = dbContext.NrSeriesEntity.Local.Where(x => x.EntityName == nrSeriesEntityName)
                .Select(x => x.Id)
                .SingleOrDefault();

            int seriesNrId = dbContext.NrSeriesLink.Local.Where(x => x.EntityId == entityId
                                          && (x.FromDate ?? new DateTime(1, 1, 1)) <= DateTime.Today
                                          && DateTime.Today <= (x.ThruDate ?? new DateTime(9999, 12, 31))).Select(x=>x.NrSeriesId).SingleOrDefault();

                var line = dbContext.NrSeriesLine.Local.Where(x => x.IsOpen && x.NrSeriesId == seriesNrId && x.StartDate <= DateTime.Today).OrderBy(x => x.StartDate).FirstOrDefault();
            if (line != null)
            {
                return true;
            }

                return false;
        }


        /// <summary>
        /// Numbers a document for documentDate and reports problems in Item1 as a code string, with
        /// Item2 the number. Instead of trusting LastNoUsed, it asks the database for the last
        /// matching invoice on that date and continues from its number, so back-dated invoices get
        /// numbers that fit their day.
        /// </summary>
        public static Tuple<string,string> GetNumberSeriesByDocDate(bool save, bool reloadLine, Models.WellaVoDbContext databaseContext, string entityName, DateTime documentDate, Models.Invoice invoice, int invoicePaymentMethodId, int invocieStatusId, bool incrementMainDigit = true)
        {
            string newDocumentNumber = null;

            databaseContext.NrSeriesEntity.Load();

            int entityId = 0;

            try
            {
                entityId = databaseContext.NrSeriesEntity.Local.Where(x => x.EntityName == entityName).Single().Id;
            }
            catch (System.Exception)
            {
                return new Tuple<string,string>("NoNumberSeriesDefine",null);
            }

            // Only links valid on documentDate are loaded, but Local may still hold links loaded
            // earlier, so the same date filter is repeated in memory below.
            databaseContext.NrSeriesLink.Where(x => (x.FromDate == null || x.FromDate <= documentDate) && (x.ThruDate == null || x.ThruDate >= documentDate)).Load();
            int seriesNrId = 0;
            try
            {
                seriesNrId = databaseContext.NrSeriesLink.Local.Where(x => x.EntityId == entityId
                                             && (x.FromDate ?? new DateTime(1, 1, 1)) <= documentDate
                                             && documentDate <= (x.ThruDate ?? new DateTime(9999, 12, 31))).Single().NrSeriesId;
            }
            catch (System.Exception)
            {
                return new Tuple<string, string>("NoNumberSeriesDefine", null);
            }
            databaseContext.NrSeries.Load();

            var serie = databaseContext.NrSeries.Single(x => x.Id == seriesNrId);

            // Loads only non-cancelled lines, yet Local may keep cancelled lines loaded elsewhere
            // in this context; IsOpen is not checked on this path.
            databaseContext.NrSeriesLine.Where(x => x.Cancelled == false).Load();
            Models.NrSeriesLine line = null;
            var linesList = databaseContext.NrSeriesLine.Local.Where(x => x.NrSeriesId == seriesNrId && x.StartDate <= documentDate).OrderBy(x => x.StartDate).ToList();

            // With one line or none, FirstOrDefault and LastOrDefault give the same result, so the
            // chosen line is always the one with the latest StartDate on or before documentDate.
            if(linesList.Count > 1)
            {
                line =  linesList.LastOrDefault();
            }
            else
            {
                line = linesList.FirstOrDefault();
            }

            if (line == null)
            {
                return new Tuple<string, string>("NoOpenNumberSeries", null);
            }

            if (reloadLine)
            {
                databaseContext.Entry(line).Reload();
            }
            NumberSeriesHelper nrHelper = new NumberSeriesHelper(serie.Pattern);
            // The EndNo date is compared with documentDate rather than today.
            if (nrHelper.HasDate() && nrHelper.IsNumberPassToday(line.EndNo, documentDate))
            {
                return new Tuple<string, string>("NoOpenNumberSeries", null);
            }

            if (string.IsNullOrWhiteSpace(line.LastNoUsed))
            {
                // documentDate is passed so that the first number carries the document's date
                // parts.
                string tempNumber = nrHelper.StartSequence(line.StartNo, documentDate);

                if (save)
                {
                    line.LastNoUsed = tempNumber;
                    line.LastDateUsed = DateTime.Now;
                }
                return new Tuple<string, string>(null, tempNumber);
            }
            else
            {
                NumberSeriesHelper nrSeriesHelper = new NumberSeriesHelper(serie.Pattern);
                string docNumber = null;

                if (!string.IsNullOrWhiteSpace(line.LastNoUsed))
                {
                    System.Data.SqlClient.SqlParameter dateParameter = new System.Data.SqlClient.SqlParameter("@date", System.Data.SqlDbType.Date);
                    dateParameter.Value = documentDate;
                    System.Data.SqlClient.SqlParameter invoiceStatuseIdParameter = new System.Data.SqlClient.SqlParameter("@invoiceStatusId", invocieStatusId);
                    System.Data.SqlClient.SqlParameter paymentMethodIdParameter = new System.Data.SqlClient.SqlParameter("@paymentMethodId", invoicePaymentMethodId);
                    System.Data.SqlClient.SqlParameter pattern = new System.Data.SqlClient.SqlParameter("@pattern", serie.Pattern);

                    object res = null;

                    // res is object, so a missing row arrives as a null reference; DBNull is
                    // checked as well.
                    res = databaseContext.Database.SqlQuery<int?>(SelectLastInvoiceId, dateParameter, invoiceStatuseIdParameter, paymentMethodIdParameter,pattern).LastOrDefault();

                    if (res is DBNull || res == null)
                    {
                        // No earlier invoice matches: if StartNo is already taken by any invoice,
                        // ignoring case, the day has no free number.
                        Models.Invoice invoiceWithSameKey = databaseContext.Invoice.Where(i => string.Compare(i.No, line.StartNo, true) == 0).FirstOrDefault();

                        NumberSeriesCalculator nrSeriesCalc = new NumberSeriesCalculator(serie.Pattern);

                        if (invoiceWithSameKey != null)
                        {
                            return new Tuple<string,string>("NoNumberSeriеsForThatDay", null);
                        }
                        else if (invoiceWithSameKey == null && (documentDate == line.StartDate || documentDate >= line.StartDate))
                        {
                            // The line's StartNo becomes the document number.
                            docNumber = line.StartNo;

                            NumberErrorInfo numberCompareResult = nrSeriesHelper.CompareNumbers(docNumber, line.LastNoUsed);

                            // When the comparison reports LastNoUsed as the bigger one by number
                            // or date, save is cleared, so the counter is not moved back and no
                            // warning is sent.
                            if (numberCompareResult == NumberErrorInfo.RightNumberBiggerThenLeft ||
                                numberCompareResult == NumberErrorInfo.RightNumberDateBiggerThenLeftDate)
                            {
                                save = false;
                            }
                        }
                    }
                    else
                    {
                        int invoiceId = (int)res;
                        Models.Invoice inv = databaseContext.Invoice.Where(i => i.Id == invoiceId).FirstOrDefault();

                        NumberSeriesCalculator nrSeriesCalc = new NumberSeriesCalculator(serie.Pattern);
                        // Same rule against the last invoice's number: if LastNoUsed is ahead of
                        // it, the counter stays where it is.
                        NumberErrorInfo numberCompareResult = nrSeriesHelper.CompareNumbers(inv.No, line.LastNoUsed);

                        if (numberCompareResult == NumberErrorInfo.RightNumberBiggerThenLeft ||
                            numberCompareResult == NumberErrorInfo.RightNumberDateBiggerThenLeftDate)
                        {
                            save = false;
                        }

                        // Length check as in GetNumberSeries, but on the last invoice's number and
                        // for documentDate.
                        if (nrSeriesHelper.GetNextNumberLenght(inv.No, line.IncrementBy, incrementMainDigit, documentDate) > nrSeriesHelper.DecimalMainPartLength)
                        {
                            throw new Exception(string.Format("The {0} number series is exceeded", entityName));
                        }

                        // Next number after the last invoice of that day, carrying documentDate
                        // and incrementing the main part.
                        string newDocNumber = nrSeriesCalc.GetNextNumberPastDate(inv.No, documentDate, line.IncrementBy, true);

                        numberCompareResult = nrSeriesHelper.CompareNumbers(newDocNumber, line.EndNo);

                        Models.Invoice invoiceWithKey = null;

                        // A result beyond EndNo, by date or number, means the line has no room for
                        // that day.
                        if(numberCompareResult == NumberErrorInfo.LeftNumberDateBiggerThenRightDate ||
                           numberCompareResult == NumberErrorInfo.LeftNumberBiggerThenRight)
                        {
                            return new Tuple<string, string>("NoNumberSeriеsForThatDay", null);
                        }

                        // If the invoice being numbered is itself the last one found, it keeps the
                        // number it had when loaded or attached, so saving it again does not
                        // advance it.
                        if (invoice.Id == invoiceId)
                        {
                            newDocNumber = databaseContext.Entry(invoice).OriginalValues.GetValue<string>("No");
                        }
                        else
                        {
                            // Otherwise the computed number is checked against existing invoices,
                            // ignoring case, to avoid a duplicate.
                            invoiceWithKey = databaseContext.Invoice.Where(i => string.Compare(i.No, newDocNumber, true) == 0).FirstOrDefault();
                        }

                        if (invoiceWithKey != null && invoice.Id != invoiceId)
                        {
                            return new Tuple<string, string>("NoNumberSeriеsForThatDay", null);
                        }


                        docNumber = newDocNumber;
                    }

                }

                string dbName = databaseContext.GetDatabaseName();

                // Reached with save cleared above, the warning and the counter update are both
                // skipped.
                if (string.Compare(docNumber, line.WarningNo, true) == 0 && save)
                {
                    WellaVo.Data.WebApiClient.Instance.SendNumberSeriesWarning(serie.Name, docNumber, line.EndNo);
                }

                if (save)
                {
                    line.LastNoUsed = docNumber;
                    line.LastDateUsed = DateTime.Now;
                }
                return new Tuple<string, string>(null, docNumber);
            }
        }
    }

    /// <summary>
    /// Holds one calculator built from a pattern; most members delegate to it, while CompareNumbers
    /// and IsNumberPassToday add their own logic on top.
    /// </summary>
    public class NumberSeriesHelper
    {
        private WellaVo.NumberSeries.NumberSeriesCalculator nrCalculator;

        public NumberSeriesHelper(string pattern)
        {
            nrCalculator = new WellaVo.NumberSeries.NumberSeriesCalculator(pattern);
        }

        /// <summary>
        /// Maximum number of digits in the main part; the numbering methods compare predicted
        /// lengths against it.
        /// </summary>
        public int DecimalMainPartLength
        {
            get
            {
                return nrCalculator.DecimalMainPartLength;
            }
        }

        public string GetNextNumber(string number, int incrementBy = 1, bool incrementMainPart = true)
        {
            return nrCalculator.GetNextNumber(number, incrementBy, incrementMainPart);
        }

        public int GetNextNumberLenght(string number, int increment, bool incrementMainPart, DateTime date)
        {
            return nrCalculator.GetNextNumberLenght(number, increment, incrementMainPart, date);
        }
        public bool HasDate()
        {
            return nrCalculator.PatternHasDate();
        }
        public bool Validate(string number)
        {
            return nrCalculator.Validate(number);
        }

        public bool IsPatternValid()
        {
            return nrCalculator.IsPatternValid();
        }

        /// <summary>
        /// Compares in a fixed order: the string parts first, then the date, then the decimal
        /// value, returning at the first difference. A calculator result of 1 maps to the
        /// right-hand value being bigger and -1 to the left-hand one; a string mismatch yields
        /// StringsNotMatching before any date or number is looked at.
        /// </summary>
        public NumberErrorInfo CompareNumbers(string left, string right)
        {
            
            int res = nrCalculator.CompareNumbersByString(left, right);

            if (res != 0)
            {
                return NumberErrorInfo.StringsNotMatching;
            }

            res = nrCalculator.CompareNumbersByDate(left, right);

            if(res == 1)
            {
                return NumberErrorInfo.RightNumberDateBiggerThenLeftDate;
            }
            else if(res == -1)
            {
                return NumberErrorInfo.LeftNumberDateBiggerThenRightDate;
            }

            res = nrCalculator.CompareNumbersByDecimal(left, right);

            if(res == 1)
            {
                return NumberErrorInfo.RightNumberBiggerThenLeft;
            }
            else if(res == -1)
            {
                return NumberErrorInfo.LeftNumberBiggerThenRight;
            }

            return NumberErrorInfo.NoError;
            
        }

        public bool DoesNumberMuchDate(string number, DateTime date)
        {
            return nrCalculator.DoesNumberMuchDate(number, date);
        }

        public bool HasReachedSubPartEnd(string number)
        {
            return nrCalculator.HasReachedSubPartEnd(number);
        }
        /// <summary>
        /// Extracts day, month and year from number; a negative part, which the pattern lacks,
        /// becomes 1. A two-digit year gets the first two digits of date's year, so 25 with a year
        /// beginning 20 becomes 2025.
        /// </summary>
        public bool IsNumberPassToday(string number, DateTime date)
        {
            int day, month, year;
            DateTime today = date;

            month = nrCalculator.GetMonthValue(number);
            year = nrCalculator.GetYearValue(number);
            day = nrCalculator.GetDayValue(number);
            
            year = year < 0 ? 1 : year;
            month = month < 0 ? 1 : month;
            day = day < 0 ? 1 : day;

            if(year.ToString().Length == 2)
            {
                year = int.Parse(today.Year.ToString().Substring(0, 2) + year.ToString());
            }

            DateTime numberDate = new DateTime(year, month, day);
            // Any part equal to 1 in the number is also set to 1 in the reference date, so only
            // the parts the number carries are compared; a real value of 1, such as month 1, is
            // treated the same way.
            today = new DateTime(year == 1 ? 1 : today.Year, month == 1 ? 1 : today.Month, day == 1 ? 1 : today.Day);

            // Strictly earlier, so a number dated on the reference date itself has not passed.
            if(numberDate < today)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the sequence at 1 with no date.
        /// </summary>
        public string StartSequence()
        {
            return nrCalculator.StartNumberSequence(1, null);
        }

        /// <summary>
        /// The decimal main part is cast to int, dropping any fraction; documentDate is passed on
        /// unchanged and is null on the GetNumberSeries path.
        /// </summary>
        public string StartSequence(string startNumber, DateTime? documentDate = null)
        {
            
            // The main number starts the sequence; a sub-digit (".1") does not.
            int startNr = (int)nrCalculator.GetDecimalValue(startNumber, true);

            return nrCalculator.StartNumberSequence(startNr, documentDate);
        }
    }

    public class NumberSeriesLineChecker
    {
        /// <summary>
        /// Built once from the pattern given to the constructor and used for all parsing below.
        /// </summary>
        private NumberSeriesCalculator calculator = null;
        private string pattern = null;

        public NumberSeriesLineChecker(string pattern)
        {
            this.pattern = pattern;

            calculator = new NumberSeriesCalculator(pattern);
        }

        /// <summary>
        /// Returns false when the new line starts after the existing one ends or ends before it
        /// starts, and true otherwise. For example, existing 1 to 100 against new 101 to 200 gives
        /// false through 100 &lt; 101, while new 50 to 150 gives true. Date parts count only for
        /// dated patterns and are dropped when the existing line's last used number already lies
        /// before the new start.
        /// </summary>
        public bool AreNrSeriesLineIntersect(Models.NrSeriesLine seriesLine, Models.NrSeriesLine newSeriesLine)
        {
            DateTime startDate = DateTime.Today;
            DateTime endDate = DateTime.Today;
            DateTime newStartDate = DateTime.Today;
            DateTime newEndDate = DateTime.Today;
            DateTime? lastUseDate = null;
            bool hasLastUse = !string.IsNullOrWhiteSpace(seriesLine.LastNoUsed);
            bool hasIgnoreDate = false;
            bool hasDate = calculator.PatternHasDate();

            // Dates stay at today's value for undated patterns, so they compare equal and have no
            // effect.
            if (hasDate)
            {
                startDate = this.GetDate(seriesLine.StartNo);
                endDate = this.GetDate(seriesLine.EndNo);
                newStartDate = this.GetDate(newSeriesLine.StartNo);
                newEndDate = this.GetDate(newSeriesLine.EndNo);
                if (hasLastUse)
                {
                    lastUseDate = this.GetDate(seriesLine.LastNoUsed);
                }
                
            }

            decimal startNumber = calculator.GetDecimalValue(seriesLine.StartNo, true);
            decimal endNumber = calculator.GetDecimalValue(seriesLine.EndNo, true);
            decimal newstartNumber = calculator.GetDecimalValue(newSeriesLine.StartNo, true);
            decimal newEndNumber = calculator.GetDecimalValue(newSeriesLine.EndNo, true);
            decimal? lastUseNumber = null;

            if(hasLastUse)
            {
                lastUseNumber = calculator.GetDecimalValue(seriesLine.LastNoUsed, true);

                // hasIgnoreDate is set when the last used number is before the new start by date,
                // by number on the same date, or by number alone.
                if(((hasDate && lastUseDate.Value.Date < newStartDate) ||
                    (hasDate && lastUseDate.Value.Date == newStartDate && lastUseNumber.Value < newstartNumber)) ||
                    lastUseNumber.Value < newstartNumber)
                {
                    hasIgnoreDate = true;
                }
                else
                {
                    hasIgnoreDate = false;
                }
            }

            // The final numeric test applies even for dated patterns, so number order alone can
            // rule out an overlap.
            if ((!hasIgnoreDate && hasDate && (endDate.Date < newStartDate ||
                 endDate.Date == newStartDate && endNumber < newstartNumber)) ||
                 endNumber < newstartNumber)
            {
                return false;
            }
            else if ((!hasIgnoreDate && hasDate && (newEndDate < startDate ||
                      newEndDate < startDate && newEndNumber < startNumber)) ||
                      newEndNumber < startNumber)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same date extraction as IsNumberPassToday, but two-digit years take the century from the
        /// current year, and parts that are zero or negative become 1.
        /// </summary>
        private DateTime GetDate(string number)
        {
            int day = calculator.GetDayValue(number);
            int month = calculator.GetMonthValue(number);
            int year = calculator.GetYearValue(number);

            string currentYear = DateTime.Now.Year.ToString();

            if(year.ToString().Length == 2)
            {
                year = int.Parse(string.Format("{0}{1}", currentYear.Substring(0, 2), year.ToString()));
            }

            return new DateTime(year <= 0 ? 1 : year, month <= 0 ? 1 : month, day <= 0 ? 1 : day);
        }
    }
}
