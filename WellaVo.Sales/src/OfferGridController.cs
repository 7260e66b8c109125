/*
 * Drives keyboard editing of offer lines in a Telerik grid by keeping the view model's OfferLines
 * collection and the grid's current cell in step. Key presses are routed to InsertRow and
 * DeleteRow, which both end with ReIndex so LineNo runs 1, 2, 3 in list order. FocusColumn depends
 * on that numbering to turn a LineNo back into a list index. Cell edit hooks keep quantities whole
 * when the measure unit is named "Pieces".
 */
#region

using WellaVo.Data.Models;
using Omu.ValueInjecter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using WellaVo.Infrastructure;

#endregion

namespace WellaVo.Sales {
  public class OfferGridController : GridController<OfferFormViewModel, OfferLine, OfferLineVM> {
    public OfferGridController(RadGridView radGridView, OfferFormViewModel viewModel) : base(radGridView,
      viewModel) {
        Grid.PreparingCellForEdit += OnCellPreparingForEdit;
        Grid.CellEditEnded += OnCellEditEnded;
        Grid.GotFocus += GridGotFocus;
      }
    

    public override void FocusColumn(int selectedLine, int column, bool edit) {
      // selectedLine is a 1-based LineNo; LineNo 3 gives index 2, and 0 or less clamps to index 0.
      int index = selectedLine > 0 ? selectedLine - 1 : 0;
      //to raise propertychanged event
      model.SelectedItem = null;
      model.SelectedItem = model.OfferLines[index];
      // Uses the same index for Grid.Items, so grid rows are expected in OfferLines order.
      Grid.CurrentCellInfo = new GridViewCellInfo(Grid.Items[index], Grid.Columns[column]);

      if(edit) {
        Grid.BeginEdit();
      }

      Grid.Focus();
    }


    public override bool HasInvalidRow() {
      for(int i = 0; i < model.OfferLines.Count; i++) {
        // A line with a null or empty Name counts as invalid, and the key handler then blocks
        // inserts; an empty list returns false.
        if(model.OfferLines[i].Name == null || model.OfferLines[i].Name.Equals(string.Empty)) {
          return true;
        }
      }

      return false;
    }


    public override void InsertRow(bool up, bool skipTillEdge) {

      // Commits the pending cell and row edit before the collection is changed.
      Grid.CommitEdit();
      var row = Grid.GetRowForItem(Grid.CurrentItem);
      if(row != null) {
        Grid.CommitRowEdit(row);
      }
      var  newOfferLine = new OfferLineVM(model.DbContext) {
        ItemList = model.ItemList,
        Offer = model.EditObject
      };

      // The key handler only reaches this after checking that SelectedItem is not null.
      int index = model.OfferLines.IndexOf(model.SelectedItem);
      if(up) {
        model.OfferLines.Insert(index, newOfferLine);
      } else if(skipTillEdge) {
        if(index + 1 == model.OfferLines.Count) {
          model.OfferLines.Add(newOfferLine);
        } else {
          return;
        }
      } else {
        model.OfferLines.Insert(index + 1, newOfferLine);
      }


      ReIndex();
      //to raise propertychanged event
      model.SelectedItem = newOfferLine;
      // LineNo was set by ReIndex, so the new line gets focus in column 1 and starts editing.
      FocusColumn(model.SelectedItem.LineNo, 1, true);
    }


    public override void DeleteRow() {
      var orderLine = model.SelectedItem;
      if(orderLine == null) {
        return;
      }

      // Lines with a nonzero Id are also removed from the context's OfferLine set, matched by Id;
      // lines with Id 0 only leave the collection.
      if(orderLine.Id != 0) {
        model.DbContext.OfferLine.Remove(model.DbContext.OfferLine.SingleOrDefault(x => x.Id == orderLine.Id));
      }

      model.OfferLines.Remove(orderLine);
      ReIndex();

      // Recalculates the offer from the lines that remain.
      model.EditObject.Calculate(model.GetOfferLines());
    }


