/*
 * Drives keyboard-based editing of order lines in a Telerik RadGridView, keeping the view model's
 * OrderLines collection, its SelectedItem and the grid's current cell in step. Key presses in the
 * preview handler insert or delete lines. Each change renumbers LineNo from 1 and then moves focus
 * through FocusColumn, which expects a one-based line number. Deleting a line that has a nonzero
 * Id also removes the matching entity from the database context and recalculates the order.
 * Cell-edit handlers keep quantities whole when the measure unit is named "Pieces".
 */
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.Collections.Generic;
using Omu.ValueInjecter;
using System.Windows;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;

namespace WellaVo.Sales
{
	public class OrderGridController : GridController<OrderFormViewModel, OrderLine, OrderLineVM>
	{
		public OrderGridController(RadGridView radGridView, OrderFormViewModel viewModel) : base(radGridView, viewModel)
		{
			this.Grid.PreparingCellForEdit += this.OnCellPreparingForEdit;
			this.Grid.CellEditEnded += this.OnCellEditEnded;
			this.Grid.GotFocus += this.GridGotFocus;
		}

		/// <summary>
		/// Takes a one-based line number, so selectedLine 3 selects OrderLines[2], and both 0 and 1
		/// select the first line. Setting SelectedItem to null first makes the next assignment a
		/// change even when that line was already selected.
		/// </summary>
		public override void FocusColumn(int selectedLine, int column, bool edit)
		{
			int index = (selectedLine > 0) ? (selectedLine - 1) : 0;
			this.model.SelectedItem = null;
			this.model.SelectedItem = this.model.OrderLines[index];
			this.Grid.CurrentCellInfo = new GridViewCellInfo(this.Grid.Items[index], this.Grid.Columns[column]);
			if (edit)
			{
				this.Grid.BeginEdit();
			}
			this.Grid.Focus();
		}

