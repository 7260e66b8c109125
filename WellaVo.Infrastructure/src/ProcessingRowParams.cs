/*
 * Bundles the context, worksheet, behaviour, country, currency, price lines and column mappings
 * that row processing needs, so they travel as one argument; it holds no logic.
 */
using WellaVo.Data.Models;
using System.Collections.Generic;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace WellaVo.Infrastructure
{
    public class ProcessingRowParams
    {
        public WellaVoDbContext Context { get; set; }
        public Worksheet Sheet { get; set; }
        public ImportBehavior ImportBehavior { get; set; }
        public Country CurrenCountry { get; set; }
        public List<string> SearchColumnsName { get; set; }
        public List<ExcelImportLinkVM> ColumnIndex { get; set; }

        public Currency Currency { get; set; }
        public List<PriceListLine> CurentPriceListlines { get; set; }
        public int RequiredColumnsCount { get; set; }
    }
}
