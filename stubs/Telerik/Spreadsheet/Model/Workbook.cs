// Stands in for Telerik's spreadsheet Workbook: the worksheets read from a file, one of them active.
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    using System.Collections.Generic;

    public class Workbook
    {
        private readonly List<Worksheet> worksheets = new List<Worksheet>();
        private int activeIndex;

        public string Name { get; set; }

        /// <summary>
        /// Read-only in this stub, unlike Telerik's settable ActiveWorksheet; SetActiveIndex picks
        /// the sheet instead.
        /// </summary>
        public Worksheet ActiveWorksheet
        {
            get { return this.worksheets.Count == 0 ? null : this.worksheets[this.activeIndex]; }
        }

        internal Worksheet AddWorksheet(string name)
        {
            var worksheet = new Worksheet(name);
            this.worksheets.Add(worksheet);
            return worksheet;
        }

        internal void SetActiveIndex(int index)
        {
            this.activeIndex = index >= 0 && index < this.worksheets.Count ? index : 0;
        }
    }
}