    public void GridGotFocus(object input, RoutedEventArgs e) {
      if(Grid.CurrentCell == null) {
        return;
      }

      // After this, focusing the current cell starts editing it.
      Grid.CurrentCell.GotFocus += EditBeginEvent;
    }


    public void EditBeginEvent(object input, RoutedEventArgs e) {
      Grid.BeginEdit();
    }


    protected override void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e) {
      var rad = sender as RadGridView;
      // While a cell edits, keys go to the editor; Escape restores the selected line from oldData
      // when its LineNo matches.
      if(rad.CurrentCell != null && rad.CurrentCell.IsInEditMode) {
        // rollback editing
        if(e.Key == Key.Escape && model.SelectedItem != null && model.SelectedItem.LineNo == oldData.LineNo) {
          model.SelectedItem.InjectFrom(oldData);
        }
        // if in edit mode don't do anything
        return;
      }

      if(model.SelectedItem == null) {
        return;
      }

      // Down adds a line only when the last line is selected and no line lacks a Name.
      if(e.Key == Key.Down) {
        if(!HasInvalidRow()) {
         InsertRow(false, true);
        }
      }

      // if ctrl+shift+insert insert line up
      if(e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift)) {
        InsertRow(true, false);
      }

      // ctrl+insert -> insert down
      if((e.Key == Key.Insert) && !HasInvalidRow() && ((Keyboard.Modifiers & ModifierKeys.Control) ==
        ModifierKeys.Control)) {
        InsertRow(false, false);
      }
      // ctrl+delete-> delete row
      if((e.Key == Key.Delete) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)) {

        bool addNewLine = false;
        int cellToFocus = model.SelectedItem.LineNo - 1;
        DeleteRow();
        if (model.OfferLines.Count == 0)
        {
          var offerLine = new OfferLineVM(model.DbContext)
          {
            Offer = model.EditObject,
            ItemList = model.ItemList,
            LineNo = 1
          };
          model.OfferLines.Add(offerLine);
          addNewLine = true;
        }

        FocusColumn(cellToFocus, addNewLine ? 1 : 0, addNewLine);

      }
    }

    protected override void ReIndex() {
      int index = 1;
      foreach(var line in model.OfferLines) {
        line.LineNo = index++;
      }
    }



    // Created conditions for Item measure unit
    // called once per edit operation of the cell
    void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args) {
      // Only numeric editors on OfferLineVM rows are changed.
      var numericInput = args.EditingElement as RadMaskedNumericInput;
      if(numericInput == null) {
        return;
      }

      var orderLine = args.Row.Item as OfferLineVM;
      if(orderLine == null) {
        return;
      }

      // The unit name is compared ignoring case.
      if(orderLine.MeasureUnit != null && String.Compare(orderLine.MeasureUnit.Name, "Pieces",
           true) == 0) {
        numericInput.Mask = "#6.0"; // do not allow partial quantities
      }
    }



    void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e) {
      // Only edits made in an auto-complete box are checked.
      if(e.EditingElement.GetType() != typeof(RadAutoCompleteBox)) {
        return;
      }

      var orderLine = e.Cell.DataContext as OfferLineVM;
      if(orderLine == null) {
        return;
      }

      if(orderLine.MeasureUnit == null || String.Compare(orderLine.MeasureUnit.Name, "Pieces",
           true) != 0) {
        return;
      }

      // For "Pieces", a fractional quantity is floored, so 2.7 becomes 2.
      if(orderLine.Quantity - Math.Floor(orderLine.Quantity) != 0) {
        orderLine.Quantity = Math.Floor(orderLine.Quantity);
      }
    }

    void OnRowLoaded(object sender, RowLoadedEventArgs e) {
      var f = e.DataElement as OfferLineVM;
      if(f == null) {
        return;
      }

      var q = f.LineNo;
    }
  }
}
