// Stands in for Telerik's spreadsheet format string information: the kind of a number format code.
namespace Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings
{
    public enum FormatStringType
    {
        General,
        Number,
        Text,
        Time,

        /// <summary>
        /// A date format, with or without a time part; the import code names it both DateTime and
        /// Date.
        /// </summary>
        DateTime,
        Date = DateTime
    }

    public class FormatStringInfo
    {
        internal FormatStringInfo(FormatStringType formatType)
        {
            this.FormatType = formatType;
        }

        public FormatStringType? FormatType { get; }
    }
}
