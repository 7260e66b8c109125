/*
 * Carries everything one import run needs: template, data context, worksheet, column mappings,
 * behavior and company settings.
 */
using System.Collections.ObjectModel;
using WellaVo.Data.Models;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace WellaVo.Infrastructure
{
    public class ImportProcessingParameter
    {
        public ExcelImportTemplate Template { get; set; }

        public WellaVoDbContext WellaVoContext { get; set; }

        public Worksheet Sheet { get; set; }

        public ObservableCollection<ExcelImportLinkVM> AllColumnConstants { get; set; }

        public ImportBehavior ImportBehavior { get; set; }

        /// <summary>
        /// When set, contact rows are attached to this company instead of being matched by client
        /// number or name.
        /// </summary>
        public int? CompanyId { get; set; }

        public ImportCompanyTypeEnum CompanyImportTemplate { get; set; }
    }
}
