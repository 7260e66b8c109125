// Stands in for Telerik's CSV format provider: reads comma (or Settings.Delimiter) separated text with
// quoted fields into a one-sheet workbook, numbers, booleans and dates becoming typed cells.
namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Telerik.Windows.Documents.Spreadsheet.Model;

    public class CsvFormatProvider : IWorkbookFormatProvider
    {
        public CsvSettings Settings { get; } = new CsvSettings();

        public Workbook Import(Stream input)
        {
            var workbook = new Workbook();
            var worksheet = workbook.AddWorksheet("Sheet1");
            var rows = this.ReadRows(ReadText(input));
            for (int row = 0; row < rows.Count; row++)
            {
                for (int column = 0; column < rows[row].Count; column++)
                {
                    var field = rows[row][column];
                    if (field.Length > 0)
                    {
                        CellValueFormat format;
                        var value = ParseField(field, out format);
                        worksheet.SetCell(row, column, value, format);
                    }
                }
            }

            return workbook;
        }

        /// <summary>
        /// Decodes by the byte order mark, else as UTF-8, else (bytes that are no UTF-8) in the
        /// culture's ANSI code page, as spreadsheet programs save CSV.
        /// </summary>
        private static string ReadText(Stream input)
        {
            var buffer = new MemoryStream();
            input.CopyTo(buffer);
            var bytes = buffer.ToArray();
            using (var reader = new StreamReader(new MemoryStream(bytes), new UTF8Encoding(false, true), true))
            {
                try
                {
                    return reader.ReadToEnd();
                }
                catch (DecoderFallbackException)
                {
                    return Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage).GetString(bytes);
                }
            }
        }

        private List<List<string>> ReadRows(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            bool fieldStarted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"' && field.Length == 0)
                {
                    quoted = true;
                    fieldStarted = true;
                }
                else if (c == this.Settings.Delimiter)
                {
                    row.Add(field.ToString());
                    field.Clear();
                    fieldStarted = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }

                    row.Add(field.ToString());
                    rows.Add(row);
                    row = new List<string>();
                    field.Clear();
                    fieldStarted = false;
                }
                else
                {
                    field.Append(c);
                    fieldStarted = true;
                }
            }

            if (fieldStarted || field.Length > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }

            return rows;
        }

        /// <summary>
        /// A number in the current culture becomes a number, unless written with leading zeros (an
        /// identifier or postal code stays text); TRUE and FALSE become booleans; a date in the
        /// culture's short date form, with or without its time, or as yyyy-MM-dd, becomes a date.
        /// </summary>
        private static ICellValue ParseField(string field, out CellValueFormat format)
        {
            format = null;
            double number;
            bool leadingZero = field.Length > 1 && field[0] == '0' && char.IsDigit(field[1]);
            if (!leadingZero && double.TryParse(field, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                return CellValue.FromNumber(number);
            }

            if (string.Equals(field, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(field, "FALSE", StringComparison.OrdinalIgnoreCase))
            {
                return CellValue.FromBoolean(string.Equals(field, "TRUE", StringComparison.OrdinalIgnoreCase));
            }

            var info = CultureInfo.CurrentCulture.DateTimeFormat;
            var patterns = new[]
            {
                info.ShortDatePattern, "yyyy-MM-dd", info.ShortDatePattern + " " + info.ShortTimePattern,
                info.ShortDatePattern + " " + info.LongTimePattern, "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss"
            };
            DateTime date;
            if (DateTime.TryParseExact(field.Trim(), patterns, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                format = CellValueFormat.CultureDateFormat(date.TimeOfDay != TimeSpan.Zero);
                return CellValue.FromNumber(date.ToOADate());
            }

            return CellValue.FromText(field);
        }
    }

    /// <summary>
    /// Only the delimiter can be set here, and the quote character is always '"' in ReadRows.
    /// Telerik's CsvSettings also has a settable quote character and a header-row option.
    /// </summary>
    public class CsvSettings
    {
        public char Delimiter { get; set; } = ',';
    }
}