		/// <summary>
		/// A row is invalid when its Name is null or empty, and the insert keys do nothing while
		/// any such row exists.
		/// </summary>
		public override bool HasInvalidRow()
		{
			for (int i = 0; i < this.model.OrderLines.Count; i++)
			{
				if ((this.model.OrderLines[i].Name == null) || this.model.OrderLines[i].Name.Equals(string.Empty))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Pending cell and row edits are committed first. up inserts above the selected line.
		/// skipTillEdge appends only when the last line is selected and otherwise returns with
		/// nothing changed. The remaining case inserts below the selected line.
		/// </summary>
		public override void InsertRow(bool up, bool skipTillEdge)
		{
			this.Grid.CommitEdit();
			var row = this.Grid.GetRowForItem(this.Grid.CurrentItem);
            if(row != null)
		        this.Grid.CommitRowEdit(row);
			var newItem = new OrderLineVM(model.DbContext);
			newItem.ItemList = this.model.ItemList;
			newItem.Order = model.EditObject;
			var selectedIndex = this.model.OrderLines.IndexOf(this.model.SelectedItem);
            if (up)
				this.model.OrderLines.Insert(selectedIndex, newItem);
            else if (skipTillEdge)
            {
                if (selectedIndex + 1 == this.model.OrderLines.Count)
					this.model.OrderLines.Add(newItem);
                else return;
            }
            else
				this.model.OrderLines.Insert(selectedIndex + 1, newItem);
			this.ReIndex();
			this.model.SelectedItem = newItem;
			this.FocusColumn(this.model.SelectedItem.LineNo, 1, true);
		}

		public override void DeleteRow()
		{
			var invoiceLine = this.model.SelectedItem;
			if (invoiceLine == null) return;
			// Lines with Id 0 are only removed from the collection; any other Id also removes the
			// matching entity from the context.
			if (invoiceLine.Id != 0)
				model.DbContext.OrderLine.Remove(model.DbContext.OrderLine.SingleOrDefault(x => x.Id == invoiceLine.Id));
			this.model.OrderLines.Remove(invoiceLine);
			this.ReIndex();
			this.model.EditObject.Calculate(model.GetOrderLines());
		}

		/// <summary>
		/// Each time the grid gets focus, EditBeginEvent is attached to the current cell, so
		/// focusing that cell starts editing.
		/// </summary>
		public void GridGotFocus(object input, RoutedEventArgs e)
		{
            if (this.Grid.CurrentCell == null)
            {
                return;
            }
			this.Grid.CurrentCell.GotFocus += EditBeginEvent;
		}

		public void EditBeginEvent(object input, RoutedEventArgs e)
		{
			this.Grid.BeginEdit();
		}

		/// <summary>
		/// While a cell is in edit mode, keys pass through, except Escape, which restores the
		/// selected line from oldData when the line numbers match. Otherwise Down on the last line
		/// appends a line, Ctrl+Shift+Insert inserts above, Ctrl+Insert inserts below and
		/// Ctrl+Delete deletes.
		/// </summary>
		protected override void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e)
		{
			RadGridView radGridView = sender as RadGridView;
			if (radGridView.CurrentCell != null && radGridView.CurrentCell.IsInEditMode)
			{
				if (e.Key == Key.Escape && this.model.SelectedItem != null && this.model.SelectedItem.LineNo == this.oldData.LineNo)
				{
					this.model.SelectedItem.InjectFrom(this.oldData);
				}
				return;
			}
			if (this.model.SelectedItem == null)
			{
				return;
			}
			if (e.Key == Key.Down && !HasInvalidRow())
				this.InsertRow(false, true);
            if (e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                this.InsertRow(true, false);
            if (e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                this.InsertRow(false, false);
            if (e.Key == Key.Delete && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                bool flag = false;
                int selectedLine = this.model.SelectedItem.LineNo - 1;
                DeleteRow();
                if (this.model.OrderLines.Count == 0)
                {
                    OrderLineVM newItem = new OrderLineVM(model.DbContext);
					newItem.Order = model.EditObject;
					newItem.ItemList = this.model.ItemList;
                    newItem.LineNo = 1;
                    this.model.OrderLines.Add(newItem);
                    flag = true;
                }
                this.FocusColumn(selectedLine, flag ? 1 : 0, flag);
            }
		}

		protected override void ReIndex()
		{
			int lineNo = 1;
			foreach (OrderLineVM row in this.model.OrderLines)
			{
				row.LineNo = lineNo++;
			}
		}

		/// <summary>
		/// Numeric editors on lines whose unit is "Pieces", compared case-insensitively, get the
		/// mask "#6.0". Other lines keep their mask.
		/// </summary>
		private void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args)
		{
			RadMaskedNumericInput radMaskedNumericInput = args.EditingElement as RadMaskedNumericInput;
			if (radMaskedNumericInput == null)
			{
				return;
			}
			OrderLineVM order = (args.Row as RadRowItem).Item as OrderLineVM;
			if (order == null)
			{
				return;
			}
			if (order.MeasureUnit != null && string.Compare(order.MeasureUnit.Name, "Pieces", true) == 0)
			{
				radMaskedNumericInput.Mask = "#6.0";
			}
		}

		/// <summary>
		/// Only after an edit in an auto-complete box, fractional quantities on "Pieces" lines are
		/// floored, so 2.7 becomes 2.
		/// </summary>
		private void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.EditingElement.GetType() != typeof(RadAutoCompleteBox))
                return;

            OrderLineVM line = e.Cell.ParentRow.Item as OrderLineVM;
            if (line == null)
                return;
            if (line.MeasureUnit == null)
                return;
            if (string.Compare(line.MeasureUnit.Name, "Pieces", true) != 0)
                return;
            if (line.Quantity - Math.Floor(line.Quantity) != 0)
                line.Quantity = Math.Floor(line.Quantity);
        }

		private void OnRowLoaded(object sender, RowLoadedEventArgs e)
		{
			OrderLineVM currentInvoice = e.DataElement as OrderLineVM;
			if (currentInvoice == null)
			{
				return;
			}
			this.Grid.CurrentCellInfo = new GridViewCellInfo(currentInvoice, this.Grid.Columns[1]);
			this.Grid.Focus();
			this.Grid.BeginEdit();
		}
	}
}
