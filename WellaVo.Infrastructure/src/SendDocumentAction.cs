/*
 * Turns Invoice, CreditNote, Offer, Order or VehicleDetail objects into PDF reports and asks a web
 * API to email each one to a recipient. The public Send overloads first sort the dynamic item by
 * its runtime type with GetDocumentType. Invoices, credit notes, offers and orders go through the
 * overload that loads one report from the database by name. Vehicle details are printed with each
 * supplied report for each client. GetDocumentReportBytes renders a printout to PDF, and SendEmail
 * posts it to the API behind a small metadata attachment.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Resources;

using Microsoft.CSharp.RuntimeBinder;

using Stimulsoft.Report;
using Stimulsoft.Report.Export;

namespace WellaVo.Infrastructure;

/// <summary>
/// Handles sending documents to contacts via email
/// </summary>
public class SendDocumentAction
{
    /// <summary>
    /// Send invoices or offers to invoicing contact only
    /// </summary>
    public static void Send(Dictionary<Company, dynamic> companiesAndDocuments)
    {
        foreach (var kvp in companiesAndDocuments)
        {
            dynamic document = kvp.Value;
            SendDocumentType documentType = GetDocumentType(document);

            // An unrecognised document ends the whole loop, so later dictionary entries are not
            // sent. Credit notes and orders are skipped without ending it.
            if (documentType == SendDocumentType.None) return;

            if (documentType is SendDocumentType.Invoice or SendDocumentType.Offer)
                Send(document, documentType, new List<Company> { kvp.Key });
        }
    }

    /// <summary>
    /// Send documents to contacts
    /// E.g 2 clients + 2 reports = 4 emails
    /// </summary>
    public static void Send(dynamic item, IEnumerable<Report> reports, IEnumerable<Company> clientsToSendEmail)
    {
        SendDocumentType documentType = GetDocumentType(item);

        if (documentType == SendDocumentType.None) return;

        // These four types use the report looked up by name, and the reports argument is ignored.
        if (documentType is SendDocumentType.Invoice or SendDocumentType.CreditNote or SendDocumentType.Offer or SendDocumentType.Order)
            Send(item, documentType, clientsToSendEmail);
        else
        {
            // Only VehicleDetail reaches this branch, because None has already returned.
            if (reports == null || clientsToSendEmail == null) return;

            foreach (var clientToSendEmail in clientsToSendEmail)
            {
                foreach (var report in reports)
                {
                    // Each report is printed and rendered again for every client. For example, 2
                    // clients and 2 reports give 4 renders and 4 emails.
                    byte[] documentBytes = GetDocumentReportBytes(ReportHelper.CallPrint(report, item, documentType == SendDocumentType.VehicleDetail));

                    // Vehicle details send their Code where other documents send No.
                    if (documentType == SendDocumentType.VehicleDetail)
                        SendEmail(clientToSendEmail.Id, item.Id, item.Code, documentBytes, documentType);
                    else
                        SendEmail(clientToSendEmail.Id, item.Id, item.No, documentBytes, documentType);
                }
            }
        }
    }

    public static void Send(dynamic document, SendDocumentType documentType, IEnumerable<Company> clientsToSendEmail)
    {
        if (document == null) return;

        try
        {
            using (var dbContext = new WellaVoDbContext())
            {
                Report report = GetReport(documentType, dbContext);
                StiReport stiReport = ReportHelper.CallPrint(report, document, false);

                // A missing printout ends the call quietly and sends nothing.
                if (stiReport == null) return;

                foreach (var client in clientsToSendEmail)
                {
                    // The email call below uses only the client's Id, not this language.
                    client.Language = dbContext.Language.Find(client.LanguageId);
                    // The same printout is compiled, rendered and exported again for each client.
                    byte[] documentBytes = GetDocumentReportBytes(stiReport);
                    SendEmail(client.Id, document.Id, document.No, documentBytes, documentType);
                };
            }
        }
        catch (Exception ex)
        {
            // Any failure, including one from the API call, is shown in an error box instead of
            // being rethrown. Clients after the failing one get nothing.
            MessageService.MessageService.ShowErrorBox(ex);
        }
    }

    private static byte[] GetDocumentReportBytes(StiReport report)
    {
        byte[] documentBytes;
        using (MemoryStream ms = new MemoryStream())
        {
            // Compile and Render must run before ExportDocument so the PDF has rendered pages to
            // write.
            report.Compile();
            report.Render();
            report.ExportDocument(StiExportFormat.Pdf, ms);
            documentBytes = ms.ToArray();
        }
        return documentBytes;
    }

    /// <summary>
    /// Sends out the document via email
    /// </summary>
    /// <param name="clientToSendEmailId">Id of the client to send the document to</param>
    /// <param name="documentBytes">Document in bytes</param>
    /// <param name="documentType">Type of document</param>
    /// <returns>True when sent successfully, otherwise false</returns>
    private static bool SendEmail(int clientToSendEmailId, int documentId, string documentNo, byte[] documentBytes, SendDocumentType documentType)
    {
        var attachments = new List<byte[]>();

        StringBuilder sbMeta = new StringBuilder(string.Empty);
        // For example, client 7, document 42 and number "INV-1" give "(7|42|INV-1);". This
        // metadata is always the first attachment and the PDF the second.
        sbMeta.AppendFormat("({0}|{1}|{2});", clientToSendEmailId, documentId, documentNo);
        byte[] metaBytes = Encoding.UTF8.GetBytes(sbMeta.ToString());

        attachments.Add(metaBytes);
        attachments.Add(documentBytes);

        // call api to send email
        return WebApiClient.Instance.SendDocumentEmail(documentType.ToString(), attachments);
    }

    private static Report GetReport(SendDocumentType documentType, WellaVoDbContext dbContext)
    {
        if (documentType == SendDocumentType.CreditNote)
        {
            // The database is queried only when nothing is tracked yet, and the name match ignores
            // case. Credit notes use the spaced name "Credit Note" instead of the enum name.
            if (dbContext.Report.Local.Count == 0)
                dbContext.Report.Where(x => string.Compare(x.Name, "Credit Note", true) == 0).Load();

            // Returns the first tracked report, or null when no name matched.
            return dbContext.Report.Local.FirstOrDefault();
        }

        if (dbContext.Report.Local.Count == 0)
            dbContext.Report.Where(x => string.Compare(x.Name, documentType.ToString(), true) == 0).Load();

        return dbContext.Report.Local.FirstOrDefault();
    }

    private static SendDocumentType GetDocumentType(object item)
    {
        // Any other type, including null, gives None, which makes the callers return.
        if (item is Invoice)
            return SendDocumentType.Invoice;
        else if (item is CreditNote)
            return SendDocumentType.CreditNote;
        else if (item is VehicleDetail)
            return SendDocumentType.VehicleDetail;
        else if (item is Offer)
            return SendDocumentType.Offer;
        else if (item is Order)
            return SendDocumentType.Order;

        return SendDocumentType.None;
    }
}
