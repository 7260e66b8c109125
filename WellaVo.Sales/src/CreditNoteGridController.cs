/*
 * Runs keyboard editing of a credit note's lines in a Telerik RadGridView. It keeps the view
 * model's CreditNoteLine collection, the lines' 1-based LineNo values, the selected item and the
 * grid's current cell in step. Key presses go through OnGridViewPreviewKeyDown to InsertRow or
 * DeleteRow, and each of these renumbers the lines with ReIndex and then moves focus with
 * FocusColumn. Deleting a saved line also removes its entity from the shared DbContext and
 * recalculates the credit note. Cell-edit handlers treat lines whose measure unit is named
 * "Pieces" (ignoring case) as whole-number quantities.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Sales
{
    public class CreditNoteGridController : GridController<CreditNoteFormViewModel, CreditNoteLine, CreditNoteLineVM>
    {
        public CreditNoteGridController(RadGridView radGridView, CreditNoteFormViewModel viewModel) : base(radGridView, viewModel)
        {
            // These subscriptions are made once per controller, so each grid event reaches this
            // instance for the grid's lifetime.
            Grid.PreparingCellForEdit += OnCellPreparingForEdit;
            Grid.CellEditEnded += OnCellEditEnded;
            Grid.GotFocus += GridGetFocus;
        }

        public override void FocusColumn(int selectedLine, int column, bool edit)
        {
            var index = selectedLine > 0 ? selectedLine - 1 : 0;
            // Clearing SelectedItem first makes the next assignment a real change even when the
            // same line is selected again.
            model.SelectedItem = null;
            model.SelectedItem = model.CreditNoteLine[index];
            Grid.CurrentCellInfo = new GridViewCellInfo(Grid.Items[index], Grid.Columns[column]);
            if (edit)
            {
                Grid.BeginEdit();
            }
            Grid.Focus();
        }

        /// <summary>
        /// This returns true at the first line whose Name is null or empty, and false for an empty
        /// collection. The key handler uses it so no new line is added while a blank one exists.
        /// </summary>
        public override bool HasInvalidRow()
        {
            for (int i = 0; i < model.CreditNoteLine.Count; i++)
            {
                if (model.CreditNoteLine[i].Name == null || model.CreditNoteLine[i].Name.Equals(string.Empty))
                {
                    return true;
                }
            }
            return false;
        }

        public override void InsertRow(bool up, bool skipTillEdge)
        {
            // Pending cell and row edits are committed before the collection changes, so typed
            // values stay on the line being left.
            Grid.CommitEdit();
            GridViewRow row = Grid.GetRowForItem(Grid.CurrentItem);
            if (row != null)
            {
                Grid.CommitRowEdit(row);
            }

            var newCreditNoteLine = new CreditNoteLineVM(model.DbContext);
            newCreditNoteLine.ItemList = model.ItemList;
            newCreditNoteLine.CreditNote = model.EditObject;

            var selectedIndex = model.CreditNoteLine.IndexOf(model.SelectedItem);
            if (up)
            {
                model.CreditNoteLine.Insert(selectedIndex, newCreditNoteLine);
            }
            else
            {
                if (skipTillEdge)
                {
                    // skipTillEdge appends only when the last line is selected. For example, index
                    // 2 + 1 == 3 lines appends, while any other row returns with nothing changed.
                    if (selectedIndex + 1 == model.CreditNoteLine.Count)
                    {
                        model.CreditNoteLine.Add(newCreditNoteLine);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    model.CreditNoteLine.Insert(selectedIndex + 1, newCreditNoteLine);
                }
            }
            ReIndex();
            model.SelectedItem = newCreditNoteLine;
            // ReIndex has already set the new line's LineNo, so FocusColumn finds it and opens
            // column 1 for editing.
            FocusColumn(model.SelectedItem.LineNo, 1, true);
        }

        public override void DeleteRow()
        {
            var creditNoteLine = model.SelectedItem;
            if (creditNoteLine == null)
            {
                return;
            }
            // Id 0 marks a line that was never saved, so only stored lines are removed from the
            // DbContext set.
            if (creditNoteLine.Id != 0)
            {
                model.DbContext.CreditNoteLine.Remove(model.DbContext.CreditNoteLine.SingleOrDefault(x => x.Id == creditNoteLine.Id));
            }
            model.CreditNoteLine.Remove(creditNoteLine);
            ReIndex();
            // The totals are recomputed from the lines that remain after the removal.
            model.EditObject.Calculate(model.GetCreditNoteLines());
        }

        public void GridGetFocus(object input, RoutedEventArgs e)
        {
            if (Grid.CurrentCell == null)
            {
                return;
            }
            Grid.CurrentCell.GotFocus += EditBeginEvent;
        }

        public void EditBeginEvent(object input, RoutedEventArgs e)
        {
            Grid.BeginEdit();
        }

        protected override void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadGridView grid = sender as RadGridView;

            if (grid.CurrentCell != null && grid.CurrentCell.IsInEditMode)
            {
                // While a cell is in edit mode, keys are left to the editor. Escape restores the
                // selected line from oldData only when the snapshot has the same LineNo.
                if (e.Key == Key.Escape && model.SelectedItem.LineNo == oldData.LineNo)
                {
                    model.SelectedItem.InjectFrom(oldData);
                }
                return;
            }

            if (model.SelectedItem == null)
            {
                return;
            }

            if (e.Key == Key.Down && !HasInvalidRow())
            {
                this.InsertRow(false, true); // skip until the end, insert after
            }

            if (e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                this.InsertRow(true, false); // insert before
            }

            // Ctrl+Shift+Insert also passes this Control test. The line inserted above is blank by
            // then, so HasInvalidRow blocks this second insert.
            if (e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                this.InsertRow(false, false); // insert after
            }

            if (e.Key == Key.Delete && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                bool showItemPickerForNewLine = false;

                int previousLineNo = model.SelectedItem.LineNo - 1;
                this.DeleteRow();

                //check that there are lines left - at least 1 if not it inserts a new blank row.
                if (model.CreditNoteLine.Count == 0)
                {
                    var newCreditNoteLine = new CreditNoteLineVM(model.DbContext);
                    newCreditNoteLine.CreditNote = model.EditObject;
                    newCreditNoteLine.ItemList = model.ItemList;
                    // LineNo is set directly because ReIndex is not run for this replacement line.
                    newCreditNoteLine.LineNo = 1;
                    model.CreditNoteLine.Add(newCreditNoteLine);

                    showItemPickerForNewLine = true;
                }

                // Only the new blank line opens column 1 in edit mode. Otherwise column 0 gets
                // focus without editing.
                this.FocusColumn(previousLineNo, showItemPickerForNewLine ? 1 : 0, showItemPickerForNewLine);
            }            
        }

        protected override void ReIndex()
        {
            int lineNo = 1;
            foreach (var item in model.CreditNoteLine)
            {
                item.LineNo = lineNo++;
            }
        }

        private void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args)
        {
            RadMaskedNumericInput editor = args.EditingElement as RadMaskedNumericInput;
            if (editor == null)
            {
                return;
            }

            CreditNoteLineVM row = args.Row.Item as CreditNoteLineVM;
            if (row == null)
            {
                return;
            }

            // Only numeric editors on "Pieces" lines get this mask. Other units keep the editor's
            // own mask.
            if (row.MeasureUnit != null && String.Compare(row.MeasureUnit.Name, "Pieces", true) == 0)
            {
                editor.Mask = "#6.0";
            }
        }

        private void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Quantities are corrected only when an auto-complete editor finishes, for example
            // when an item is picked.
            if (e.EditingElement.GetType() != typeof(RadAutoCompleteBox))
            {
                return;
            }

            CreditNoteLineVM row = e.Cell.ParentRow.Item as CreditNoteLineVM;
            if (row == null || row.MeasureUnit == null || String.Compare(row.MeasureUnit.Name, "Pieces", true) != 0)
            {
                return;
            }

            // Any fractional part is dropped with Math.Floor, so 2.7 becomes 2 and -2.7 becomes
            // -3.
            if (row.Quantity - Math.Floor(row.Quantity) != 0)
            {
                row.Quantity = Math.Floor(row.Quantity);
            }
        }

        private void OnRowLoaded(object sender, RowLoadedEventArgs e)
        {
            CreditNoteLineVM line = e.DataElement as CreditNoteLineVM;
            if (line == null)
            {
                return;
            }

            Grid.CurrentCellInfo = new GridViewCellInfo(line, Grid.Columns[1]);
        }
    }
}
