/*
 * Drives keyboard editing of invoice lines in a Telerik RadGridView bound to the view model's
 * InvoiceLines. Key presses insert rows below, above or at the end, or delete the selected row.
 * Each insert or delete renumbers LineNo from 1 and refocuses a cell, and FocusColumn relies on
 * LineNo being the row's 1-based position. Escape during an edit restores the row from the oldData
 * snapshot. Cell edit events set the numeric mask and drop fractions from quantities measured in
 * pieces.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Omu.ValueInjecter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;


namespace WellaVo.Sales
{
    public class InvoiceGridController : GridController<InvoiceFormViewModel, InvoiceLine, InvoiceLineVM>
    {
        /// <summary>
        /// Subscribes the edit-preparation, edit-ended and focus handlers, so these run for every
        /// cell edit in the grid.
        /// </summary>
        public InvoiceGridController(RadGridView radGridView, InvoiceFormViewModel viewModel) : base(radGridView, viewModel)
        {
            base.Grid.PreparingCellForEdit += OnCellPreparingForEdit;
            base.Grid.CellEditEnded += OnCellEditEnded;
            base.Grid.GotFocus += GridGotFocus;
        }
        /// <summary>
        /// selectedLine is a 1-based LineNo converted to a 0-based index, and values of 1 or less
        /// map to the first row (LineNo 3 gives index 2). Grid Items and InvoiceLines are indexed
        /// alike, so they must share order.
        /// </summary>
        public override void FocusColumn(int selectedLine, int column, bool edit)
        {

            int line = selectedLine > 0 ? (selectedLine - 1) : 0;
            // Clearing first makes the next assignment a change from null even when that line was
            // already selected.
            model.SelectedItem = null;
            model.SelectedItem = model.InvoiceLines[line];
            base.Grid.CurrentCellInfo = new GridViewCellInfo(base.Grid.Items[line], base.Grid.Columns[column]);

            if (edit)
                base.Grid.BeginEdit();

            base.Grid.Focus();
        }
        

        /// <summary>
        /// A line with a null or empty Name counts as invalid, and the key handler then refuses to
        /// insert new rows.
        /// </summary>
        public override bool HasInvalidRow()
        {
            for (int i = 0; i < model.InvoiceLines.Count; i++)
            {
                if (model.InvoiceLines[i].Name == null || model.InvoiceLines[i].Name.Equals(string.Empty))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// up inserts above the selected line; otherwise skipTillEdge appends only when the last
        /// line is selected (with 3 lines, index 2 appends and index 0 does nothing), and without
        /// it the row goes directly below.
        /// </summary>
        public override void InsertRow(bool up,bool skipTillEdge)
        {
            // Pending cell and row edits are committed first, so the current row's values are kept
            // before the collection shifts.
            base.Grid.CommitEdit();
            GridViewRow gridRow = base.Grid.GetRowForItem(base.Grid.CurrentItem);

            if (gridRow != null)
                base.Grid.CommitRowEdit(gridRow);

            var invoiceLine = new InvoiceLineVM(model.DbContext);

            invoiceLine.ItemList = model.ItemList;
            invoiceLine.Invoice = model.EditObject;
            var i = model.InvoiceLines.IndexOf(model.SelectedItem);
            

            if (up)
            {
                model.InvoiceLines.Insert(i, invoiceLine);
            }
            else
            {
                if (skipTillEdge)
                {
                    if (i + 1 == model.InvoiceLines.Count)
                    {
                        model.InvoiceLines.Add(invoiceLine);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    model.InvoiceLines.Insert(i + 1, invoiceLine);
                }                
            }

            ReIndex();
            model.SelectedItem = invoiceLine;
            // New rows open in edit mode on column 1.
            FocusColumn(model.SelectedItem.LineNo, 1, true);
        }
        /// <summary>
        /// A line with a nonzero Id exists in the database, so it is also removed from the
        /// DbContext set and takes effect on the next save. Lines with Id 0 only leave the
        /// collection. Totals are then recomputed.
        /// </summary>
        public override void DeleteRow()
        {
            var invoiceLine = model.SelectedItem;

            if (invoiceLine == null)
                return;

            if (invoiceLine.Id != 0)
                model.DbContext.InvoiceLine.Remove(model.DbContext.InvoiceLine.Where(x => x.Id == invoiceLine.Id).SingleOrDefault());

            model.InvoiceLines.Remove(invoiceLine);
            ReIndex();
            model.EditObject.Calculate(model.GetInvoiceLines());
        }
        /// <summary>
        /// When the grid gains focus, the current cell is set to enter edit mode as soon as it gets
        /// focus itself.
        /// </summary>
        public void GridGotFocus(object input, RoutedEventArgs e)
        {
            if (base.Grid.CurrentCell == null) return;

            base.Grid.CurrentCell.GotFocus += EditBeginEvent;
        }
        public void EditBeginEvent(object input, RoutedEventArgs e)
        {
            base.Grid.BeginEdit();
        }
        protected override void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e)
        {            
            var grid = sender as RadGridView;
            // While a cell is being edited, keys go to the editor and only Escape is handled here:
            // the selected row is restored from oldData if it is the same LineNo.
            if (grid.CurrentCell != null && grid.CurrentCell.IsInEditMode)
            {
                if (e.Key == Key.Escape)
                {
                    if (model.SelectedItem?.LineNo == oldData.LineNo)
                    {
                        model.SelectedItem.InjectFrom(oldData);
                    }
                }
                
                return;
            }

            if (model.SelectedItem == null)
                return;

            // Down only adds a row past the last line and does nothing elsewhere.
            if (e.Key == Key.Down && !this.HasInvalidRow())
                InsertRow(false,true);

            if (e.Key == Key.Insert && !this.HasInvalidRow() && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                InsertRow(true,false);

            if (e.Key == Key.Insert && !this.HasInvalidRow() && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                InsertRow(false,false);

            if (e.Key == Key.Delete)
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    var switchPoint = false;
                    var line = model.SelectedItem.LineNo - 1;
                    DeleteRow();

                    if (model.InvoiceLines.Count == 0)
                    {
                        var invoiceLine = new InvoiceLineVM(model.DbContext);
                        invoiceLine.Invoice = model.EditObject;
                        invoiceLine.ItemList = model.ItemList;
                        invoiceLine.LineNo = 1;
                        model.InvoiceLines.Add(invoiceLine);
                        switchPoint = true;
                    }

                    FocusColumn(line, switchPoint ? 1 : 0, switchPoint);
                }
        }
        protected override void ReIndex()
        {
            int i = 1;

            foreach (var args in model.InvoiceLines)
            {
                args.LineNo = i++;
            }
        }
        private void OnRowLoaded(object sender, Telerik.Windows.Controls.GridView.RowLoadedEventArgs e)
        {
            var invoice = e.DataElement as InvoiceLineVM;

            if (invoice == null)
                return;



            var rowIndex = invoice.LineNo;
            base.Grid.CurrentCellInfo = new GridViewCellInfo(invoice, base.Grid.Columns[1]);
        }
        /// <summary>
        /// Only numeric masked editors are changed: on rows whose unit is named "Pieces"
        /// (case-insensitive) the mask is replaced, and other units keep the editor's own mask.
        /// </summary>
        private void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args)
        {

            var editor = args.EditingElement as RadMaskedNumericInput;

            if (editor == null)
                return;
            //Set the editor mask according to the measure unit of the row
            var rowItem = args.Row.Item as InvoiceLineVM;

            if (rowItem == null)
                return;

            if (rowItem.MeasureUnit != null)
            {
                if (string.Compare(rowItem.MeasureUnit.Name, "Pieces", true) == 0)
                {
                    editor.Mask = "#6.0";
                }
            }
        }
        /// <summary>
        /// Runs only when the editor was exactly a RadAutoCompleteBox. For a "Pieces" row it drops
        /// the fractional part of the quantity, so 2.5 becomes 2, and whole numbers stay as they
        /// are.
        /// </summary>
        private void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.EditingElement.GetType() != typeof(RadAutoCompleteBox))
                return;
            var orderDetail = e.Cell.ParentRow.Item as InvoiceLineVM;

            if (orderDetail == null)
                return;

            if (orderDetail.MeasureUnit != null)
            {
                if (string.Compare(orderDetail.MeasureUnit.Name, "Pieces", true) == 0)
                {
                    if (orderDetail.Quantity - Math.Floor(orderDetail.Quantity) != 0)
                        orderDetail.Quantity = Math.Floor(orderDetail.Quantity);

                }
            }
        }
    }
}
