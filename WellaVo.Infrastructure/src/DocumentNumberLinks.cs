/*
 * Assigns invoice and credit note numbers and records how each document's draft number maps to its
 * final number. GetNrSeriesLineIdDictionary reads the id of the current line of each of the five
 * series. The two GetDocumentNumberLink overloads check that the needed series have a line and
 * build an unsaved DocumentNumberLink from those ids. GenerateNumberSeries and
 * GenerateNumberSeriesPastDate set the document's No, add the link to the same context and call
 * SaveChanges. If a save fails, they remove the link and retry, up to 15 attempts.
 */
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure.MessageService;
using WellaVo.NumberSeries;
using WellaVo.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Holds no state; every method works only through the WellaVoDbContext it is given, so a
    /// caller that shares one context sees the links these methods add.
    /// </summary>
    public static class DocumentNumberLinks
    {
        /// <summary>
        /// Series names are passed both to the SQL functions and to NumberSeriesDatabaseHelper.
        /// InvoiceCashPayment is used instead of Invoice when the payment method is cash or credit
        /// card.
        /// </summary>
        private const string InvoiceNumberSeries = "Invoice";
        private const string InvoiceDraftNumberSeries = "InvoiceDraftNo";
        private const string InvoiceCashNumberSeries = "InvoiceCashPayment";
        private const string CreditNoteNumberSeries = "CreditNote";
        private const string CreditNoteDraftNumberSeries = "CreditNoteDraftNo";

        /// <summary>
        /// The {0} placeholder is filled with a series name by GetNrSeriesLineIdDictionary before
        /// the query is run.
        /// </summary>
        private const string SelectGetNrSeriesLineId = "select dbo.GetNrSeriesLineId('{0}')";

        /// <summary>
        /// Creates DocumentNumberLink
        /// </summary>
        /// <param name="databaseContext">DatabaseContext</param>
        /// <param name="creditNote">CreditNote object</param>
        /// <returns>DocumentNumberLink object</returns>
        public static DocumentNumberLink GetDocumentNumberLink(WellaVoDbContext databaseContext, CreditNote creditNote, Dictionary<string, int?> nrSeriesNameNrSeriesLineId)
        {
            // A null or empty dictionary makes the method query all five series itself. A
            // non-empty dictionary is used as given, so one dictionary can serve many calls; if it
            // lacks a key, the indexer throws KeyNotFoundException.
            if (nrSeriesNameNrSeriesLineId == null || nrSeriesNameNrSeriesLineId.Count == 0)
                nrSeriesNameNrSeriesLineId = GetNrSeriesLineIdDictionary(databaseContext);

            // A link needs both the final-number line and the draft-number line, so a null id for
            // either aborts the call.
            if (!nrSeriesNameNrSeriesLineId[CreditNoteNumberSeries].HasValue || !nrSeriesNameNrSeriesLineId[CreditNoteDraftNumberSeries].HasValue)
            {
                 // GenerateNumberSeries catches this exception type to show an alert instead of
                 // retrying.
                 throw new NoOpenNrSeriesException(String.Format("No open number series for {0}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CreditNote")));
            }

            int nrSeriesLineDocNoId = nrSeriesNameNrSeriesLineId[CreditNoteNumberSeries].Value;
            int nrSeriesLineDocDraftNoId = nrSeriesNameNrSeriesLineId[CreditNoteDraftNumberSeries].Value;

            var docNrLink = new DocumentNumberLink
            {
                CreditNoteId = creditNote.Id,
                NrSeriesLineDocDraftNoId = nrSeriesLineDocDraftNoId,
                NrSeriesLineDocNoId = nrSeriesLineDocNoId
            };
            
            return docNrLink;
        }

        /// <summary>
        /// Creates DocumentNumberLink
        /// </summary>
        /// <param name="databaseContext">DatabaseContext</param>
        /// <param name="invoice">Invoice object</param>
        /// <returns>DocumentNumberLink object</returns>
        public static DocumentNumberLink GetDocumentNumberLink(WellaVoDbContext databaseContext, Invoice invoice, Dictionary<string, int?> nrSeriesNameNrSeriesLineId)
        {
            // Same caching rule as the credit note overload: a null or empty dictionary is
            // replaced by a fresh query of all five series.
            if (nrSeriesNameNrSeriesLineId == null || nrSeriesNameNrSeriesLineId.Count == 0)
                nrSeriesNameNrSeriesLineId = GetNrSeriesLineIdDictionary(databaseContext);

            // Example: an invoice whose PaymentMethodId equals CashPaymentMethod.Id or
            // CreditCardPaymentMethod.Id takes its line id from "InvoiceCashPayment"; any other
            // method uses "Invoice".
            var invoiceNrSeries = InvoiceNumberSeries;
            if (invoice.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || invoice.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                invoiceNrSeries = InvoiceCashNumberSeries;

            // The draft series is always "InvoiceDraftNo", whichever final series was chosen
            // above.
            if (!nrSeriesNameNrSeriesLineId[invoiceNrSeries].HasValue || !nrSeriesNameNrSeriesLineId[InvoiceDraftNumberSeries].HasValue)
            {
                throw new NoOpenNrSeriesException(String.Format("No open number series for {0}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Invoice")));
            }

            int nrSeriesLineDocNoId = nrSeriesNameNrSeriesLineId[invoiceNrSeries].Value;
            int nrSeriesLineDocDraftNoId = nrSeriesNameNrSeriesLineId[InvoiceDraftNumberSeries].Value;

            var docNrLink = new DocumentNumberLink
            {
                InvoiceId = invoice.Id,
                NrSeriesLineDocDraftNoId = nrSeriesLineDocDraftNoId,
                NrSeriesLineDocNoId = nrSeriesLineDocNoId
            };

            return docNrLink;
        }

        /// <summary>
        /// Builds a link from the series lines that the database function
        /// GetNrSeriesLineIdForPastDate returns for the invoice's date, not from the current lines.
        /// No open-series check is made here.
        /// </summary>
        public static DocumentNumberLink GetDocumentNumberLinkPastDate(WellaVoDbContext databaseContext, Invoice invoice)
        {
            // The date goes into the SQL text as year-month-day, for example 2-digit month and day
            // after a 4-digit year.
            string invoiceDateFormat = invoice.Date.ToString("yyyy-MM-dd");

            string queryString = String.Format("select dbo.GetNrSeriesLineIdForPastDate('{0}','{1}')", InvoiceNumberSeries, invoiceDateFormat);
            // Reads the id as a non-nullable int. SingleOrDefault yields 0 if the query returns no
            // row.
            int nrSeriesLineDocNoId = databaseContext.Database.SqlQuery<int>(queryString).SingleOrDefault();

            queryString = String.Format("select dbo.GetNrSeriesLineIdForPastDate('{0}','{1}')", InvoiceDraftNumberSeries, invoiceDateFormat);
            int nrSeriesLineDocDraftNoId = databaseContext.Database.SqlQuery<int>(queryString).SingleOrDefault();

            var docNrLink = new DocumentNumberLink
            {
                InvoiceId = invoice.Id,
                NrSeriesLineDocDraftNoId = nrSeriesLineDocDraftNoId,
                NrSeriesLineDocNoId = nrSeriesLineDocNoId
            };

            return docNrLink;
        }

        /// <summary>
        /// Document is an Invoice or a CreditNote handled through dynamic, so overload calls and
        /// property access bind at run time. oldStatusId and oldNo are read only for
        /// DataAction.Update. Returns document.No, or null when no open series exists.
        /// </summary>
        public static string GenerateNumberSeries(dynamic document, WellaVoDbContext context, int oldStatusId, string oldNo, DataAction action, Dictionary<string, int?> nrSeriesNameNrSeriesLineId = null)
        {
            // Every branch below forks on this flag to pick status fields, series names and which
            // navigation property the link gets.
            bool IsCreditNote = document is CreditNote;
            var modifyDate = false;
            var tryAgain = false;
            var paymentStatusCategory = CategoryEnums.GetCategory(CategoryTypeEnum.PaymentStatus, 1);
            // Counts failed attempts. Each caught exception, other than the two handled specially,
            // uses one attempt.
            int numberOfRetries = 15;

            string numberSeries;

            // Taken from the status category type that matches the document kind, so its Id can be
            // compared with InvoiceStatusId or CreditNoteStatusId.
            Category draftNoCategory;
            if (!IsCreditNote)
            {
                draftNoCategory = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)EnumConstants.InvoiceStatus.Draft);
                var sentCategory = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)EnumConstants.InvoiceStatus.Sent);
            }
            else
            {
                draftNoCategory = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)EnumConstants.CreditNoteStatus.Draft);
                var SentCategory = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)EnumConstants.CreditNoteStatus.Sent);
            }

            // Default only; every path that draws a final number assigns its own series name
            // first.
            var documentNrSeriesName = InvoiceNumberSeries;

            Exception exception = null;
            DocumentNumberLink pendingLink = null;

            // One pass draws numbers, adds a link if needed and saves. A failed save loops back
            // and draws new numbers, with modifyDate now true.
            do
            {
                try
                {
                    if (action == DataAction.Add)
                    {
                        if (IsCreditNote)
                            numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, CreditNoteDraftNumberSeries, true);
                        else
                            numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, InvoiceDraftNumberSeries, true);
                        // A new document always gets a draft number first. If it is not a draft,
                        // that number is kept as DraftDocumentNo and then replaced by the final
                        // number.
                        document.No = numberSeries;

                        // The document counts as a draft when its status id equals the Draft
                        // category of its kind.
                        var isStatusDraft = IsCreditNote ? document.CreditNoteStatusId == draftNoCategory.Id : document.InvoiceStatusId == draftNoCategory.Id;

                        if (!isStatusDraft)
                        {
                            documentNrSeriesName = IsCreditNote ? CreditNoteNumberSeries : InvoiceNumberSeries;
                            // Dynamic dispatch picks the Invoice or CreditNote overload. It may
                            // throw NoOpenNrSeriesException, which the catch below turns into an
                            // alert.
                            DocumentNumberLink docNrLink = GetDocumentNumberLink(context, document, nrSeriesNameNrSeriesLineId);

                            docNrLink.DraftDocumentNo = numberSeries;
                            if (IsCreditNote)
                            {
                                docNrLink.CreditNote = document;
                                numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, documentNrSeriesName, true);
                            }
                            else
                            {
                                docNrLink.Invoice = document;
                                // The invoice series is chosen again here with the same cash or
                                // credit card rule as the link overload, so number and line id
                                // come from the same series.
                                documentNrSeriesName = (document.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || document.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id) ? InvoiceCashNumberSeries : InvoiceNumberSeries;
                                numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, documentNrSeriesName, true);
                            }

                            document.No = numberSeries;

                            docNrLink.DocumentNo = document.No;
                            // The link is only attached to the context here. pendingLink remembers
                            // it so a failed save can detach it before the next attempt.
                            context.DocumentNumberLink.Add(docNrLink);
                            pendingLink = docNrLink;
                        }
                    }
                    else if (action == DataAction.Update)
                    {
                        //Change from draft to not draft
                        var isStatusDraft = IsCreditNote ? document.CreditNoteStatusId == draftNoCategory.Id : document.InvoiceStatusId == draftNoCategory.Id;
                        var wasStatusDraft = IsCreditNote ? oldStatusId == draftNoCategory.Id : oldStatusId == draftNoCategory.Id;

                        if (wasStatusDraft && !isStatusDraft)
                        {

                            // Only a move from draft to non-draft creates a link. An update that
                            // keeps the status, or leaves draft for draft, draws no number.
                            DocumentNumberLink docNrLink = GetDocumentNumberLink(context, document, nrSeriesNameNrSeriesLineId);

                            if (IsCreditNote)
                            {
                                docNrLink.CreditNote = document;
                                numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, CreditNoteNumberSeries, true);
                            }
                            else
                            {
                                docNrLink.Invoice = document;
                                documentNrSeriesName = (document.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || document.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id) ? InvoiceCashNumberSeries : InvoiceNumberSeries;
                                numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, documentNrSeriesName, true);
                            }

                            // The draft number is the No the document had before the update
                            // (oldNo), not a newly drawn one.
                            docNrLink.DraftDocumentNo = oldNo;
                            document.No = numberSeries;

                            docNrLink.DocumentNo = document.No;
                            context.DocumentNumberLink.Add(docNrLink);
                            pendingLink = docNrLink;
                        }
                    }
                    // The new No and the link are written in the same SaveChanges call. Reaching
                    // the next line ends the loop.
                    context.SaveChanges();
                    tryAgain = false;
                }
                catch (Exception ex)
                {
                    // Without this removal, a retry would leave the failed link in the context
                    // next to the new one, and the next SaveChanges would insert both.
                    if (pendingLink != null)
                    {
                        context.DocumentNumberLink.Remove(pendingLink);
                        pendingLink = null;
                    }
                    var documentType = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Invoice");
                    if (IsCreditNote)
                        documentType = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CreditNote");

                    // Any message containing "exceeded", in any case, stops retrying. Reload
                    // replaces the entity's values with the stored ones, dropping the No assigned
                    // in this attempt, before the exception is rethrown.
                    if (ex.Message.ToLower().Contains("exceeded".ToLower()))
                    {
                        context.Entry(document).Reload();
                        throw ex;
                    }

                    // This check is made against the runtime type of the caught exception. The
                    // alert combines the localized PrintDocumentError format (document type,
                    // current No, newline) with the exception message. The null return tells the
                    // caller no number was assigned.
                    if (ex.GetType().IsAssignableFrom(typeof(NoOpenNrSeriesException)))
                    {
                        context.Entry(document).Reload();
                        System.Text.StringBuilder sb = new System.Text.StringBuilder("");
                        sb.AppendFormat(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PrintDocumentError"), documentType, document.No, Environment.NewLine);
                        sb.AppendLine(ex.Message);
                        MessageService.MessageService.ShowAlertMessage(sb.ToString());
                        return null;
                    }
                    // Any other failure is retried. Example: after 15 failures numberOfRetries
                    // reaches 0 and the loop ends.
                    numberOfRetries--;
                    modifyDate = tryAgain = true;
                    exception = ex;
                }
            } while (tryAgain && numberOfRetries > 0);

            // Reached with numberOfRetries at 0 only after the 15th failure. A success on an
            // earlier pass leaves at least 1, so the method returns normally.
            if (numberOfRetries == 0 && exception != null)
            {
                context.Entry(document).Reload();
                throw exception;
            }
            // For a new draft this is the draft number. For an update with no draft-to-final move,
            // it is the unchanged No.
            return document.No;
        }

        /// <summary>
        /// Variant where invoice numbers come from
        /// NumberSeriesDatabaseHelper.GetNumberSeriesByDocDate using the invoice date. Credit notes
        /// still use the current series. It has no special case for NoOpenNrSeriesException, so
        /// that failure is retried like any other.
        /// </summary>
        public static string GenerateNumberSeriesPastDate(dynamic document, WellaVoDbContext context, int oldStatusId, string oldNo, DataAction action)
        {
            bool IsCreditNote = document is CreditNote;
            var modifyDate = false;
            var tryAgain = false;
            int numberOfRetries = 15;

            string numberSeries;

            Category draftNoCategory;
            if (!IsCreditNote)
            {
                draftNoCategory = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)EnumConstants.InvoiceStatus.Draft);
                var sentCategory = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)EnumConstants.InvoiceStatus.Sent);
                var cancelCategory = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)EnumConstants.InvoiceStatus.Cancel);
            }
            else
            {
                draftNoCategory = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)EnumConstants.CreditNoteStatus.Draft);
                var SentCategory = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)EnumConstants.CreditNoteStatus.Sent);
                var depositedCategory = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)EnumConstants.CreditNoteStatus.Deposited);
            }

            var documentNrSeriesName = InvoiceNumberSeries;

            Exception exception = null;
            Tuple<string, string> noSeries = null;
            DocumentNumberLink pendingLink = null;

            do
            {
                // Cleared on each pass so that, after the loop, exception holds only the last
                // attempt's failure.
                exception = null;
                try
                {
                    if (action == DataAction.Add)
                    {
                        documentNrSeriesName = IsCreditNote ? CreditNoteDraftNumberSeries : InvoiceDraftNumberSeries;

                        // Null for a credit note; the invoice-only branches below rely on it.
                        var invoice = document as Invoice;
                        // The helper returns a pair: Item2 is the number, and Item1 is a resource
                        // key explaining why no number was given when Item2 is empty. A credit note
                        // takes its number from the current series, as everywhere below.
                        noSeries = IsCreditNote ? Tuple.Create<string, string>(null, NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, documentNrSeriesName, true)) : NumberSeriesDatabaseHelper.GetNumberSeriesByDocDate(true, modifyDate, context, documentNrSeriesName, invoice.Date, invoice, invoice.PaymentMethodId, invoice.InvoiceStatusId, true);
                        // Item2 is the number, or empty when the helper gave none.
                        numberSeries = noSeries.Item2;
                        // Despite its name, this is true when the document is in draft status; a
                        // true value skips the link and the final number.
                        bool tryUpdateDocumentStatus = IsCreditNote ? document.CreditNoteStatusId == draftNoCategory.Id : document.InvoiceStatusId == draftNoCategory.Id;

                        if (String.IsNullOrEmpty(noSeries.Item2))
                        {
                            // This exception is caught by the catch below, so an empty number is
                            // retried like any other failure unless its message contains
                            // "exceeded".
                            throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + noSeries.Item1));
                        }

                        document.No = numberSeries;

                        if (!tryUpdateDocumentStatus)
                        {
                            documentNrSeriesName = IsCreditNote ? CreditNoteNumberSeries : InvoiceNumberSeries;

                            // A credit note's link is built from a freshly queried dictionary,
                            // because null is passed. An invoice's link starts as null.
                            DocumentNumberLink docNrLink = IsCreditNote ? GetDocumentNumberLink(context, document, null) : null;

                            // An invoice's link is built only when its date is before today.
                            if (document.Date < DateTime.Today && invoice != null)
                            {
                                // Uses the series lines valid on the invoice's date rather than
                                // the current ones.
                                docNrLink = GetDocumentNumberLinkPastDate(context, invoice);
                            }

                            docNrLink.DraftDocumentNo = numberSeries;
                            if (IsCreditNote)
                            {
                                docNrLink.CreditNote = document;
                                // The credit note's final number comes from the current
                                // "CreditNote" series, set just above.
                                numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, documentNrSeriesName, true);
                            }
                            else
                            {
                                docNrLink.Invoice = document;

                                // Draws the final invoice number for the invoice's date from the
                                // series named above ("Invoice"). An empty Item2 raises the
                                // localized message keyed by Item1.
                                noSeries = NumberSeriesDatabaseHelper.GetNumberSeriesByDocDate(true, modifyDate, context, documentNrSeriesName, docNrLink.Invoice.Date, docNrLink.Invoice, docNrLink.Invoice.PaymentMethodId, docNrLink.Invoice.InvoiceStatusId, true);
                                if (String.IsNullOrEmpty(noSeries.Item2))
                                    throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + noSeries.Item1));

                                numberSeries = noSeries.Item2;
                            }

                            document.No = numberSeries;
                            
                            docNrLink.DocumentNo = document.No;
                            context.DocumentNumberLink.Add(docNrLink);
                            pendingLink = docNrLink;
                        }
                    }
                    else if (action == DataAction.Update)
                    {
                        //Change from draft to not draft
                        var wasStatusDraft = IsCreditNote ? oldStatusId == draftNoCategory.Id : oldStatusId == draftNoCategory.Id;
                        var tryUpdateDocumentStatus = IsCreditNote ? document.CreditNoteStatusId == draftNoCategory.Id : document.InvoiceStatusId == draftNoCategory.Id;

                        if (wasStatusDraft && !tryUpdateDocumentStatus)
                        {
                            // The update path builds the link from the current series lines,
                            // looked up fresh because null is passed, even though the invoice
                            // number below is drawn by date.
                            DocumentNumberLink docNrLink = GetDocumentNumberLink(context, document, null);

                            if (IsCreditNote)
                            {
                                docNrLink.CreditNote = document;
                                numberSeries = NumberSeriesDatabaseHelper.GetNumberSeries(true, modifyDate, context, CreditNoteNumberSeries, true);
                            }
                            else
                            {
                                docNrLink.Invoice = document;
                                // Cash and credit card invoices draw from "InvoiceCashPayment",
                                // others from "Invoice".
                                documentNrSeriesName = (document.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || document.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id) ? InvoiceCashNumberSeries : InvoiceNumberSeries;
                                noSeries = NumberSeriesDatabaseHelper.GetNumberSeriesByDocDate(true, modifyDate, context, documentNrSeriesName, docNrLink.Invoice.Date, docNrLink.Invoice, docNrLink.Invoice.PaymentMethodId, docNrLink.Invoice.InvoiceStatusId, true);
                                if (String.IsNullOrEmpty(noSeries.Item2))
                                    throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + noSeries.Item1));

                                numberSeries = noSeries.Item2;
                            }

                            // As in GenerateNumberSeries, the draft number recorded is the
                            // document's previous No.
                            docNrLink.DraftDocumentNo = oldNo;
                            document.No = numberSeries;

                            docNrLink.DocumentNo = document.No;
                            context.DocumentNumberLink.Add(docNrLink);
                            pendingLink = docNrLink;
                        }
                    }
                    // Saves the new No and the link together; success ends the loop.
                    context.SaveChanges();
                    tryAgain = false;
                }
                catch (Exception ex)
                {
                    // Detaches the unsaved link so a retry does not insert it twice.
                    if (pendingLink != null)
                    {
                        context.DocumentNumberLink.Remove(pendingLink);
                        pendingLink = null;
                    }
                    // The literal is already lower case, so this matches "exceeded" in any case,
                    // as in GenerateNumberSeries. The entity is reloaded and the exception
                    // rethrown without retry.
                    if (ex.Message.ToLower().Contains("exceeded"))
                    {
                        context.Entry(document).Reload();
                        throw ex;
                    }

                    // Each other failure costs one attempt and sets modifyDate for the next draw.
                    numberOfRetries--;
                    modifyDate = tryAgain = true;
                    exception = ex;
                }
            } while (tryAgain && numberOfRetries > 0);

            // After 15 failed passes numberOfRetries is 0 and the last failure is rethrown.
            if (numberOfRetries == 0 && exception != null)
            {
                throw exception;
            }
            return document.No;
        }

        /// <summary>
        /// Select NrSeriesLine.Id for
        /// InvoiceNumberSeries, InvoiceDraftNumberSeries, InvoiceCashPaymentNumberSeries, CreditNoteNumberSeries, CreditNoteDraftNumberSeries
        /// </summary>
        /// <param name="databaseContext">Database context</param>
        /// <returns>Value NrSeriesLintId of each NrSeriesName</returns>
        public static Dictionary<string, int?> GetNrSeriesLineIdDictionary(WellaVoDbContext databaseContext)
        {
            // Keys are the five series names, each added once, so every key GetDocumentNumberLink
            // reads is present.
            var nrSeriesLinedIdDictionary = new Dictionary<string, int?>();

            string queryString = String.Format(SelectGetNrSeriesLineId, InvoiceNumberSeries);
            // Read as int? so that a series with no current line is stored as null. The HasValue
            // checks in GetDocumentNumberLink turn a null into NoOpenNrSeriesException.
            var nrSeriesLineIdInvoice = databaseContext.Database.SqlQuery<int?>(queryString).SingleOrDefault();
            nrSeriesLinedIdDictionary.Add(InvoiceNumberSeries, nrSeriesLineIdInvoice);

            queryString = String.Format(SelectGetNrSeriesLineId, InvoiceDraftNumberSeries);
            var nrSeriesLineIdInvoiceDraft = databaseContext.Database.SqlQuery<int?>(queryString).SingleOrDefault();
            nrSeriesLinedIdDictionary.Add(InvoiceDraftNumberSeries, nrSeriesLineIdInvoiceDraft);

            queryString = String.Format(SelectGetNrSeriesLineId, InvoiceCashNumberSeries);
            var nrSeriesLineIdInvoiceCash = databaseContext.Database.SqlQuery<int?>(queryString).SingleOrDefault();
            nrSeriesLinedIdDictionary.Add(InvoiceCashNumberSeries, nrSeriesLineIdInvoiceCash);

            queryString = String.Format(SelectGetNrSeriesLineId, CreditNoteNumberSeries);
            var nrSeriesLineIdCreditNote = databaseContext.Database.SqlQuery<int?>(queryString).SingleOrDefault();
            nrSeriesLinedIdDictionary.Add(CreditNoteNumberSeries, nrSeriesLineIdCreditNote);

            queryString = String.Format(SelectGetNrSeriesLineId, CreditNoteDraftNumberSeries);
            var nrSeriesLineIdCreditNoteDraft = databaseContext.Database.SqlQuery<int?>(queryString).SingleOrDefault();
            nrSeriesLinedIdDictionary.Add(CreditNoteDraftNumberSeries, nrSeriesLineIdCreditNoteDraft);

            // Callers may pass this dictionary back into GetDocumentNumberLink or
            // GenerateNumberSeries to avoid running these five queries for each document.
            return nrSeriesLinedIdDictionary;
        }
    }
}
