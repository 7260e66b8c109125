/*
 * Adds keyboard row editing and per-cell edit rules to a Telerik grid that shows the lines of the
 * stock take sheet being edited by the form view model. Key presses insert or delete lines in the
 * sheet's line collection, then renumber them and move the grid's current cell and selection to
 * the affected line. A copy of a line is taken when its edit begins and restored if Escape is
 * pressed mid-edit. When the measure unit is "Pieces", the numeric editor gets a different mask,
 * and quantities are floored once an autocomplete edit ends.
 */
using WellaVo.Data.Models;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace WellaVo.Warehouse
{
    public class StockTakeSheetLineGridController
    {
        /// <summary>
        /// Copy of the line as it was when its edit began, read back on Escape.
        /// </summary>
        private StockTakeSheetLine oldData;
        private  StockTakeSheetFormViewModel model;

        public StockTakeSheetLineGridController(RadGridView grid, StockTakeSheetFormViewModel model)
        {
            this.Grid = grid;
            this.model = model;
            this.Grid.PreviewKeyDown += this.OnGridViewPreviewKeyDown;
            this.Grid.BeginningEdit += this.OnBegingEdit;
            this.Grid.PreparingCellForEdit += this.OnCellPreparingForEdit;
            this.Grid.CellEditEnded += this.OnCellEditEnded;
            this.Grid.GotFocus += this.GridGotFocus;
        }

        public RadGridView Grid { get; set; }

        public void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var c = sender as RadGridView;
            if (c.CurrentCell != null && c.CurrentCell.IsInEditMode)
            {
                if (e.Key == Key.Escape)
                {
                    // The copy is only restored onto the selected line when both share a LineNo.
                    if (model.SelectedItem.LineNo == this.oldData.LineNo)
                        this.model.SelectedItem.InjectFrom(this.oldData);
                }

                // While a cell is being edited, no insert or delete shortcut is handled.
                return;
            }

            if (this.model.SelectedItem == null) return;

            // Insert
            if (e.Key == Key.Down && !this.HasInvalidRow()) this.InsertRow(false, true);
            // Ctrl+Shift+Insert inserts above the selected line and Ctrl+Insert inserts below it;
            // Down only appends past the last line. None of them runs while some line still has a
            // blank Name.
            if (e.Key == Key.Insert && !this.HasInvalidRow() && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift)) this.InsertRow(true, false);
            if (e.Key == Key.Insert && !this.HasInvalidRow() && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) this.InsertRow(false, false);

            // Delete
            if (e.Key == Key.Delete && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                var selectFirstRow = false;
                var selectedLine = this.model.SelectedItem.LineNo - 1;
                this.DeleteRow();

                if (this.model.EditObject.StockTakeSheetLines.Count == 0)
                {
                    var stockTakeSheetLine = new StockTakeSheetLine();
                    stockTakeSheetLine.StockSheet = model.EditObject;
                    stockTakeSheetLine.StockTakeSheetId = this.model.EditObject.Id;
                    stockTakeSheetLine.LineNo = 1;
                    this.model.EditObject.StockTakeSheetLines.Add(stockTakeSheetLine);
                    selectFirstRow = true;
                }

                this.FocusColumn(selectedLine, selectFirstRow ? 1 : 0, selectFirstRow);
            }
        }

        /// <summary>
        /// selectedLine is a 1-based LineNo, and values of 1 or less map to the first row. The grid
        /// rows must be in the same order as StockTakeSheetLines for the index to match.
        /// </summary>
        public void FocusColumn(int selectedLine, int column, bool edit)
        {
            var row = selectedLine > 0 ? (selectedLine - 1) : 0;
            this.model.SelectedItem = null;
            this.model.SelectedItem = this.model.EditObject.StockTakeSheetLines[row];
            this.Grid.CurrentCellInfo = new GridViewCellInfo(this.Grid.Items[row], this.Grid.Columns[column]);
            if (edit) this.Grid.BeginEdit();
            this.Grid.Focus();
        }

        /// <summary>
        /// A line whose Name is null, empty or whitespace counts as invalid, so the shortcuts
        /// cannot add more rows until it is filled in.
        /// </summary>
        public bool HasInvalidRow()
        {
            // Check if there is no row which has no Name
            for (int i = 0; i < this.model.EditObject.StockTakeSheetLines.Count; i++)
                if (string.IsNullOrWhiteSpace(this.model.EditObject.StockTakeSheetLines[i].Name)) return true;
            return false;
        }

        public void InsertRow(bool up = false, bool skipTillEdge = false)
        {
            // The pending cell edit is committed before the collection changes.
            this.Grid.CommitEdit();

            var stockTakeSheetLine = new StockTakeSheetLine();
            stockTakeSheetLine.StockSheet = model.EditObject;
            stockTakeSheetLine.StockTakeSheetId = this.model.EditObject.Id;

            // With skipTillEdge, a line is added only when the selected line is last; otherwise
            // the method returns and nothing is inserted.
            var index = this.model.EditObject.StockTakeSheetLines.IndexOf(this.model.SelectedItem);

            if (up)
                this.model.EditObject.StockTakeSheetLines.Insert(index, stockTakeSheetLine);
            else if (skipTillEdge)
                if (index + 1 == this.model.EditObject.StockTakeSheetLines.Count)
                    this.model.EditObject.StockTakeSheetLines.Add(stockTakeSheetLine);
                else return;
            else this.model.EditObject.StockTakeSheetLines.Insert(index + 1, stockTakeSheetLine);

            // LineNo has to be renumbered before FocusColumn, which turns it into the row index.
            this.ReIndex();
            this.model.SelectedItem = stockTakeSheetLine;

            this.FocusColumn(this.model.SelectedItem.LineNo, 1, true);
        }

        public void DeleteRow()
        {
            var row = this.model.SelectedItem;
            if (row == null) return;
            // Only lines that have already been stored (Id above zero) are removed from the
            // DbContext; unsaved lines are just dropped from the collection.
            if (row.Id > 0) this.model.DbContext.StockTakeSheetLine.Remove(row);
            this.model.EditObject.StockTakeSheetLines.Remove(row);
            this.ReIndex();
        }

        public void GridGotFocus(object input, RoutedEventArgs e)
        {
            if (this.Grid.CurrentCell == null) return;
            // This handler is attached on every grid focus. Once it is attached, focusing the
            // current cell puts it straight into edit mode.
            this.Grid.CurrentCell.GotFocus += this.EditBeginEvent;
        }

        public void EditBeginEvent(object input, RoutedEventArgs e)
        {
            this.Grid.BeginEdit();
        }

        /// <summary>
        /// Gives LineNo values 1..n in collection order, which keeps them contiguous after each
        /// insert or delete.
        /// </summary>
        protected void ReIndex()
        {
            var index = 1;

            foreach (var row in this.model.EditObject.StockTakeSheetLines)
            {
                row.LineNo = index++;
            }
        }

        private void OnBegingEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            this.oldData = new StockTakeSheetLine();
            var row = (StockTakeSheetLine)e.Row.Item;
            // The row's values are copied onto the fresh object so that later edits do not change
            // the snapshot.
            this.oldData.InjectFrom(row);
        }

        private void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args)
        {
                // Check if input box is for measure unit KeyPress
                var c = args.EditingElement as RadMaskedNumericInput;

                if (c == null)
                {
                    // The editing element is not of the expected type - exit the handler.
                    return;
                }

                var viewModel = args.Row.Item as StockTakeSheetLine;

                if (viewModel == null)
                {
                    // The data item is not of the expected type - exit the handler.
                    return;
                }

                // Change Mask based on measure unit
                if (viewModel.MeasureUnit != null && string.Compare(viewModel.MeasureUnit.Name, "Pieces", true) == 0)
                    c.Mask = "#6.0";
        }

        private void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Only edits made in an autocomplete box are checked here.
            if (e.EditingElement.GetType() != typeof(RadAutoCompleteBox)) return;

            var lineItem = e.Cell.ParentRow.Item as StockTakeSheetLine;

            if (lineItem == null) return;

            if (lineItem.MeasureUnit == null || string.Compare(lineItem.MeasureUnit.Name, "Pieces", true) != 0) return;

            // A Pieces quantity is floored, for example 2.7 becomes 2 and -2.5 becomes -3; whole
            // values are left untouched.
            if (lineItem.CountedQty - Math.Floor(lineItem.CountedQty) != 0)
                lineItem.CountedQty = Math.Floor(lineItem.CountedQty);

            if (lineItem.OnhandQty - Math.Floor(lineItem.OnhandQty) != 0)
                lineItem.OnhandQty = Math.Floor(lineItem.OnhandQty);
        }
            
    }
}
