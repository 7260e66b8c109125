// Stands in for Telerik's spreadsheet utilities: turns a cell reference such as "AB12" into its
// zero-based column index.
namespace Telerik.Windows.Documents.Spreadsheet.Utilities
{
    internal static class CellReferences
    {
        public static int GetColumnIndex(string reference)
        {
            int column = 0;
            foreach (char c in reference)
            {
                char upper = char.ToUpperInvariant(c);
                if (upper < 'A' || upper > 'Z')
                {
                    break;
                }

                column = (column * 26) + (upper - 'A' + 1);
            }

            return column - 1;
        }
    }
}
