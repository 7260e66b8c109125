// Stands in for Telerik's spreadsheet format provider contract: reads a workbook from a file's stream.
namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
    using System.IO;
    using Telerik.Windows.Documents.Spreadsheet.Model;

    public interface IWorkbookFormatProvider
    {
        Workbook Import(Stream input);
    }
}
