/*
 * Window for editing a stock take sheet, created fresh for each import and wired to its view model
 * through MEF property injection. Setting the view model makes it the data context and attaches a
 * grid controller built from the grid and that view model. Escape asks before leaving when there
 * is unsaved work, and each key press or release updates the add tooltip.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using WellaVo.Data.Models;
using WellaVo.Resources;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Warehouse
{
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [Export]
    public partial class StockTakeSheetForm : BaseWindow
    {

        #region ViewModel injection

        [Import]
        public StockTakeSheetFormViewModel ViewModel
        {
            get { return DataContext as StockTakeSheetFormViewModel; }
            set
            {
                DataContext = value;
                // The getter reads DataContext, so this line depends on the assignment above
                // running first.
                ViewModel.StockTakeSheetLineController = new StockTakeSheetLineGridController(GridView, ViewModel);
            }
        }

        #endregion

        #region constructor

        public StockTakeSheetForm()
        {
            InitializeComponent();
        }

        #endregion

        #region event handlers

        #region window level

        private bool cancelExit = false;

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Reset on every key so that a refusal only affects the current press.
            cancelExit = false;
            if (e.Key == Key.Escape)
            {
                // An Escape pressed while a grid cell is being edited is left to the grid and does
                // not prompt.
                if (GridView.CurrentCell == null || (GridView.CurrentCell != null && !GridView.CurrentCell.IsInEditMode))
                {
                    // Lines whose Id is still 0 count as unsaved work, alongside any tracked
                    // changes.
                    bool newRows = (ViewModel.EditObject.StockTakeSheetLines.Count(x => x.Id == 0) > 0);
                    if (ViewModel.DbContext.ChangeTracker.HasChanges() | newRows)
                    {
                        this.cancelExit = !AskExitUnsaved().Value;
                        // Handled on PreviewKeyDown, the key down that follows is handled too, so
                        // the Cancel button's access key does not close the form after a No.
                        e.Handled = this.cancelExit;
                    }
                }
            }
            CheckToolTip();
        }

        private void CheckToolTip()
        {
            // Holding Shift selects the Shift variant of the add shortcut text.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
                ViewModel.AddToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlShiftIns", null, null);
            else
                ViewModel.AddToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlIns", null, null);
        }

        /// <summary>
        /// Releasing Shift raises only key up, so the tooltip is checked again here.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            CheckToolTip();
        }

        #endregion

        #endregion

    }
}
