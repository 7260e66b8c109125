/*
 * Drives keyboard editing of a goods note's line grid: key presses insert, move or delete lines in
 * the view model's line list, renumber them, and move the grid's current cell and edit mode to
 * follow. The constructor hooks the grid events, so the handlers rely on the grid and model passed
 * in there. A copy of a line taken when editing begins lets Escape restore it. Edit hooks keep
 * quantities whole for lines measured in pieces. Line numbers are one-based, and FocusColumn turns
 * them into list indexes.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using Omu.ValueInjecter;
using System;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Infrastructure
{
   public class WarehouseGoodsLineGridController
    {
        public WarehouseGoodsLineGridController(RadGridView grid, WarehouseGoodsNoteFormViewModel model)
        {
            this.Grid = grid;
            this.model = model;
            Grid.PreviewKeyDown += OnGridViewPreviewKeyDown;
            Grid.BeginningEdit += OnBegingEdit;
            Grid.PreparingCellForEdit += OnCellPreparingForEdit;
            Grid.CellEditEnded += OnCellEditEnded;
            Grid.GotFocus += GridGotFocus;
        }

        public RadGridView Grid { get; set; }

        /// <summary>
        /// Value copy of the row taken in OnBegingEdit; Escape copies it back only when its LineNo
        /// matches the selected item, so a copy from another row is not applied.
        /// </summary>
        private WarehouseGoodsNoteLine oldData;

        private WarehouseGoodsNoteFormViewModel model;

        public void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadGridView s = sender as RadGridView;
            if (s.CurrentCell != null && s.CurrentCell.IsInEditMode) // too much KeyDown event fires in telerik grid, so different actions are needed depending on the control state
            {
                if (e.Key == Key.Escape)
                    if (model.SelectedItem.LineNo == oldData.LineNo)
                    {
                        model.SelectedItem.InjectFrom(oldData);
                    }
                return;
            }
            if (model.SelectedItem == null) return; // no grid selection
            if (e.Key == Key.Down && !HasInvalidRow()) // invalid rows contain name as o empty string
            {
                // With skipTillEdge set, a line is appended only when the selection is the last
                // line; otherwise the grid just moves down.
                InsertRow(false, true);
            }
            // Ctrl+Shift+Insert inserts a line above the selected one.
            if (e.Key == Key.Insert && !(HasInvalidRow()) && ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) == (ModifierKeys.Shift | ModifierKeys.Control))) InsertRow(true, false);
            // Ctrl+Insert inserts a line below the selected one.
            if (e.Key == Key.Insert && !(HasInvalidRow()) && ((Keyboard.Modifiers & (ModifierKeys.Control)) == (ModifierKeys.Control))) 
                InsertRow(false, false);
            if(e.Key==Key.Delete && ((Keyboard.Modifiers & (ModifierKeys.Control)) == (ModifierKeys.Control)))
            {
                bool createNew = false;
                int lineToFocus = model.SelectedItem.LineNo - 1;
                DeleteRow();
                if(model.EditObject.Lines.Count==0)
                {
                    WarehouseGoodsNoteLine temp = new WarehouseGoodsNoteLine();
                    temp.GoodsNote = model.EditObject;
                    temp.GoodsNoteId = model.EditObject.Id;
                    temp.LineNo = 1;
                    model.EditObject.Lines.Add(temp);
                    createNew = true;
                }
                FocusColumn(lineToFocus, createNew ? 1 : 0, createNew);                    
            }          
        }

        public void FocusColumn(int selectedLine, int column, bool edit)
        {
            // Converts a one-based line number to an index, e.g. 3 becomes 2; 0 or below maps to
            // 0.
            int realLineNumber = selectedLine > 0 ? selectedLine - 1 : 0;
            model.SelectedItem = null; // we need to signal a change of value
            model.SelectedItem = model.EditObject.Lines[realLineNumber];
            Grid.CurrentCellInfo = new GridViewCellInfo(Grid.Items[realLineNumber], Grid.Columns[column]);
            if (edit) Grid.BeginEdit();
            Grid.Focus();
        }

        public bool HasInvalidRow() // if there is a row without a name, we want to let the cursor go down, but not add a new row
        {
            for (int i = 0; i < model.EditObject.Lines.Count; i++)
            {
                // A null or empty Name anywhere in the list blocks every key-driven insertion.
                if (model.EditObject.Lines[i].Name == null || model.EditObject.Lines[i].Name.Equals(string.Empty))  
                    return true;
            }
            return false;
        }

        public void InsertRow(bool up, bool skipTillEdge)
        {
            // Commits the pending cell edit before the list changes, so the typed value lands on
            // the current line.
            Grid.CommitEdit();
            WarehouseGoodsNoteLine newLine = new WarehouseGoodsNoteLine();
            newLine.GoodsNote = model.EditObject;
            newLine.GoodsNoteId = model.EditObject.Id;
            newLine.CurrencyDetails = model.SupplierCurrency;
            newLine.CurrencyId = model.SupplierCurrency.Id;
            int index = model.EditObject.Lines.IndexOf(model.SelectedItem);
            if (up) //we need to insert the row at the index of selected item
            {
                model.EditObject.Lines.Insert(index, newLine);
            }
            else if (skipTillEdge) // allow key-up/down movement between grid rows
            { // only works down for now
                // When the selection is not the last line, this returns before ReIndex and newLine
                // is never added.
                if (index + 1 == model.EditObject.Lines.Count)
                {
                    model.EditObject.Lines.Add(newLine);
                }
                else{
                    return;
                }
            }
            else //place new item at selectedItem's index + 1
            {
                model.EditObject.Lines.Insert(index + 1, newLine);
            }
            ReIndex();
            model.SelectedItem = newLine;
            FocusColumn(model.SelectedItem.LineNo, 1, true);
        }

        public void DeleteRow()
        {
            var selected= model.SelectedItem;
            if (selected == null) return;
            // A positive Id marks a stored line, so it is also removed from the context's set; a
            // line with Id 0 only leaves the list.
            if (selected.Id > 0) model.DbContext.WarehouseGoodsNoteLine.Remove(selected);
            model.EditObject.Lines.Remove(selected);
            ReIndex();
        }

        public void GridGotFocus(Object input, RoutedEventArgs e) // begin-edit on cell gain of focus
        {
            if (Grid.CurrentCell == null) return;
            // Hooks the current cell so it enters edit mode when it receives focus.
            Grid.CurrentCell.GotFocus += EditBeginEvent;
        }

        public void EditBeginEvent(Object input, RoutedEventArgs e)
        {
            Grid.BeginEdit();
        }

        protected void ReIndex()
        {
            // Starts at 1 to match the one-based numbers that FocusColumn and the delete handler
            // expect.
            int index = 1;
            foreach (var d in model.EditObject.Lines)
            {
                d.LineNo = index++;
            }
        }

        private void OnBegingEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Copies the row's property values into a separate object, so edits made to the row
            // afterwards don't change the copy.
            oldData = new WarehouseGoodsNoteLine();
            WarehouseGoodsNoteLine temp = (WarehouseGoodsNoteLine)e.Row.Item;
            oldData.InjectFrom(temp);
        }

        private void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args)
        {
            RadMaskedNumericInput quantityEditor = args.EditingElement as RadMaskedNumericInput;
            if (quantityEditor == null) return;
            WarehouseGoodsNoteLine line = args.Row.Item as WarehouseGoodsNoteLine;
            if (line == null) return;
            // For a unit named "Pieces" (case ignored), the mask "#6.0" allows up to six digits
            // and no decimals.
            if ((line.LineMeasureUnit != null) && (String.Compare(line.LineMeasureUnit.Name, "Pieces", true) == 0)) quantityEditor.Mask = "#6.0";
        }

        private void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Only edits ending in an autocomplete box continue; a fractional quantity on a pieces
            // line is then floored, e.g. 2.7 becomes 2.
            if (e.EditingElement.GetType() != typeof(RadAutoCompleteBox)) return;
                WarehouseGoodsNoteLine line = e.Cell.ParentRow.Item as WarehouseGoodsNoteLine;
            if ((line != null) && (line.LineMeasureUnit != null) && 
                (String.Compare(line.LineMeasureUnit.Name, "Pieces", true) == 0) && 
                (line.Quantity - Math.Floor(line.Quantity) != 0)) line.Quantity = Math.Floor(line.Quantity);
        }
    }
}
