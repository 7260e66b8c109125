/*
 * Generates draft invoices and credit notes in the database, either from open service lines that a
 * database function calculates per company or from finished client routes. Both public entry
 * points take an application-wide lock by writing a fresh Guid into the LockId row of Setup, check
 * that their own Guid was stored, and clear it in a finally block. Each then reads due-day and
 * minimum-amount settings, gets the payment due date from dbo.GetNextPeriodDate, and builds one
 * document per company or client. Any document whose total is below the minimum is dropped, and
 * the billed service records or routes are linked to each new document. All documents of a run
 * share one WellaVoDbContext and are written by a single SaveChanges at the end; CreateInvoice and
 * CreateCreditNote only add entities to that context.
 */
namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.Entity;
    using System.Data.Entity.Validation;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Windows.Input;

    using WellaVo.Data;
    using WellaVo.Data.Models;
    using Category = WellaVo.Data.Models.Category;
    using WellaVo.Data.NumberSeries;
    using WellaVo.Infrastructure.MessageService;

    using Telerik.Windows.Controls;

    using WPFLocalizeExtension.Engine;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Holds no state; every call opens its own WellaVoDbContext, so the methods here share data
    /// only through the database, including the LockId row.
    /// </summary>
    public static class DatabaseStoredProcedures
    {
        /// <summary>
        /// Bills either care givers and suppliers with credit notes (isCareGiver true) or care
        /// recipients and clients with invoices (false). The whole batch runs under the LockId row,
        /// and problems are reported in message boxes instead of being thrown to the caller.
        /// </summary>
        public static void GenerateAllDocuments(bool isCareGiver)
        {
            // A fresh Guid per call identifies this run's lock, so the release in finally can only
            // clear a lock that this run holds.
            var lockId = Guid.NewGuid();
            using (var context = new WellaVoDbContext())
            {
                try
                {
                    // The update only matches while Value is null, so of two runs racing for the
                    // lock at most one stores its Guid. The LockId row must already exist in Setup
                    // with a null value; otherwise nothing is updated and every run stops at the
                    // check below.
                    context.Database.ExecuteSqlCommand(
                        "update Setup set value = '" + lockId.ToString() + "' where Name = 'LockId' and Value is null");
                    // Counts the rows holding this run's Guid: 1 when the lock was taken, 0 when
                    // another run's Guid was already there.
                    var check = context.Database.SqlQuery<int>(
                            "select count(*) from Setup where name = 'LockId' and value = '" + lockId.ToString()
                            + "'").FirstOrDefault();
                    // Example: run A holds the lock, so run B's update matches no row; B counts 0,
                    // alerts and returns. B's finally then matches no row either, so A's lock
                    // stays in place.
                    if (check < 1)
                    {
                        MessageService.MessageService.ShowAlertMessage(
                            WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                                "WellaVo.Resources:Strings:DocumentFailed"));
                        return;
                    }

                    // Category lookups are resolved once per run and reused for every document:
                    // the draft status for each document kind and bank transfer as the payment
                    // method.
                    Category draftInvoicerCategory = CategoryEnums.GetCategory(
                        CategoryTypeEnum.InvoiceStatus,
                        (int)InvoiceStatusEnum.Draft);
                    Category draftCNCategory = CategoryEnums.GetCategory(
                        CategoryTypeEnum.CreditNoteStatus,
                        (int)CreditNoteStatusEnum.Draft);
                    Category bankTransferCategory = CategoryEnums.GetCategory(
                        CategoryTypeEnum.PaymentMethod,
                        (int)PaymentMethodEnum.BankTransfer);

                    int nextPeriodDays = 0;
                    Decimal minSum = 0;
                    Setup nextPeriodSetup = null;
                    Setup minSumSetup = null;

                    // Each mode reads its own pair of settings; documentType is only used to name
                    // the document kind in the error messages below.
                    string documentType;
                    if (isCareGiver)
                    {
                        documentType = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CreditNote");
                        // Setting names are matched ignoring case, and the first matching row is
                        // used.
                        nextPeriodSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DueDay.CredintNote", true) == 0);
                        minSumSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "MinimumAmount.CreditNote", true) == 0);
                    }
                    else
                    {
                        documentType = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Invoice");
                        nextPeriodSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DueDay.Invoice", true) == 0);
                        minSumSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "MinimumAmount.Invoice", true) == 0);
                    }

                    // The setting counts as failed when it is missing, blank or not an integer.
                    // The parsed day count gives the payment due date of every document.
                    var nextPeriodfailed = nextPeriodSetup == null || string.IsNullOrWhiteSpace(nextPeriodSetup.Value) || !int.TryParse(
                                    nextPeriodSetup.Value,
                                    out nextPeriodDays);
                    // The minimum amount follows the same rule, parsed as a decimal; it is the
                    // smallest total a document may have and still be created.
                    var minimumAmountFailed = minSumSetup == null || string.IsNullOrWhiteSpace(minSumSetup.Value) || !decimal.TryParse(
                                                  minSumSetup.Value,
                                                  out minSum);
                    
                    // Both failures are reported together before anything is generated. Example:
                    // if both settings are missing, the alert shows the due-day message, a line
                    // break, then the minimum-amount message. Returning here still runs finally
                    // and releases the lock.
                    if (nextPeriodfailed || minimumAmountFailed)
                    {
                        string alerErrorMsg = string.Empty;
                        if (nextPeriodfailed)
                        {
                            alerErrorMsg = string.Format(
                                               WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                                                   "WellaVo.Resources:Strings:NoDueDayFailed"),
                                               documentType) + Environment.NewLine;
                        }

                        if (minimumAmountFailed)
                        {
                            alerErrorMsg
                                += string.Format(
                                       WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                                           "WellaVo.Resources:Strings:NoMinimumAmountFailed"),
                                       documentType);
                        }

                        RadWindow.Alert(alerErrorMsg);
                        return;
                    }

                    // Payment due date is the number of due days counted from today, as the
                    // database function computes it.
                    DateTime now = DateTime.Now;
                    // The date is sent as year-month-day text without zero padding, so the time of
                    // day is not passed to the function.
                    DateTime paymentDueDate = context.Database.SqlQuery<DateTime>(
                                                  "select dbo.GetNextPeriodDate(@days, @date)",
                                                  new SqlParameter("@days", nextPeriodDays),
                                                  new SqlParameter("@date", $"{now.Year}-{now.Month}-{now.Day}"))
                                              .FirstOrDefault();

                    List<CompanyFinance> companyInfoList = null;

                    // Credit notes go to active care givers or suppliers whose finance record has
                    // CreditNoteSystem set; invoices go to active care recipients or clients.
                    // ThruDate == null keeps only each company's current finance record, and the
                    // includes load the Company and PaymentTerms that the document builders read.
                    if (isCareGiver)
                    {
                        companyInfoList = context.CompanyFinance.Include(x => x.Company)
                            .Include(x => x.PaymentTerms).Where(
                                x => x.Company.IsActive
                                     && (x.Company.IsCareGiver || x.Company.IsSupplier) && x.ThruDate == null
                                     && x.CreditNoteSystem).ToList();
                    }
                    else
                    {
                        companyInfoList = context.CompanyFinance.Include(x => x.Company)
                            .Include(x => x.PaymentTerms).Where(
                                x => x.Company.IsActive
                                     && (x.Company.IsCareRecipient || x.Company.IsClient) && x.ThruDate == null).ToList();
                    }

                    // The running company is the seller on invoices and the buyer on credit notes.
                    Company mainCompany = context.GetCurrentCompany();
                    CompanyFinance mainCompanyFinance = context.CompanyFinance.FirstOrDefault(
                        x => x.CompanyId == mainCompany.Id && x.ThruDate == null);
                    string mainCompanysVatNo = null;
                    // A VAT number is set only when the company is VAT registered and both parts
                    // are non-empty; it is the two parts joined together, otherwise it stays null.
                    if (mainCompanyFinance != null && mainCompanyFinance.HasVatRegistration
                        && !string.IsNullOrEmpty(mainCompanyFinance.VatRegNo1)
                        && !string.IsNullOrEmpty(mainCompanyFinance.VatRegNo2))
                    {
                        mainCompanysVatNo = mainCompanyFinance.VatRegNo1 + mainCompanyFinance.VatRegNo2;
                    }

                    foreach (var companyInfo in companyInfoList)
                    {
                        try
                        {
                            // The table-valued function returns the open lines for one company;
                            // its second argument is 0 for credit notes and 1 for invoices.
                            var documentLines = context.Database.SqlQuery<DocumentLineInfo>(
                                "select * from dbo.CalculateCreditNoteOrInvoiceLine("
                                + companyInfo.CompanyId + "," + (isCareGiver ? "0" : "1") + ")").ToList();

                            // A company with no open lines gets no document, and no draft number
                            // is drawn for it.
                            if (documentLines == null || documentLines.Count == 0)
                            {
                                continue;
                            }

                            var buyerVatNo = null as string;

                            // Same joining rule as for the main company, applied to the
                            // counterparty of this document.
                            if (companyInfo.HasVatRegistration && !string.IsNullOrEmpty(companyInfo.VatRegNo1)
                                && !string.IsNullOrEmpty(companyInfo.VatRegNo2))
                            {
                                buyerVatNo = companyInfo.VatRegNo1 + companyInfo.VatRegNo2;
                            }

                            // The same companyInfo is the buyer of an invoice or the seller of a
                            // credit note; see the two builders below.
                            if (isCareGiver)
                            {
                                CreateCreditNote(
                                    context,
                                    draftCNCategory,
                                    bankTransferCategory,
                                    mainCompany,
                                    mainCompanyFinance,
                                    mainCompanysVatNo,
                                    companyInfo,
                                    documentLines,
                                    buyerVatNo,
                                    minSum,
                                    paymentDueDate);
                            }
                            else
                            {
                                CreateInvoice(
                                    context,
                                    draftInvoicerCategory,
                                    bankTransferCategory,
                                    mainCompany,
                                    mainCompanyFinance,
                                    mainCompanysVatNo,
                                    companyInfo,
                                    documentLines,
                                    buyerVatNo,
                                    minSum,
                                    paymentDueDate);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error for one company is shown and the loop goes on with the next
                            // one; documents already added to the context for other companies are
                            // still saved below.
                            MessageService.MessageService.ShowErrorBox(ex);
                        }
                    }

                    // One save writes every document of the run together with every link set on
                    // the service records; if it throws, the outer catch shows the error.
                    context.SaveChanges();
                }
                catch (Exception ex)
                {
                    MessageService.MessageService.ShowErrorBox(ex);
                }
                finally
                {
                    // Clears the lock only if it still holds this run's Guid, so a run that never
                    // took the lock does not release another run's lock. This runs on every path,
                    // including the early returns above.
                    context.Database.ExecuteSqlCommand(
                        "update Setup set value = null where Name = 'LockId' and Value = '" + lockId.ToString() + "'");
                }
            }
        }

        /// <summary>
        /// Bills finished client routes with one draft invoice per client, using the prices and
        /// quantities of each route's service links. It uses the same LockId row as
        /// GenerateAllDocuments, so the two cannot run at the same time.
        /// </summary>
        public static void InvoiceRoutes()
        {
            var lockId = Guid.NewGuid();
            using (var context = new WellaVoDbContext())
            {
                try
                {
                    context.Database.ExecuteSqlCommand(
                        "update Setup set value = '" + lockId.ToString() + "' where Name = 'LockId' and Value is null");

                    var check = context.Database.SqlQuery<int>(
                        "select count(*) from Setup where name = 'LockId' and value = '" + lockId.ToString()
                        + "'").FirstOrDefault();
                    string documentType = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Invoice");

                    if (check < 1)
                    {
                        // Resets any overridden mouse cursor before the alert, so the pointer is
                        // usable while the alert is shown.
                        Mouse.OverrideCursor = null;
                        MessageService.MessageService.ShowAlertMessage(
                            WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                                "WellaVo.Resources:Strings:DocumentFailed"));
                        return;
                    }

                    Category draftInvoicerCategory = CategoryEnums.GetCategory(
                        CategoryTypeEnum.InvoiceStatus,
                        (int)InvoiceStatusEnum.Draft);
                    Category bankTransferCategory = CategoryEnums.GetCategory(
                        CategoryTypeEnum.PaymentMethod,
                        (int)PaymentMethodEnum.BankTransfer);
                    // Route invoices also get the normal invoice type, which is set on each
                    // invoice below.
                    Category normalCategory = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceType,(int)InvoiceTypeEnum.Normal);

                    // Routes that ended after this date are left for a later run; the date comes
                    // from the database function.
                    DateTime? endPeriodDate = context.Database.SqlQuery<DateTime>("select dbo.GetPeriodEndDate('RouteInvoice.MidPeriodDate')")
                        .FirstOrDefault();

                    // Only the invoice settings apply here, with the same missing, blank or
                    // unparsable rules as in GenerateAllDocuments.
                    Setup nextPeriodSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DueDay.Invoice", true) == 0);
                    Setup minSumSetup = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "MinimumAmount.Invoice", true) == 0);

                    DateTime now = DateTime.Now;
           
                    Decimal minSum = 0;
                    int nextPeriodDays = 0;

                    var nextPeriodFailed = nextPeriodSetup == null || string.IsNullOrWhiteSpace(nextPeriodSetup.Value) || !int.TryParse(
                                                 nextPeriodSetup.Value,
                                                 out nextPeriodDays);
                    var minimumAmountFailed = minSumSetup == null || string.IsNullOrWhiteSpace(minSumSetup.Value) || !decimal.TryParse(
                                                  minSumSetup.Value,
                                                  out minSum);

                    if (nextPeriodFailed || minimumAmountFailed)
                    {
                        string alerErrorMsg = string.Empty;
                        if (nextPeriodFailed)
                        {
                            alerErrorMsg = string.Format(
                                               WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                                                   "WellaVo.Resources:Strings:NoDueDayFailed"),
                                               documentType) + Environment.NewLine;
                        }

                        if (minimumAmountFailed)
                        {
                            alerErrorMsg
                                += string.Format(
                                       WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>(
                                           "WellaVo.Resources:Strings:NoMinimumAmountFailed"),
                                       documentType);
                        }

                        MessageService.MessageService.ShowAlertMessage(alerErrorMsg);
                        return;
                    }

                    // Same due-day computation as in GenerateAllDocuments, but with the values
                    // written into the SQL text: the day count is an int and the date has no zero
                    // padding.
                    DateTime paymentDueDate = context.Database.SqlQuery<DateTime>(
                                                  $"select dbo.GetNextPeriodDate({nextPeriodDays},'{now.Year}-{now.Month}-{now.Day}')")
                                              .FirstOrDefault();
                    
                    Company mainCompany = context.GetCurrentCompany();

                    CompanyFinance mainCompanyFinance = context.CompanyFinance.FirstOrDefault(
                        x => x.CompanyId == mainCompany.Id && x.ThruDate == null);
                    string mainCompanysVatNo = null;
                    if (mainCompanyFinance != null && mainCompanyFinance.HasVatRegistration
                        && !string.IsNullOrEmpty(mainCompanyFinance.VatRegNo1)
                        && !string.IsNullOrEmpty(mainCompanyFinance.VatRegNo2))
                    {
                        mainCompanysVatNo = mainCompanyFinance.VatRegNo1 + mainCompanyFinance.VatRegNo2;
                    }

                    // Selects routes that have ended on or before endPeriodDate, have a client,
                    // are not cancelled and have no invoice yet. This excludes any route linked to
                    // an invoice in an earlier run, and the includes load each route's services
                    // for the lines below.
                    var routesAndCompanies = context.Route.Include(r => r.Client)
                        .Include(r => r.Client)
                        .Include(r => r.RouteServiceLink)
                        .Include(r => r.RouteServiceLink.Select(x => x.Service))
                        .Where(
                            r => r.RouteEndTime != null && r.RouteEndTime <= endPeriodDate
                                 && r.ClientId != null && r.InvoiceId == null
                                 && !r.Cancelled);

                    // Runs the query and groups the routes by ClientId into a dictionary, so that
                    // each client's routes become one invoice.
                    var invoiceRouteIds = (from r in routesAndCompanies
                                          group r by r.ClientId
                                          into g
                                          select g).ToDictionary(r => r.Key, r => r.ToList());

                    // The enumerator walks the dictionary once; each Current is a client id paired
                    // with that client's routes.
                    var clientRoutesEnum = invoiceRouteIds.GetEnumerator();
                    // These variables live outside the loop, which is why buyerVatNo is reset for
                    // each client below.
                    var clientRoutes = new KeyValuePair<int?, List<Route>>();
                    string invoiceNumber = null;
                    string buyerVatNo = null;

                    while (clientRoutesEnum.MoveNext())
                    {
                        clientRoutes = clientRoutesEnum.Current;
                        if (clientRoutes.Value == null || clientRoutes.Value.Count == 0)
                        {
                            continue;
                        }

                        if (clientRoutes.Key != null)
                        {
                            // A new draft number is drawn from the InvoiceDraftNo series for each
                            // client, before the buyer and minimum checks run.
                            invoiceNumber = NumberSeriesDatabaseHelper.GetNumberSeries(
                                true,
                                false,
                                context,
                                "InvoiceDraftNo",
                                true);

                            // Reads the client's current finance record. A client without one is
                            // skipped.
                            CompanyFinance buyerInfo = context.CompanyFinance.Include(x => x.Company)
                                .Include(x => x.PaymentTerms).Where(
                                    x => x.CompanyId == (clientRoutes.Key.Value) && x.ThruDate == null).FirstOrDefault();
                            if (buyerInfo == null)
                            {
                                continue;
                            }

                            // Without this reset, a client with no VAT number would keep the
                            // previous client's number.
                            buyerVatNo = null;
                            if (buyerInfo.HasVatRegistration && !string.IsNullOrEmpty(buyerInfo.VatRegNo1)
                                && !string.IsNullOrEmpty(buyerInfo.VatRegNo2))
                            {
                                buyerVatNo = buyerInfo.VatRegNo1 + buyerInfo.VatRegNo2;
                            }

                            // The seller is the running company and the buyer is the client; the
                            // invoice starts as a draft with reminder number 0, bank transfer as
                            // payment method and the shared payment due date.
                            Invoice invoice = new Invoice()
                                               {
                                                   No = invoiceNumber,
                                                   Date = DateTime.Today,
                                                   BuyerId = buyerInfo.CompanyId,
                                                   BuyerVatNo = buyerVatNo,
                                                   BuyerName = buyerInfo.Company.Name,
                                                   SellerId = mainCompany.Id,
                                                   SellerVatNo = mainCompanysVatNo,
                                                   SellerName = mainCompany.Name,
                                                   PaymentTermsId = buyerInfo.PaymentTermsId,
                                                   PaymentMethodId = bankTransferCategory.Id,
                                                   CurrencyId = mainCompanyFinance.CurrencyId,
                                                   InvoiceStatusId = draftInvoicerCategory.Id,
                                                   InvoiceTypeId = normalCategory.Id,
                                                   ReminderNo = 0,
                                                   DateOfPayment = DateTime.Now,
                                                   PaymentDueDate = paymentDueDate
                                               };

                            int lineNo = 1;
                            ObservableCollection<InvoiceLine> invoiceLines = new ObservableCollection<InvoiceLine>();

                            foreach (Route route in clientRoutes.Value)
                            {
                                foreach (RouteServiceLink routeService in route.RouteServiceLink)
                                {
                                    // Each service link becomes a line with the link's sell price,
                                    // quantity and VAT rate value; no discount is set.
                                    InvoiceLine invoiceLine = new InvoiceLine()
                                                               {
                                                                   LineNo = lineNo,
                                                                   ItemId = routeService.ServiceId,
                                                                   Name = routeService.Service.Name,
                                                                   MeasureUnitId = routeService.Service.MeasureUnitId,
                                                                   UnitPrice = routeService.SellPrice,
                                                                   Quantity = routeService.Quantity,
                                                                   VatRate = routeService.VatRateValue
                                                               };
                                    // Calculate runs on each line before invoice.Calculate sums
                                    // the lines into the invoice totals.
                                    invoiceLine.Calculate();
                                    invoiceLines.Add(invoiceLine);
                                    lineNo++;
                                }
                            }

                            invoice.InvoiceLines = invoiceLines;
                            invoice.Calculate(invoiceLines);
                            // Example: with a minimum of 50 and a total of 40, the invoice is
                            // dropped before it reaches the context; its routes keep no invoice
                            // and are picked up again by a later run.
                            if (invoice.TotalAmount < minSum)
                            {
                                continue;
                            }

                            context.Invoice.Add(invoice);

                            // Setting Route.Invoice links the routes to the new invoice, so after
                            // saving they no longer pass the InvoiceId == null filter.
                            foreach (Route route in clientRoutes.Value)
                            {
                                route.Invoice = invoice;
                            }
                        }
                    }

                    // Saves all route invoices and route links at once; errors go to the catch,
                    // and the lock is released in finally.
                    context.SaveChanges();
                }
                catch (Exception ex)
                {
                    MessageService.MessageService.ShowErrorBox(ex);
                }
                finally
                {
                    context.Database.ExecuteSqlCommand(
                        "update Setup set value = null where Name = 'LockId' and Value = '" + lockId.ToString() + "'");
                }
            }
        }

        /// <summary>
        /// Builds one draft invoice for a client from the function's lines, with the running
        /// company as seller. It only adds entities to the given context, and the caller saves
        /// them. No invoice is added when the total is below minSum.
        /// </summary>
        private static void CreateInvoice(
            WellaVoDbContext context,
            Category draftInvoicerCategory,
            Category bankTransferCategory,
            Company mainCompany,
            CompanyFinance mainCompanyFinance,
            string mainCompanyVatNumber,
            CompanyFinance buyerInfo,
            List<DocumentLineInfo> documentLines,
            string buyerVatNo,
            decimal minSum,
            DateTime paymentDueDate)
        {
            string invoiceNumber = NumberSeriesDatabaseHelper.GetNumberSeries(
                true,
                false,
                context,
                "InvoiceDraftNo",
                true);
            Invoice invoice = new Invoice()
                               {
                                   No = invoiceNumber,
                                   Date = DateTime.Today,
                                   BuyerId = buyerInfo.CompanyId,
                                   BuyerVatNo = buyerVatNo,
                                   BuyerName = buyerInfo.Company.Name,
                                   SellerId = mainCompany.Id,
                                   SellerVatNo = mainCompanyVatNumber,
                                   SellerName = mainCompany.Name,
                                   PaymentTermsId = buyerInfo.PaymentTermsId,
                                   PaymentMethodId = bankTransferCategory.Id,
                                   CurrencyId = mainCompanyFinance.CurrencyId,
                                   InvoiceStatusId = draftInvoicerCategory.Id,
                                   ReminderNo = 0,
                                   DateOfPayment = DateTime.Now,
                                   PaymentDueDate = paymentDueDate
                               };

            ObservableCollection<InvoiceLine> invoiceLines = new ObservableCollection<InvoiceLine>();

            foreach (var line in documentLines)
            {
                var serviceRendered = context.ServiceRendered.FirstOrDefault(x => x.Id == line.ServiceRenderedId);
                if (serviceRendered != null)
                {
                    InvoiceLine invoiceLine = new InvoiceLine()
                                               {
                                                   LineNo = line.LineNo,
                                                   ItemId = line.ItemId,
                                                   Name = line.Name,
                                                   MeasureUnitId = line.MeasureUnitId,
                                                   UnitPrice = line.UnitPrice,
                                                   DiscountPct = line.DiscountPct,
                                                   Quantity = line.Quantity,
                                                   VatRate = line.VatRate,
                                                   ServiceRenderedId = line.ServiceRenderedId
                                               };

                    // The line's amounts are computed before it is added, so invoice.Calculate
                    // below works on finished lines.
                    invoiceLine.Calculate();
                    invoiceLines.Add(invoiceLine);
                    invoiceLine.Calculate();
                }
            }

            // Totals are computed over the kept lines before the minimum check, because
            // TotalAmount decides whether the invoice is kept.
            invoice.Calculate(invoiceLines);
            
            // A total equal to minSum still creates the invoice; only a smaller total returns
            // without touching the context.
            if (minSum > invoice.TotalAmount)
            {
                return;
            }

            context.Invoice.Add(invoice);
            // The invoice gets its own copy of the line collection built above.
            invoice.InvoiceLines = new ObservableCollection<InvoiceLine>(invoiceLines);
            // Links each rendered service to this invoice so its line is not returned as
            // open in a later run once changes are saved.
            foreach (var invoiceLine in invoiceLines)
            {
                // Each kept line had its ServiceRendered record found above, so First finds it
                // again here.
                context.ServiceRendered.First(x => x.Id == invoiceLine.ServiceRenderedId).Invoice = invoice;
            }
        }

        /// <summary>
        /// Mirror of CreateInvoice for credit notes: sellerInfo is the care giver or supplier
        /// selling to the running company, which is the buyer. It draws from the CreditNoteDraftNo
        /// series and adds nothing when the total is below minSum.
        /// </summary>
        private static void CreateCreditNote(
            WellaVoDbContext context,
            Category draftCNCategory,
            Category bankTransferCategory,
            Company mainCompany,
            CompanyFinance mainCompanyFinance,
            string mainCompanyVatNumber,
            CompanyFinance sellerInfo,
            List<DocumentLineInfo> documentLines,
            string sellerVatNo,
            decimal minSum,
            DateTime paymentDueDate)
        {
            string creditNoteNumber = NumberSeriesDatabaseHelper.GetNumberSeries(
                true,
                false,
                context,
                "CreditNoteDraftNo",
                true);
            // Buyer and seller are swapped compared with an invoice, so the running company's name
            // and VAT number fill the buyer fields.
            CreditNote creditNote = new CreditNote()
                                     {
                                         No = creditNoteNumber,
                                         Date = DateTime.Today,
                                         BuyerId = mainCompany.Id,
                                         BuyerVatNo = mainCompanyVatNumber,
                                         BuyerName = mainCompany.Name,
                                         SellerId = sellerInfo.CompanyId,
                                         SellerVatNo = sellerVatNo,
                                         SellerName = sellerInfo.Company.Name,
                                         PaymentTermsId = sellerInfo.PaymentTermsId,
                                         PaymentMethodId = bankTransferCategory.Id,
                                         CurrencyId = mainCompanyFinance.CurrencyId,
                                         CreditNoteStatusId = draftCNCategory.Id,
                                         ReminderNo = 0,
                                         DateOfPayment = DateTime.Now,
                                         PaymentDueDate = paymentDueDate
                                     };

            ObservableCollection<CreditNoteLine> creditNoteLines = new ObservableCollection<CreditNoteLine>();

            foreach (var line in documentLines)
            {
                // Lines without a ServiceRendered record are skipped, and kept lines keep the
                // function's LineNo, so the numbering may have gaps.
                var serviceRendered = context.ServiceRendered.FirstOrDefault(x => x.Id == line.ServiceRenderedId);
                if (serviceRendered == null)
                {
                    continue;
                }

                CreditNoteLine creditNoteLine = new CreditNoteLine()
                                                 {
                                                     LineNo = line.LineNo,
                                                     ItemId = line.ItemId,
                                                     Name = line.Name,
                                                     MeasureUnitId = line.MeasureUnitId,
                                                     UnitPrice = line.UnitPrice,
                                                     Quantity = line.Quantity,
                                                     DiscountPct = line.DiscountPct,
                                                     VatRate = line.VatRate,
                                                     ServiceRenderedId = line.ServiceRenderedId
                                                 };
                creditNoteLine.Calculate();
                creditNoteLines.Add(creditNoteLine);
                creditNoteLine.Calculate();
            }

            // Example: with minSum 100 and a total of 99.50, nothing is added; a total of exactly
            // 100 creates the credit note.
            creditNote.Calculate(creditNoteLines);
            if (minSum > creditNote.TotalAmount)
            {
                return;
            }

            context.CreditNote.Add(creditNote);
            // The credit note keeps its own copy of the line collection.
            creditNote.CreditNoteLines = new ObservableCollection<CreditNoteLine>(creditNoteLines);
            // Links each rendered service to the credit note so it is not billed again after
            // saving. Lines whose record was not found are skipped above.
            foreach (var creditNoteLine in creditNoteLines)
            {
                context.ServiceRendered.First(x => x.Id == creditNoteLine.ServiceRenderedId).CreditNote = creditNote;
            }
        }
    }
}
