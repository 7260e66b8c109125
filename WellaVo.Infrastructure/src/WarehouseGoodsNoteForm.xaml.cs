/*
 * Shows the goods-note editing window, receiving its view model by MEF import and confirming
 * unsaved changes when Escape is pressed. Setting the view model makes it the DataContext and
 * attaches a line-grid controller built on GridView. Each key press and release refreshes the view
 * model's add-button tooltip to match whether Control is held.
 */
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using Telerik.Windows.Controls;

namespace WellaVo.Infrastructure
{
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Windows;
    using WPFLocalizeExtension.Extensions;

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WarehouseGoodsNoteForm : BaseWindow
    {
        /// <summary>
        /// Reset on every key down and set only when the user declines to leave unsaved changes.
        /// </summary>
        private bool cancelExit;

        public WarehouseGoodsNoteForm()
        {
            InitializeComponent();
        }

        [Import]
        public WarehouseGoodsNoteFormViewModel ViewModel
        {
            get { return DataContext as WarehouseGoodsNoteFormViewModel; }
            set
            {
                DataContext = value;
                // Must follow the DataContext assignment, because the ViewModel getter reads
                // DataContext and would otherwise return null.
                ViewModel.WarehouseLineController = new WarehouseGoodsLineGridController(GridView, ViewModel);
            }
        }

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            cancelExit = false;
            if (e.Key == Key.Escape)
            {
                // Escape during cell editing is left to the grid, with no unsaved-changes prompt.
                if ((GridView.CurrentCell == null) || ((GridView.CurrentCell != null) && (!GridView.CurrentCell.IsInEditMode)))
                {
                    // Lines with Id 0 count as unsaved, alongside the change tracker's changes.
                    var newLinesCount = ViewModel.EditObject.Lines.Count(x => x.Id == 0);
                    if (ViewModel.DbContext.ChangeTracker.HasChanges() || (newLinesCount > 0))
                    {
                        cancelExit = !AskExitUnsaved().Value;
                        // A handled Escape is not taken as the Cancel button's access key, so
                        // answering No keeps the form open.
                        e.Handled = cancelExit;
                    }
                }
            }

            CheckToolTip();
        }

        private void CheckToolTip()
        {
            // Masks the Control flag, so Ctrl+Shift also selects the first tooltip.
            if (((int)Keyboard.Modifiers & (int)ModifierKeys.Control) > 0)
            {
                ViewModel.AddToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlShiftIns", null, null);
            }
            else
            {
                ViewModel.AddToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlIns", null, null);
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on key up too, so releasing Control restores the plain tooltip.
            CheckToolTip();
        }
    }
}
