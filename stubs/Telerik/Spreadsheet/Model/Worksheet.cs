// Stands in for Telerik's spreadsheet Worksheet: a sparse grid of cells, each with a value and a number format.
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    using System.Collections.Generic;

    public class Worksheet
    {
        private readonly Dictionary<CellIndex, CellData> cells = new Dictionary<CellIndex, CellData>();
        private int lastRow;
        private int lastColumn;

        internal Worksheet(string name)
        {
            this.Name = name;
            this.Cells = new Cells(this);
        }

        public string Name { get; }

        public Cells Cells { get; }

        /// <summary>
        /// The range from A1 to the last row and the last column that hold a value; A1 alone on an
        /// empty sheet.
        /// </summary>
        public CellRange UsedCellRange
        {
            get { return new CellRange(new CellIndex(0, 0), new CellIndex(this.lastRow, this.lastColumn)); }
        }

        internal void SetCell(int row, int column, ICellValue value, CellValueFormat format)
        {
            this.cells[new CellIndex(row, column)] = new CellData(value, format ?? CellValueFormat.GeneralFormat);
            this.lastRow = row > this.lastRow ? row : this.lastRow;
            this.lastColumn = column > this.lastColumn ? column : this.lastColumn;
        }

        internal CellData GetCell(int row, int column)
        {
            CellData data;
            return this.cells.TryGetValue(new CellIndex(row, column), out data) ? data : null;
        }

        internal class CellData
        {
            public CellData(ICellValue value, CellValueFormat format)
            {
                this.Value = value;
                this.Format = format;
            }

            public ICellValue Value { get; }

            public CellValueFormat Format { get; }
        }
    }
}
