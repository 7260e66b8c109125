/*
 * Keeps a document category, the database record it belongs to and a Stimulsoft report together,
 * and renders that report to PDF bytes on request.
 */
using WellaVo.Data.Models;
using Stimulsoft.Report;
using System.Linq;

namespace WellaVo.Infrastructure
{
    public class DocuWareImportFileItem
    {
        public DocuWareImportFileItem(Category documentType, IDocuWareDocument databaseSource, StiReport report)
        {
            DocumentType = documentType;
            DatabaseSource = databaseSource;
            Report = report;
        }

        public Category DocumentType { get; set; }

        public IDocuWareDocument DatabaseSource { get; set; }

        public StiReport Report { get; set; }

        /// <summary>
        /// Each call compiles and renders the report again before exporting, so repeated calls
        /// repeat the full work.
        /// </summary>
        public byte[] GetDocumentBytes()
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                Report.Compile();
                Report.Render();
                Report.ExportDocument(StiExportFormat.Pdf, stream);
                return stream.ToArray();
            }
        }
    }
}
