// Stands in for Telerik's spreadsheet CellValueFormat: a cell's number format code ("General", "0.00",
// "dd.mm.yyyy"...) and what kind of format it is.
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    using System.Globalization;
    using Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings;
    using Telerik.Windows.Documents.Spreadsheet.Model.Formatting;

    public class CellValueFormat
    {
        internal static readonly CellValueFormat GeneralFormat = new CellValueFormat("General");

        public CellValueFormat(string formatString)
        {
            this.FormatString = string.IsNullOrEmpty(formatString) ? "General" : formatString;
            this.FormatStringInfo = new FormatStringInfo(NumberFormatter.GetFormatType(this.FormatString));
        }

        public string FormatString { get; }

        public FormatStringInfo FormatStringInfo { get; }

        /// <summary>
        /// The short date format of the current culture, with its short time when asked.
        /// </summary>
        internal static CellValueFormat CultureDateFormat(bool withTime)
        {
            var info = CultureInfo.CurrentCulture.DateTimeFormat;
            var pattern = withTime ? info.ShortDatePattern + " " + info.ShortTimePattern : info.ShortDatePattern;
            return new CellValueFormat(pattern.ToLowerInvariant().Replace("tt", "AM/PM"));
        }
    }
}
