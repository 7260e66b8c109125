// Stands in for Telerik's spreadsheet cell access: Cells[row, column] gives a CellSelection, CellIndex and
// CellRange name cells by zero-based row and column, and a selection reads its cell's value and format.
namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    using System;

    public class Cells
    {
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        /// <summary>
        /// This stub has only the single-cell indexer by row and column. Telerik's Cells can also
        /// be indexed by CellIndex or CellRange to select many cells at once.
        /// </summary>
        public CellSelection this[int rowIndex, int columnIndex]
        {
            get { return new CellSelection(this.worksheet, rowIndex, columnIndex); }
        }
    }

    public class CellSelection
    {
        private readonly Worksheet worksheet;
        private readonly int rowIndex;
        private readonly int columnIndex;

        internal CellSelection(Worksheet worksheet, int rowIndex, int columnIndex)
        {
            this.worksheet = worksheet;
            this.rowIndex = rowIndex;
            this.columnIndex = columnIndex;
        }

        public SelectionValue<ICellValue> GetValue()
        {
            var cell = this.worksheet.GetCell(this.rowIndex, this.columnIndex);
            return new SelectionValue<ICellValue>(cell == null ? CellValue.Empty : cell.Value);
        }

        public SelectionValue<CellValueFormat> GetFormat()
        {
            var cell = this.worksheet.GetCell(this.rowIndex, this.columnIndex);
            return new SelectionValue<CellValueFormat>(cell == null ? CellValueFormat.GeneralFormat : cell.Format);
        }
    }

    /// <summary>
    /// A value read from a selection.
    /// </summary>
    public class SelectionValue<T>
    {
        internal SelectionValue(T value)
        {
            this.Value = value;
        }

        public T Value { get; }
    }

    public struct CellIndex : IEquatable<CellIndex>
    {
        public CellIndex(int rowIndex, int columnIndex)
        {
            this.RowIndex = rowIndex;
            this.ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }

        public int ColumnIndex { get; }

        public bool Equals(CellIndex other)
        {
            return this.RowIndex == other.RowIndex && this.ColumnIndex == other.ColumnIndex;
        }

        public override bool Equals(object obj)
        {
            return obj is CellIndex && this.Equals((CellIndex)obj);
        }

        public override int GetHashCode()
        {
            return (this.RowIndex * 16384) ^ this.ColumnIndex;
        }
    }

    public class CellRange
    {
        public CellRange(CellIndex fromIndex, CellIndex toIndex)
        {
            this.FromIndex = fromIndex;
            this.ToIndex = toIndex;
        }

        public CellIndex FromIndex { get; }

        public CellIndex ToIndex { get; }

        public int RowCount
        {
            get { return this.ToIndex.RowIndex - this.FromIndex.RowIndex + 1; }
        }

        public int ColumnCount
        {
            get { return this.ToIndex.ColumnIndex - this.FromIndex.ColumnIndex + 1; }
        }
    }
}
