/*
 * Holds one import error (row, column, column name, localized error type, message, skipped flag)
 * and formats it as a comma-and-tab separated line whose field order matches GetHeader.
 */
using WellaVo.Infrastructure.Converters;
using System;
using System.Text;

namespace WellaVo.Infrastructure
{
    public class ErrorInfo
    {
        
        public int Row { get; set; }

        public int Column { get; set; }

        public string ColumnName { get; set; }

        public ErrorType Type { get; set; }

        public string Message { get; set; }

        public bool IsRowSkipped { get; set; }

        public override string ToString()
        {
            // The enum name goes through the localizing converter; if the converter returns
            // anything other than a string, type becomes null and prints as empty.
            string type = new StringToLocalizeTextConverter().Convert(Type.ToString(), typeof(ErrorType), null, null) as string;
            string format = "{0},\t{1},\t{2},\t{3},\t{4}";
            // Column comes before Row here and in GetHeader, and a null Message prints as empty
            // text.
            return String.Format(format, Column, Row, ColumnName, type, Message ?? String.Empty);
        }
        public static string GetHeader()
        {
            string format = "{0},\t{1},\t{2},\t{3},\t{4}";
           return String.Format(format, "Column", "Row", "ColumnName", "Type", "Message");
   
        }
    }
}
