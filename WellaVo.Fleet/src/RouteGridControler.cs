/*
 * Keyboard-driven editing of a route's service link rows in a RadGridView. PreviewKeyDown inserts
 * or deletes rows. Two cell events recalculate each row and keep whole quantities for services
 * measured in "Pieces". Rows are view models bound to the form's RouteServiceLinkList; deleting a
 * saved row also removes its entity from the form's DbContext. A row without a Service counts as
 * invalid and blocks inserts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Omu.ValueInjecter;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Fleet
{
    public class RouteGridControler : GridController<RouteFormViewModel, RouteServiceLink, RouteServiceLinkVM>
    {
        public RouteGridControler(RadGridView grid, RouteFormViewModel model)
            : base(grid, model)
        {
            // Edit events drive the mask and recalculation logic below.
            Grid.PreparingCellForEdit += OnCellPreparingForEdit;
            Grid.CellEditEnded += OnCellEditEnded;
        }

        public override void FocusColumn(int selectedLine, int column, bool edit)
        {
            // selectedLine is taken as one past the target row and clamped at 0: an index of 3
            // focuses row 2, and 0 stays on row 0.
            int line = selectedLine > 0 ? selectedLine - 1 : 0;
            // Clearing first makes the setter see a change even when the same row is set again.
            model.SelectedItem = null;
            model.SelectedItem = model.RouteServiceLinkList[line];
            Grid.CurrentCellInfo = new GridViewCellInfo(Grid.Items[line], Grid.Columns[column]);

            if (edit)
            {
                Grid.BeginEdit();
            }
            Grid.Focus();
        }

        /// <summary>
        /// Any row without a Service blocks the insert keys below.
        /// </summary>
        public override bool HasInvalidRow()
        {
            for (int rowIndex = 0; rowIndex < model.RouteServiceLinkList.Count; rowIndex++)
            {
                if (model.RouteServiceLinkList[rowIndex].Service == null) return true;
            }
            return false;
        }

        public override void InsertRow(bool up, bool skipTillEdge)
        {
            // Pending edits are committed before the new row is added, so the edited value is not
            // lost.
            Grid.CommitEdit();

            RouteServiceLinkVM row = new RouteServiceLinkVM(model.DbContext);
            row.RouteServices = model.RouteServices;
            row.Route = model.EditObject;
            // The new row is always appended at the end of the list.
            model.RouteServiceLinkList.Add(row);
            model.SelectedItem = row;
            Grid.SelectedItems.Clear();
            Grid.SelectedItems.Add(row);
        }

        public override void DeleteRow()
        {
            RouteServiceLinkVM routeLink = model.SelectedItem as RouteServiceLinkVM;

            if (routeLink == null) return;

            // Id 0 is a row never saved; it only leaves the list. A saved row is also removed from
            // the DbContext.
            if (routeLink.Id != 0)
            {
                model.DbContext.RouteServiceLink.Remove(model.DbContext.RouteServiceLink.SingleOrDefault(x => x.Id == routeLink.Id));
            }
            model.RouteServiceLinkList.Remove(routeLink);
            ReIndex();
        }

        protected override void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadGridView grid = sender as RadGridView;
            // While a cell is editing, the grid shortcuts are skipped; Escape copies the values
            // held in oldData back into the row if it is the same row.
            if (grid.CurrentCell != null && grid.CurrentCell.IsInEditMode)
            {
                if (e.Key == Key.Escape && (model.SelectedItem as RouteServiceLinkVM).Id == oldData.Id)
                {
                    (model.SelectedItem as RouteServiceLinkVM).InjectFrom(oldData);
                }
                return;
            }
            if (model.SelectedItem == null) return;

            // Down arrow adds a blank row once every existing row has a Service.
            if (e.Key == Key.Down && !HasInvalidRow())
            {
                InsertRow(false, true);
            }

            if (e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
            {
                InsertRow(true, false);
            }

            if (e.Key == Key.Insert && !HasInvalidRow() && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                InsertRow(false, false);
            }

            if (e.Key == Key.Delete && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                bool onNewRow = false;
                // The index is taken before DeleteRow removes the row.
                int index = model.RouteServiceLinkList.IndexOf((model.SelectedItem as RouteServiceLinkVM));
                DeleteRow();
                // The list is never left empty: a blank row replaces the last deleted one.
                if (model.RouteServiceLinkList.Count == 0)
                {
                    RouteServiceLinkVM d = new RouteServiceLinkVM(model.DbContext);
                    d.RouteServices = model.RouteServices;
                    d.Route = model.EditObject;
                    model.RouteServiceLinkList.Add(d);
                    onNewRow = true;
                }
                // For example, deleting the only row at index 0 adds a blank row, and
                // FocusColumn(0, 1, true) edits its column 1; otherwise column 0 of the previous
                // row gets focus.
                FocusColumn(index, onNewRow ? 1 : 0, onNewRow);
            }
        }
        protected override void ReIndex()
        {
        }

        private void OnCellPreparingForEdit(object sender, GridViewPreparingCellForEditEventArgs args)
        {
            // Only numeric masked editors are handled here.
            RadMaskedNumericInput numericInput = args.EditingElement as RadMaskedNumericInput;
            if (numericInput == null) return;
            RouteServiceLinkVM serviceLink = args.Row.Item as RouteServiceLinkVM;
            if (serviceLink == null) return;
            if (serviceLink.PriceListService != null && 
                serviceLink.PriceListService.MeasureUnit != null &&
                string.Compare(serviceLink.PriceListService.MeasureUnit.Name, "Pieces", true) == 0)
            {
                // Services measured in "Pieces" (any letter case) get a mask without decimals.
                numericInput.Mask = "#6.0";
            }

            serviceLink.Calculate();
        }

        private void OnCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            RouteServiceLinkVM vm = null;
            // Any editor other than the numeric input triggers a recalculation of the row.
            if (e.EditingElement != null && e.EditingElement.GetType() != typeof(RadMaskedNumericInput))
            {
                vm = e.Cell.DataContext as RouteServiceLinkVM;
                vm.Calculate();
            }

            // The steps below run only after the auto-complete editor, where the service is
            // chosen.
            if (e.EditingElement == null || e.EditingElement.GetType() != typeof(RadAutoCompleteBox))
            {
                return;
            }

            vm = e.Cell.DataContext as RouteServiceLinkVM;
            
            if (vm == null || vm.PriceListService == null||
                vm.PriceListService.MeasureUnit == null || 
                string.Compare(vm.PriceListService.MeasureUnit.Name, "Pieces", true) != 0)
                return; 

            // A fractional quantity left over from the previous service is floored: 2.5 becomes 2.
            if (vm.Quantity - Math.Floor(vm.Quantity) != 0M)
            {
                vm.Quantity = Math.Floor(vm.Quantity);
            }
        }
    }
}
