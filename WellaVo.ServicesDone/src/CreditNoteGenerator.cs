/*
 * Builds and saves credit notes for services rendered by care workers. ExecuteAction loads all
 * care giver details, reads the period end and the minimum amount, then for each worker opens a
 * separate context and transaction. It loads that worker's unbilled credit-note rows ending before
 * the period end and passes them to GenerateCreditNote. GenerateCreditNote assembles an unsaved
 * note from the current company, the worker's open finance record, payment terms and two fixed
 * system categories, with one line per row. A kept note is numbered and saved with its lines, and
 * raw SQL stamps the rows with the new note id so later runs skip them. ListItem is a small
 * checkable holder of a company's name and id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using Telerik.Windows.Controls.GridView;
using System.Transactions;
using System.Collections.ObjectModel;
using WellaVo.Data.Models;
using WellaVo.Data;
using WellaVo.Infrastructure;
using System.Linq.Expressions;

namespace WellaVo.ServicesDone
{    
    public static class CreditNoteGenerator
    {
        /// <summary>
        /// Returns null on null or empty input, a missing context, or a worker without an open
        /// finance record. Otherwise it returns the note and its lines, neither of them added to
        /// the context, so the caller decides whether to save them.
        /// </summary>
        public static Tuple<CreditNote, ObservableCollection<CreditNoteLine>> GenerateCreditNote(
         ObservableCollection<ServiceRendered> input, WellaVoDbContext dbContext)
        {
            if (input == null || input.Count == 0 || dbContext == null)
                return null;

            // The current company's finance record is read without a null check, so that company
            // must have an open record.
            Company me = dbContext.GetCurrentCompany();
            CompanyFinance fMe = GetCompanyFinance(me.Id, dbContext);

            // The whole note is addressed to the worker on the first row, so every row passed in
            // must belong to one worker; ExecuteAction filters by worker to keep this.
            int partyId = input[0].SocialWorkerId; 
            Company party = dbContext.Company.Find(partyId);
            CompanyFinance fParty = GetCompanyFinance(partyId, dbContext);
            // If the worker has no current finance record, no note is generated. If no
            // terms match, the note simply has no payment terms.
            if (fParty == null)
                return null;
            PaymentTerms terms =
                dbContext.PaymentTerms.FirstOrDefault(x => x.Id == fParty.PaymentTermsId);
            // Both categories must exist, because their Ids are read directly when the note is
            // built.
            Tuple<Category, Category> cats = GetCategories(dbContext);

            DateTime dueDate = InvoiceGenerator.GetDueDate(dbContext, "DueDay.CredintNote");

            // When both registration parts are empty the result is a single space, for example ""
            // + " " + "" gives " ", which the whitespace checks below turn into null.
            string myVatNo = fMe.VatRegNo1 + " " + fMe.VatRegNo2;
            string termVatNo = fParty.VatRegNo1 + " " + fParty.VatRegNo2;
            if (string.IsNullOrWhiteSpace(myVatNo))
                myVatNo = null;
            if (string.IsNullOrWhiteSpace(termVatNo))
                termVatNo = null;

            CreditNote doc = new CreditNote()
            {
                Buyer = me,
                BuyerId = me.Id,

                Seller = party,
                SellerId = party.Id,

                SellerVatNo = termVatNo,
                BuyerVatNo = myVatNo,

                CurrencyId = fMe.CurrencyId,
                CurrencyDetail = fMe.Currency,


                Date = DateTime.Today,
                PaymentDueDate = dueDate,
                CreditNoteStatus = cats.Item1,
                CreditNoteStatusId = cats.Item1.Id,
                PaymentMethod = cats.Item2,
                PaymentMethodId = cats.Item2.Id,
                BuyerName = me.Name,       
                SellerName = party.Name,
            };

            if (terms != null)
            {
                doc.PaymentTermsId = terms.Id;
                doc.PaymentTerms = terms;
            }
            int lineNo = 0;
            ObservableCollection<CreditNoteLine> lines = new ObservableCollection<CreditNoteLine>();
            foreach (ServiceRendered row in input)
            {                
                CreditNoteLine line = new CreditNoteLine()
                {
                    Quantity = row.DurationToDecimal,
                    Name = row.Service.Name,
                    LineNo = ++lineNo,
                    ItemId = row.ServiceId,
                    MeasureUnitId = row.MeasureUnit.Id,
                    UnitPrice = row.SellPrice,
                    CreditNote = doc,
                    CreditNoteId = doc.Id,
                    Amount = row.SumSellPrice,
                    VatRate = row.VatRateValue,                
                    ServiceRenderedId = row.Id
                };

                lines.Add(line);
                line.Calculatable = true;
                line.Calculate();                
            }

            // Runs only after every line has been calculated, so the note's totals are built from
            // finished lines.
            doc.Calculate(lines);
            return Tuple.Create<CreditNote, ObservableCollection<CreditNoteLine>>(doc, lines);
        }

        //**** System category methods *****
        private static Tuple<Category, Category> GetCategories(WellaVoDbContext dbContext)
        {
            // Loads the whole Category table into the local cache so the lookups below run in
            // memory; SingleOrDefault throws if either key pair matches more than one category.
            dbContext.Category.Load();

            Category docStatus = dbContext.Category.Local
                .SingleOrDefault(x => x.CategoryTypeId == 9 && x.No == 1);
            Category paymMethod = dbContext.Category.Local
                .SingleOrDefault(x => x.CategoryTypeId == 5 && x.No == 2);

            return Tuple.Create<Category, Category>(docStatus, paymMethod);
        }
        
        //**** System category methods END *****
        private static CompanyFinance GetCompanyFinance(int companyId, WellaVoDbContext dbContext)
        {        
            // An open record is one whose ThruDate is null. If several are open, the first in
            // local order wins, and null is returned when none exists.
            dbContext.CompanyFinance.Where(x => x.CompanyId == companyId && x.ThruDate == null).Load();
            return dbContext.CompanyFinance.Local.FirstOrDefault(x => x.CompanyId == companyId && x.ThruDate == null);        
        }
        private static PaymentTerms GetPaymentTerms(string code, WellaVoDbContext dbContext)
        {
            dbContext.PaymentTerms.Load();
            return dbContext.PaymentTerms.Local.SingleOrDefault(x =>
            {
                return string.Compare(code, x.Code, true) == 0;
            });
        }
        /// <summary>
        /// For rows with Ids 5, 7 and 9 the list becomes "5,7,9," and is trimmed to "5,7,9".
        /// Returns the number of rows updated. ExecuteAction calls this only with the non-empty row
        /// set of a saved note.
        /// </summary>
        public static int UpdateCreditNoteIds(int creditNoteId, WellaVoDbContext dbContext, ObservableCollection<ServiceRendered> service)
        {
            string sql = "update ServiceRendered set CreditNoteId = {0} where Id in ({1})";
            string ids = string.Empty;
            foreach (ServiceRendered row in service)
            {
                ids += row.Id.ToString() + ",";
            }

            ids = ids.TrimEnd(',');
            sql = string.Format(sql, creditNoteId, ids);
            return dbContext.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// A missing, blank or unparsable setup value gives zero, so no note is held back for being
        /// too small. Parsing uses the current culture's number format.
        /// </summary>
        public static decimal GetMiminumCreditNoteAmount(WellaVoDbContext dbContext)
        {
            string sql = "select value from setup where name = 'MinimumAmount.CreditNote'";
            string val = dbContext.Database.SqlQuery<string>(sql).FirstOrDefault();
            decimal check = Decimal.Zero;
            if (string.IsNullOrWhiteSpace(val) || !decimal.TryParse(val, out check))
                return Decimal.Zero;
            return check;
        }        
        /// <summary>
        /// Returns false when there are no care givers or no period end. Otherwise it returns true,
        /// even if no note was produced.
        /// </summary>
        public static bool ExecuteAction(WellaVoDbContext databaseContext)
        {
            databaseContext.CareGiverDetail.Load();
            ObservableCollection<CareGiverDetail> socialWorkers = new ObservableCollection<CareGiverDetail>(databaseContext.CareGiverDetail.Local);
            if (socialWorkers.Count == 0)
                return false;

            DateTime? periodEnd = PeriodServiceDoneHelper.GetPeriodEndDate(databaseContext);
            if (!periodEnd.HasValue)
                return false;

            decimal miminum = GetMiminumCreditNoteAmount(databaseContext);
            foreach (CareGiverDetail socialWorker in socialWorkers)
            {
                // A fresh context per worker keeps each worker's tracked entities apart. Each
                // worker commits alone, so an exception keeps the notes of workers already
                // finished.
                using (WellaVoDbContext dbContext = new WellaVoDbContext())
                {
                    using (TransactionScope scope = new TransactionScope())
                    {
                        // The strict EndTime comparison excludes rows ending exactly at the period
                        // end. The CreditNoteId null filter makes repeated runs skip rows already
                        // credited.
                        dbContext.ServiceRenderedDetail.Where(x => x.SocialWorkerId == socialWorker.Id && x.EndTime < periodEnd && x.CreditNoteId == null && x.CreditNoteSystem).Load();
                        ObservableCollection<ServiceRendered> toBeInvoiced = new ObservableCollection<ServiceRendered>(dbContext.ServiceRendered.Local);


                        Tuple<CreditNote, ObservableCollection<CreditNoteLine>> result = GenerateCreditNote(toBeInvoiced, dbContext);
                        // Skipping before Complete disposes the scope uncommitted, so nothing is
                        // written for this worker.
                        if (result == null || result.Item1 == null || result.Item2 == null || result.Item1.AmountDue < miminum) continue;

                        dbContext.CreditNote.Add(result.Item1);                        
                        result.Item1.No = WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, false, dbContext, "CreditNote", true);
                        dbContext.CreditNoteLine.AddRange(result.Item2);
                        // SaveChanges assigns the note its database Id, which the rows must
                        // reference. The SQL update then runs inside the same transaction scope.
                        dbContext.SaveChanges();
                        int creditNoteId = result.Item1.Id;
                        if (creditNoteId > 0)
                        {
                            creditNoteId = UpdateCreditNoteIds(creditNoteId, dbContext, toBeInvoiced);
                        }
                        scope.Complete();
                    }
                }
            }
            return true;     
        }
    }

    /// <summary>
    /// Every item starts checked.
    /// </summary>
    public class ListItem
    {
        public ListItem(Company company)
        {
            this.Name = company.Name;
            this.CompanyId = company.Id;
            this.IsChecked = true;
        }
        public string Name { get; set; }
        public int CompanyId { get; set; }
        public bool IsChecked { get; set; }
    }
}
