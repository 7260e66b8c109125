/*
 * Loads Stimulsoft report templates stored as UTF-8 packed strings in database rows and replaces
 * their databases with one SQL connection named "Connection" built from
 * WellaVoDbContext.ConnectionString. SetParameters copies matching properties of a source object
 * into report variables through reflection. CallPrint returns a prepared report for display,
 * GetStiReportByType returns a prepared template without variable values, and
 * GetDocumentBytesByReport fills the variables, compiles, renders and exports to PDF bytes.
 * GetDocumentBytesByType chains template lookup and export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using WellaVo.Data;
using WellaVo.Data.Models;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using WPFLocalizeExtension.Engine;
using System.Windows;
using WellaVo.Resources;

namespace WellaVo.Infrastructure
{
    public static class ReportHelper
    {
        /// <summary>
        /// The suffix is appended to a type name, so "Vehicle" is looked up as
        /// "VehiclePaneViewModel", compared case-insensitively.
        /// </summary>
        private const string ReportBaseName = "PaneViewModel";

        public static StiReport CallPrint(WellaVo.Data.Models.Report dbReport, object item, bool isVehicleDetail)
        {
            var report = new StiReport();
            report.LoadPackedReportFromString(Encoding.UTF8.GetString(dbReport.Template));

            // Clearing the list removes any connections saved in the template, so every report
            // queries the application's own database.
            report.Dictionary.Databases.Clear();

            report.Dictionary.Databases.Add(new StiSqlDatabase("Connection", WellaVoDbContext.ConnectionString));

            SetParameters(report, item);
            // The item is cast with as, so an item that is not a VehicleDetail passes null to
            // LoadImages.
            if (isVehicleDetail)
            {
                VehicleReportImageHelper.LoadImages(report, item as VehicleDetail);
            }

            // Localization failures are swallowed, and the report is still returned without
            // localization.
            try
            {
                report.LocalizeReport(LocalizeDictionary.CurrentCulture.TwoLetterISOLanguageName);
            }
            catch (Exception)
            {
            }

            return report;
        }

        public static StiReport GetStiReportByType(string typeName, WellaVoDbContext context)
        {
            var contextName = typeName + ReportBaseName;
            // If several links match, the first one is used; if none matches, the method returns
            // null.
            var contextLink = context.ReportContextLink.FirstOrDefault(x => String.Compare(x.ReportContext.Name,contextName, true) == 0);
            if(contextLink == null)
            {
                return null;
            }

            var report = new StiReport();
            report.LoadPackedReportFromString(Encoding.UTF8.GetString(contextLink.Report.Template));

            report.Dictionary.Databases.Clear();

            report.Dictionary.Databases.Add(new StiSqlDatabase("Connection", WellaVoDbContext.ConnectionString));

            return report;
        }

        /// <summary>
        /// Variables are set before Compile and Render so their values appear in the output, and
        /// the bytes are copied out before the stream is disposed.
        /// </summary>
        public static byte[] GetDocumentBytesByReport(StiReport report, object source)
        {
            byte[] document;
            using (var memoryStream = new MemoryStream())
            {                               
                SetParameters(report, source);
                report.Compile();
                report.Render();
                report.ExportDocument(StiExportFormat.Pdf, memoryStream);
                document = memoryStream.ToArray();
            }

            return document;
        }

        public static byte[] GetDocumentBytesByType(DocuwareFieldsType type, EntityBase document, WellaVoDbContext context)
        {
            // The match is a substring test on the type name, so every context whose name contains
            // it qualifies, and only the first report is used.
            var reports = context.ReportContextLink.Where(x => x.ReportContext.Name.Contains(type.ToString())).Select(x => x.Report).ToList();
            if(reports == null || reports.Count == 0 || document == null)
            {
                return null;
            }

            var report = reports.FirstOrDefault();
            var Rreport = new StiReport();
            Rreport.LoadPackedReportFromString(Encoding.UTF8.GetString(report.Template));

            Rreport.Dictionary.Databases.Clear();

            Rreport.Dictionary.Databases.Add(new StiSqlDatabase("Connection", WellaVoDbContext.ConnectionString));

            return GetDocumentBytesByReport(Rreport, document);
        }

        public static void SetStimulsoftLicenseKey(string key)
        {
            StiLicense.Key = key;
        }

        #region Private Methods

        /// <summary>
        /// For each report variable, the method looks up a public property with exactly the same
        /// name on the object. If the property is missing or its value is null, the template's
        /// value stays in place. For example, a variable "Name" receives selectedItem.Name.
        /// </summary>
        private static void SetParameters(StiReport report, object selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            foreach (var item in report.Dictionary.Variables)
            {
                PropertyInfo p = selectedItem.GetType().GetProperty(item.ToString());
                dynamic value = null;
                if (p != null)
                {
                    value = p.GetValue(selectedItem);
                }

                if (value != null)
                {
                    report.Dictionary.Variables[item.ToString()].ValueObject = value;
                }
            }
        }
        #endregion

    }
}
