// Stands in for Telerik's XLSX format provider: reads an Excel 2007+ workbook through DocumentFormat.OpenXml
// (sheets, the active tab, shared strings, number formats, and each formula with the result the file stored).
namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using Telerik.Windows.Documents.Spreadsheet.Model;
    using Telerik.Windows.Documents.Spreadsheet.Utilities;
    using SheetCellValue = Telerik.Windows.Documents.Spreadsheet.Model.CellValue;
    using Workbook = Telerik.Windows.Documents.Spreadsheet.Model.Workbook;
    using Worksheet = Telerik.Windows.Documents.Spreadsheet.Model.Worksheet;

    public class XlsxFormatProvider : IWorkbookFormatProvider
    {
        /// <summary>
        /// The number formats that the file format defines without writing them into the file; 14
        /// and 22, the short date and date-time, follow the current culture.
        /// </summary>
        private static readonly Dictionary<uint, string> BuiltInFormats = new Dictionary<uint, string>
        {
            { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" },
            { 11, "0.00E+00" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" }, { 17, "mmm-yy" },
            { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" }, { 20, "h:mm" }, { 21, "h:mm:ss" },
            { 37, "#,##0 ;(#,##0)" }, { 38, "#,##0 ;[Red](#,##0)" }, { 39, "#,##0.00;(#,##0.00)" },
            { 40, "#,##0.00;[Red](#,##0.00)" }, { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mm:ss.0" },
            { 48, "##0.0E+0" }, { 49, "@" }
        };

        public Workbook Import(Stream input)
        {
            if (!input.CanSeek)
            {
                var copy = new MemoryStream();
                input.CopyTo(copy);
                copy.Position = 0;
                input = copy;
            }

            var workbook = new Workbook();
            using (var document = SpreadsheetDocument.Open(input, false))
            {
                var workbookPart = document.WorkbookPart;
                var sharedStrings = ReadSharedStrings(workbookPart);
                var formats = ReadFormats(workbookPart);
                foreach (var sheet in workbookPart.Workbook.Sheets.Elements<Sheet>())
                {
                    var worksheet = workbook.AddWorksheet(sheet.Name);
                    var part = workbookPart.GetPartById(sheet.Id) as WorksheetPart;
                    if (part != null)
                    {
                        ReadCells(part, worksheet, sharedStrings, formats);
                    }
                }

                var view = workbookPart.Workbook.BookViews?.GetFirstChild<WorkbookView>();
                workbook.SetActiveIndex((int)(view?.ActiveTab?.Value ?? 0));
            }

            return workbook;
        }

        private static List<string> ReadSharedStrings(WorkbookPart workbookPart)
        {
            var table = workbookPart.SharedStringTablePart?.SharedStringTable;
            if (table == null)
            {
                return new List<string>();
            }

            // A rich text entry keeps its text in runs; phonetic hints are left out.
            return table.Elements<SharedStringItem>()
                .Select(x => x.Text != null ? x.Text.Text : string.Concat(x.Elements<Run>().Select(r => r.Text?.Text)))
                .ToList();
        }

        private static List<CellValueFormat> ReadFormats(WorkbookPart workbookPart)
        {
            var stylesheet = workbookPart.WorkbookStylesPart?.Stylesheet;
            var custom = new Dictionary<uint, string>();
            if (stylesheet?.NumberingFormats != null)
            {
                foreach (var format in stylesheet.NumberingFormats.Elements<NumberingFormat>())
                {
                    custom[format.NumberFormatId.Value] = format.FormatCode.Value;
                }
            }

            var formats = new List<CellValueFormat>();
            if (stylesheet?.CellFormats != null)
            {
                foreach (var cellFormat in stylesheet.CellFormats.Elements<CellFormat>())
                {
                    uint id = cellFormat.NumberFormatId?.Value ?? 0;
                    string code;
                    if (custom.TryGetValue(id, out code) || BuiltInFormats.TryGetValue(id, out code))
                    {
                        formats.Add(new CellValueFormat(code));
                    }
                    else
                    {
                        formats.Add(id == 14 || id == 22 ? CellValueFormat.CultureDateFormat(id == 22) : CellValueFormat.GeneralFormat);
                    }
                }
            }

            return formats;
        }

        private static void ReadCells(WorksheetPart part, Worksheet worksheet, List<string> sharedStrings, List<CellValueFormat> formats)
        {
            var sheetData = part.Worksheet.GetFirstChild<SheetData>();
            if (sheetData == null)
            {
                return;
            }

            int rowIndex = -1;
            foreach (var row in sheetData.Elements<Row>())
            {
                rowIndex = row.RowIndex != null ? (int)row.RowIndex.Value - 1 : rowIndex + 1;
                int columnIndex = -1;
                foreach (var cell in row.Elements<Cell>())
                {
                    columnIndex = cell.CellReference != null ? CellReferences.GetColumnIndex(cell.CellReference.Value) : columnIndex + 1;
                    var value = ReadValue(cell, sharedStrings);
                    if (value == null)
                    {
                        continue;
                    }

                    int style = (int)(cell.StyleIndex?.Value ?? 0);
                    worksheet.SetCell(rowIndex, columnIndex, value, style < formats.Count ? formats[style] : null);
                }
            }
        }

        /// <summary>
        /// The result of a formula cell is the value the file stored for it, and it is not
        /// recalculated here. Telerik's library evaluates formulas itself.
        /// </summary>
        private static ICellValue ReadValue(Cell cell, List<string> sharedStrings)
        {
            string formula = cell.CellFormula?.Text;
            string text = cell.CellValue?.Text;
            var type = cell.DataType?.Value;
            if (type == CellValues.InlineString)
            {
                return SheetCellValue.FromText(cell.InlineString?.InnerText ?? string.Empty, formula);
            }

            if (text == null)
            {
                return formula == null ? null : SheetCellValue.FromText(string.Empty, formula);
            }

            if (type == CellValues.SharedString)
            {
                return SheetCellValue.FromText(sharedStrings[int.Parse(text, CultureInfo.InvariantCulture)], formula);
            }

            if (type == CellValues.Boolean)
            {
                return SheetCellValue.FromBoolean(text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase), formula);
            }

            if (type == CellValues.Error)
            {
                return SheetCellValue.FromError(text, formula);
            }

            if (type == CellValues.String)
            {
                return SheetCellValue.FromText(text, formula);
            }

            if (type == CellValues.Date)
            {
                return SheetCellValue.FromNumber(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToOADate(), formula);
            }

            return SheetCellValue.FromNumber(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), formula);
        }
    }
}
