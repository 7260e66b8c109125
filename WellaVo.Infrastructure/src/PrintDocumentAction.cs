/*
 * Sends a batch of invoices or credit notes, or prints offers and orders, through Stimulsoft
 * report templates. Print takes a shared lock row in Setup so only one batch runs at a time.
 * Inside a transaction it marks each document sent and numbers it, then builds its report and
 * routes it to email or paper by the company's delivery method. It prints the reports, creates
 * cash-desk receipts and commits. After the commit it signs the receipts, imports sent documents
 * into DocuWare and emails PDFs through the web API. The lock is released in a finally block
 * whatever happens.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.MessageService;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Transactions;
using System.Windows.Forms;
using WEB = WellaVo.Data.Models;
using static WellaVo.Infrastructure.ValteMexSettings;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using WellaVo.NumberSeries;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Stateless helpers: each public method opens its own WellaVoDbContext and reports errors to
    /// the user through MessageService instead of throwing.
    /// </summary>
    public static class PrintDocumentAction
    {
        #region Public

        /// <summary>
        /// Takes the ids of invoices (isInvoice true) or credit notes (false); a null list does
        /// nothing, and ids with no matching row are silently absent from the loaded set.
        /// </summary>
        public static void Print(List<int> collection, bool isInvoice)
        {
            if (collection == null)
                return;

            // Category ids are resolved once up front so the per-document loop only compares
            // integers.
            int cdDeliveryTypeMail = CategoryEnums.GetCategory(CategoryTypeEnum.DeliveryType, (int)InvoiceDeliveryEnum.Email).Id;
            int cdCreditNoteDeliveryTypeMail = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteDeliveryType, (int)CreditNoteDeliveryEnum.Email).Id;
            var cdCashPayment = CategoryEnums.GetCategory(CategoryTypeEnum.PaymentMethod, (int)PaymentMethodEnum.Cash);
            var cdCreditCardPayment = CategoryEnums.GetCategory(CategoryTypeEnum.PaymentMethod, (int)PaymentMethodEnum.CreditCard);

            int cdStatusSent;
            // Stays null for credit notes; the receipt step below reads it only when isInvoice is
            // true.
            ObservableCollection<WEB.Invoice> cashInvoices = null;
            var generatedReceipts = new List<int>();
            // Maps each report to be emailed to its Invoice or CreditNote entity, which
            // GenerateDataAndSend needs for the receiver and document number.
            Dictionary<StiReport, object> emailReports = new Dictionary<StiReport, object>(collection.Count);
            List<StiReport> printReports = new List<StiReport>(collection.Count);
            ObservableCollection<object> resultList;
            List<DocuWareImportFileItem> docuWareDocuments = new List<DocuWareImportFileItem>();

            using (var dbContext = new WellaVoDbContext())
            {
                // This run's lock token; the finally block clears the lock only if it still holds
                // this value, so a lock owned by another run is never released here.
                var guid = Guid.NewGuid();

                try
                {
                    using (var transaction = new TransactionScope())
                    {
                        // Claims the lock only when no one holds it (Value is null). The count
                        // below then tells whether this run won: if another run's token is already
                        // stored, the update touches zero rows, the count is 0 and the user is
                        // alerted.
                        dbContext.Database.ExecuteSqlCommand("update Setup set value = @lockId where Name = 'LockId' and Value is null", new SqlParameter("@lockId", guid.ToString()));

                        if (dbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = @lockId", new SqlParameter("@lockId", guid.ToString())).FirstOrDefault() < 1)
                        {
                            MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>(@"WellaVo.Resources:Strings:InvoiceFailed"));
                            return;
                        }
                    

                    // Load() fills the context's Local cache, which resultList and cashInvoices
                    // are then built from.
                    if (isInvoice)
                    {
                        dbContext.Invoice.Where(x => collection.Contains(x.Id)).Load();

                        cdStatusSent = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Sent).Id;

                        resultList = new ObservableCollection<object>(dbContext.Invoice.Local);

                        // Cash and credit-card invoices are kept aside because they may need a
                        // cash-desk receipt after printing.
                        cashInvoices = new ObservableCollection<Invoice>(dbContext.Invoice.Local.Where(x => x.PaymentMethodId == cdCashPayment.Id || x.PaymentMethodId == cdCreditCardPayment.Id));
                    }
                    else
                    {
                        cdStatusSent = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)CreditNoteStatusEnum.Sent).Id;

                        dbContext.CreditNote.Where(x => collection.Contains(x.Id)).Load();

                        resultList = new ObservableCollection<object>(dbContext.CreditNote.Local);
                    }

                    // Number-series lines are looked up once and passed to every numbering call in
                    // the loop.
                    var numberSeriesLinesIdCache = DocumentNumberLinks.GetNrSeriesLineIdDictionary(dbContext);
                    var markAsSent = false;
                    foreach (dynamic item in resultList)
                    {
                        StiReport report;

                        if (isInvoice)
                        {
                            var entity = item as WEB.Invoice;
                            report = PrintInvoice(entity, dbContext, cdStatusSent, numberSeriesLinesIdCache);
                            // PrintInvoice has already moved the status to Sent unless the invoice
                            // was archived, so this is false only for archived invoices (or when
                            // the sent category equals the archive one).
                            markAsSent = entity.InvoiceStatusId == cdStatusSent;
                            // A null report means no report template was found or numbering
                            // failed; the item is skipped and the changes already made to the
                            // tracked entity are discarded.
                            if (report == null)
                            {
                                dbContext.Entry(entity).Reload();
                                continue;
                            }

                            // The buyer's current finance record (ThruDate null) decides delivery:
                            // email when its invoice delivery method is the mail category, paper
                            // otherwise, including when no record exists.
                            dbContext.CompanyFinance.Where(x => x.CompanyId == entity.Buyer.Id && x.ThruDate == null).Load();
                            var buyerfinance = dbContext.CompanyFinance.Where(x => x.CompanyId == entity.Buyer.Id && x.ThruDate == null).FirstOrDefault();
                            if (buyerfinance != null && buyerfinance.InvoiceDeliveryMethod == cdDeliveryTypeMail)
                            {
                                emailReports.Add(report, item);
                            }
                            else
                            {
                                printReports.Add(report);
                            }
                        }
                        else
                        {
                            var entity = item as WEB.CreditNote;
                            report = PrintCreditNote(entity, dbContext, cdStatusSent, numberSeriesLinesIdCache);
                            markAsSent = entity.CreditNoteStatusId == cdStatusSent;
                            if (report == null)
                            {
                                dbContext.Entry(entity).Reload();
                                continue;
                            }

                            // For credit notes the seller, not the buyer, is the receiver. A
                            // missing finance record gives null, which never equals the mail id,
                            // so the report goes to paper.
                            dbContext.CompanyFinance.Where(x => x.CompanyId == entity.Seller.Id && x.ThruDate == null).Load();
                            int? sellerfinance = dbContext.CompanyFinance.Where(x => x.CompanyId == entity.Seller.Id && x.ThruDate == null).FirstOrDefault()?.CreditNoteDeliveryMethod;
                            var delivery = cdCreditNoteDeliveryTypeMail;
                            if (sellerfinance == delivery)
                            {
                                emailReports.Add(report, entity);
                            }
                            else
                            {
                                printReports.Add(report);
                            }
                        }

                        // Only documents that ended up in Sent status are queued for DocuWare; the
                        // import itself waits until after the transaction commits.
                        if (report != null && ApplicationSettings.HasDocuWareRights && markAsSent)
                        {
                            docuWareDocuments.Add(new DocuWareImportFileItem(EnumConstants.DocumentTypes.FirstOrDefault(x => x.No == (isInvoice ? 1 : 2)), item, report));
                        }
                    }

                    // When every document was skipped, returning here leaves the scope without
                    // Complete, so nothing is committed.
                    if (emailReports.Count == 0 && printReports.Count == 0)
                        return;

                    // An unparsable or empty value leaves skipPrintOnPaper false, so paper
                    // printing stays on.
                    bool.TryParse(dbContext.Setup.SingleOrDefault(x => string.Compare(x.Name, @"Invoice.SkipPrintOnPaper", true) == 0).Value, out var skipPrintOnPaper);


                    var dlg = new PrintDialog();
                    // The printer dialog appears only when paper printing is on. Cancelling
                    // returns before SaveChanges and Complete, so no status, date or number change
                    // is kept.
                    if (!skipPrintOnPaper && dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    // Persists status, date and number changes inside the transaction before any
                    // report is rendered or printed.
                    dbContext.SaveChanges();

                    // Emailed documents are appended to the paper list, so they are rendered and,
                    // unless paper printing is skipped, printed as well.
                    if (emailReports.Count > 0)
                        printReports.AddRange(emailReports.Keys.ToList());
                    foreach (var report in printReports)
                    {
                        report.Render();
                    }
                    // One copy of all reports is sent as a single print job to the printer chosen
                    // in the dialog.
                    if (!skipPrintOnPaper)
                        StiReport.PrintReports(printReports, false, 1, dlg.PrinterSettings);

                    if (InvoiceExtensions.HasSignReceipt && isInvoice)
                    {
                        foreach (var item in cashInvoices)
                        {
                            // Invoices that already have a CashDeskReceipt are skipped, so a
                            // reprint does not create a second receipt.
                            if (dbContext.CashDeskReceipt.FirstOrDefault(x => x.InvoiceId == item.Id) == null)
                            {
                                // Receipts are created unsigned here; only positive ids are kept
                                // for signing after the commit.
                                var createdReceipt = InvoiceExtensions.CreateReceipt(item, dbContext, sign: false);
                                if (createdReceipt > 0)
                                    generatedReceipts.Add(createdReceipt);
                            }
                        }
                    }

                    // Commits everything done inside the scope, including the lock update above.
                    transaction.Complete();

                }


                    // Signing goes through the web API and runs after the commit, so the receipts
                    // it refers to are already stored.
                    foreach (var number in generatedReceipts)
                    {
                        WebApiClient.Instance.SignReceipt(number);
                    }

                    // Saves whatever the signing step left tracked in the context.
                    dbContext.SaveChanges();

                if (ApplicationSettings.HasDocuWareRights)
                {
                    foreach (var docuWareDocument in docuWareDocuments)
                    {
                        // Each import is isolated: a failure for one document is ignored and the
                        // rest are still imported.
                        try
                        {
                            var languageTag = LocalizeDictionary.Instance.Culture.Name;
                            DocuWareImportFile.ImportFile(docuWareDocument.DocumentType, docuWareDocument.DatabaseSource, docuWareDocument.GetDocumentBytes(), ValteMexSettings.DocuwareOrganisationName, dbContext, false, languageTag);
                        }
                        catch(Exception)
                        {
                        }
                    }             
                    // One save covers the changes made by all the imports.
                    if (docuWareDocuments.Count > 0)
                        dbContext.SaveChanges();
                }

                // Email is sent last, after the database work has been committed; an empty
                // dictionary makes SendEmail return at once.
                GenerateDataAndSend(emailReports, dbContext);

                }
                catch (Exception ex)
                {
                    // Any exception from the steps above, including ones after the commit, is
                    // shown to the user and not rethrown.
                    MessageService.MessageService.ShowErrorBox(ex);
                }
                finally
                {
                    // Runs on every exit path, including the early returns, and clears only this
                    // run's token.
                    dbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = @lockId", new SqlParameter("@lockId", guid.ToString()));
                }
            }
        }

        /// <summary>
        /// Prints offers or orders through the report template of that name ("Offer", "Order").
        /// </summary>
        public static void PrintDocuments(IEnumerable<object> documents, string templateName)
        {
            // Errors from loading, rendering or printing are shown in an error box instead of
            // propagating.
            try
            {
                using (var dbContext = new WellaVoDbContext())
                {
                    var report = dbContext.Report.FirstOrDefault(x => string.Compare(x.Name, templateName, true) == 0);
                    var dlg = new PrintDialog();
                    // The checks short-circuit, so the printer dialog opens only when the template
                    // exists and at least one document was passed.
                    if (report == null || !documents.Any() || dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    // The same template is bound once per document; all are rendered and then
                    // printed as one job with one copy.
                    var printReports = documents.Select(x => ReportHelper.CallPrint(report, x, false)).ToList();
                    printReports.ForEach(x => x.Render());
                    StiReport.PrintReports(printReports, false, 1, dlg.PrinterSettings);
                }
            }
            catch (Exception ex)
            {
                MessageService.MessageService.ShowErrorBox(ex);
            }
        }

        /// <summary>
        /// Returns the bound but unrendered report, or null when either argument is missing.
        /// </summary>
        public static StiReport PrintOffer(Offer offer, Report report)
        {
            if (offer == null || report == null)
                return null;

            return ReportHelper.CallPrint(report, offer, false);
        }

        #endregion

        #region Private

        /// <summary>
        /// Turns each emailed report into a PDF and hands all of them to SendEmail in one call.
        /// </summary>
        private static void GenerateDataAndSend(Dictionary<StiReport, object> emailReports, WellaVoDbContext dbContext)
        {
            var database = dbContext.GetDatabaseName();
            // Starts true and becomes false on the first credit note. Print passes only one kind
            // per call, so this flag describes the whole batch.
            var isInvoice = true;
            Dictionary<Tuple<int, int, string>, byte[]> dataWithBlob = new Dictionary<Tuple<int, int, string>, byte[]>();
            foreach (var keyValuePair in emailReports)
            {
                dynamic newItem;
                Company companyReceiver;
                string documentNo;
                if (keyValuePair.Value is WEB.CreditNote)
                {
                    isInvoice = false;
                    newItem = keyValuePair.Value;
                    companyReceiver = newItem.Seller;
                    documentNo = newItem.No;
                    // The receiver's Language is filled in from LanguageId so it is set on the
                    // entity while the report is compiled and rendered.
                    companyReceiver.Language = dbContext.Language.Find(companyReceiver.LanguageId);
                }
                else
                {
                    newItem = keyValuePair.Value;
                    companyReceiver = newItem.Buyer;
                    documentNo = newItem.No;
                    companyReceiver.Language = dbContext.Language.Find(companyReceiver.LanguageId);
                }

                byte[] documentBlob;
                using (var stream = new MemoryStream())
                {
                    // Compile and Render run again here even though Print already rendered these
                    // reports, and the PDF is exported to memory.
                    keyValuePair.Key.Compile();
                    keyValuePair.Key.Render();
                    keyValuePair.Key.ExportDocument(StiExportFormat.Pdf, stream);
                    documentBlob = stream.ToArray();
                }
                // Keyed by receiver company id, document id and document number; SendEmail turns
                // these keys into the description line.
                dataWithBlob.Add(new Tuple<int, int, string>(companyReceiver.Id, newItem.Id, documentNo), documentBlob);
            }

            SendEmail(dataWithBlob, database, isInvoice);
        }

        /// <summary>
        /// Returns false for an empty set; otherwise it returns the web API result, which
        /// GenerateDataAndSend discards.
        /// </summary>
        private static bool SendEmail(Dictionary<Tuple<int, int, string>, byte[]> dataWithBlob, string database, bool isInvoice)
        {
            if (dataWithBlob == null || dataWithBlob.Count == 0)
                return false;

            var files = new List<byte[]>();
            var dataToSend = new List<byte[]>();
            var description = new StringBuilder(string.Empty);

            foreach (var item in dataWithBlob)
            {
                // Produces one "(company|document|number);" entry per file. For example, two
                // invoices for company 12 give "(12|345|A1);(12|346|A2);".
                description.AppendFormat("({0}|{1}|{2});", item.Key.Item1, item.Key.Item2, item.Key.Item3);
                files.Add(item.Value);
            }

            byte[] descriptionBytes = Encoding.UTF8.GetBytes(description.ToString());

            // The payload's first element is the UTF-8 description. The PDFs follow in the same
            // order as its entries, because both come from one pass over the dictionary.
            dataToSend.Add(descriptionBytes);
            dataToSend.AddRange(files);

            return WebApiClient.Instance.SendDocumentEmail(isInvoice ? "Invoice" : "CreditNote", dataToSend);
        }

        /// <summary>
        /// Prepares one invoice for sending and returns its report. It returns null when the
        /// invoice is null, no "Invoice" template exists, or numbering yields no number; tracked
        /// changes are left for the caller to discard.
        /// </summary>
        private static StiReport PrintInvoice(WEB.Invoice invoice, WEB.WellaVoDbContext dbContext, int statusId, Dictionary<string, int?> nrSeriesNameNrSeriesLineId)
        {
            if (invoice == null)
                return null;

            // The original status and number are captured before the status change, because
            // numbering needs the state the invoice had before this call.
            int cdInvoiceStatus = invoice.InvoiceStatusId;

            string no = invoice.No;

            // Archived invoices keep their status; every other status is switched to the sent
            // status passed in.
            if (string.Compare(invoice.InvoiceStatus.Name, InvoiceStatusEnum.Archive.ToString(), true) != 0)
                invoice.InvoiceStatusId = statusId;
            // The template is loaded only on the first call; later invoices in the batch reuse
            // whatever is already in Report.Local.
            if (dbContext.Report.Local.Count == 0)
                dbContext.Report.Where(x => string.Compare(x.Name, @"Invoice", true) == 0).Load();
            var report = dbContext.Report.Local.FirstOrDefault();

            if (report == null)
                return null;

            // A draft that is being sent takes today's date. For example, a draft dated last month
            // that is sent today is stamped with today's date before it is numbered.
            if (cdInvoiceStatus == EnumConstants.InvoiceDraftStatus.Id && statusId != cdInvoiceStatus)
                invoice.Date = DateTime.Today;

            // An empty result means no number could be assigned, so the invoice is skipped.
            var number = DocumentNumberLinks.GenerateNumberSeries(invoice, dbContext, cdInvoiceStatus, no, DataAction.Update, nrSeriesNameNrSeriesLineId);
            if (string.IsNullOrEmpty(number))
                return null;

            return ReportHelper.CallPrint(report, invoice, false);
        }

        /// <summary>
        /// Mirrors PrintInvoice for credit notes using the "Credit Note" template, except that the
        /// date is never changed.
        /// </summary>
        private static StiReport PrintCreditNote(WEB.CreditNote creditNote, WEB.WellaVoDbContext dbContext, int statusId, Dictionary<string, int?> nrSeriesNameNrSeriesLineId)
        {
            if (creditNote == null)
                return null;

            int cdCreditNoteStatus = creditNote.CreditNoteStatusId;

            string no = creditNote.No;

            // Archived credit notes keep their status; all others take the sent status.
            if (string.Compare(creditNote.CreditNoteStatus.Name, CreditNoteStatusEnum.Archive.ToString(), true) != 0)
                creditNote.CreditNoteStatusId = statusId;
            // Report.Local is shared across the batch, so the template query runs only once per
            // context.
            if (dbContext.Report.Local.Count == 0)
                dbContext.Report.Where(x => string.Compare(x.Name, @"Credit Note", true) == 0).Load();
            var report = dbContext.Report.Local.FirstOrDefault();

            if (report == null)
                return null;

            // The original status and number captured above are used here; an empty number makes
            // the caller skip this credit note.
            var number = DocumentNumberLinks.GenerateNumberSeries(creditNote, dbContext, cdCreditNoteStatus, no, DataAction.Update, nrSeriesNameNrSeriesLineId);
            if (string.IsNullOrEmpty(number))
                return null;


            return ReportHelper.CallPrint(report, creditNote, false);
        }

        #endregion
    }
}
