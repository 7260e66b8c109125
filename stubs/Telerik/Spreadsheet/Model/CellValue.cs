// Stands in for Telerik's spreadsheet cell values: what a cell holds (empty, number, boolean, text, error,
// or a formula with the result the file stored for it), its raw text and its result formatted for display.
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    using System.Globalization;
    using Telerik.Windows.Documents.Spreadsheet.Model.Formatting;

    public enum CellValueType
    {
        Empty,
        Number,
        Boolean,
        Text,
        Error,
        Formula,
        RichText
    }

    public interface ICellValue
    {
        /// <summary>
        /// The value as it would be typed: a number in the current culture, a formula with its
        /// leading "=".
        /// </summary>
        string RawValue { get; }

        CellValueType ValueType { get; }

        /// <summary>
        /// For a formula, the type of its result; otherwise the same as ValueType.
        /// </summary>
        CellValueType ResultValueType { get; }

        string GetResultValueAsString(CellValueFormat format);
    }

    internal sealed class CellValue : ICellValue
    {
        public static readonly CellValue Empty = new CellValue(CellValueType.Empty, string.Empty, 0);

        private readonly string text;
        private readonly double number;
        private readonly string formula;

        private CellValue(CellValueType resultType, string text, double number, string formula = null)
        {
            this.ResultValueType = resultType;
            this.text = text;
            this.number = number;
            this.formula = formula;
        }

        public string RawValue
        {
            get { return this.formula != null ? "=" + this.formula : this.ResultText(); }
        }

        public CellValueType ValueType
        {
            get { return this.formula != null ? CellValueType.Formula : this.ResultValueType; }
        }

        public CellValueType ResultValueType { get; }

        public static CellValue FromNumber(double number, string formula = null)
        {
            return new CellValue(CellValueType.Number, null, number, formula);
        }

        public static CellValue FromText(string text, string formula = null)
        {
            return new CellValue(CellValueType.Text, text, 0, formula);
        }

        public static CellValue FromBoolean(bool value, string formula = null)
        {
            return new CellValue(CellValueType.Boolean, value ? "TRUE" : "FALSE", value ? 1 : 0, formula);
        }

        public static CellValue FromError(string error, string formula = null)
        {
            return new CellValue(CellValueType.Error, error, 0, formula);
        }

        public string GetResultValueAsString(CellValueFormat format)
        {
            if (this.ResultValueType == CellValueType.Number)
            {
                return NumberFormatter.Format(this.number, (format ?? CellValueFormat.GeneralFormat).FormatString);
            }

            return this.ResultText();
        }

        private string ResultText()
        {
            return this.ResultValueType == CellValueType.Number ? this.number.ToString(CultureInfo.CurrentCulture) : this.text;
        }
    }
}
