// Stands in for Telerik's spreadsheet Worksheet: a sparse grid of cells, each with a value and a number format.
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    using System.Collections.Generic;

    public class Worksheet
    {
        private readonly Dictionary<CellIndex, CellData> cells = new Dictionary<CellIndex, CellData>();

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
            get
            {
                int lastRow = 0;
                int lastColumn = 0;
                foreach (var index in this.cells.Keys)
                {
                    if (index.RowIndex > lastRow)
                    {
                        lastRow = index.RowIndex;
                    }

                    if (index.ColumnIndex > lastColumn)
                    {
                        lastColumn = index.ColumnIndex;
                    }
                }

                return new CellRange(new CellIndex(0, 0), new CellIndex(lastRow, lastColumn));
            }
        }

        internal void SetCell(int row, int column, ICellValue value, CellValueFormat format)
        {
            this.cells[new CellIndex(row, column)] = new CellData(value, format ?? CellValueFormat.GeneralFormat);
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
