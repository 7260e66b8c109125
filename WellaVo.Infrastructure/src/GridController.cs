/*
 * Attaches editing and keyboard behaviour to a Telerik RadGridView that shows the rows of a table
 * model. The constructor subscribes two grid events. Beginning an edit copies the row's current
 * values into oldData, so a subclass can compare against them or restore them later. The
 * PreviewKeyDown handler, and the row insert, delete, focus and reindex logic, are left to
 * subclasses. CheckToolTip picks the add-row hint from the Shift key state and writes it into the
 * model.
 */
using System;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data;
using Omu.ValueInjecter;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public abstract class GridController<T, Line, LineVM> 
        where T : ITableModel<Line, LineVM> 
        where Line : class where LineVM : Line
    {
        /// <summary>
        /// Snapshot of the row as it was when its edit began. It is null until the first edit and
        /// is replaced each time an edit starts.
        /// </summary>
        protected Line oldData;
        protected T model;

        public GridController(RadGridView grid, T model)
        {
            Grid = grid;
            this.model = model;
            // Subscribed before any key reaches the grid, so the subclass handler sees keys ahead
            // of the grid's own processing.
            Grid.PreviewKeyDown += OnGridViewPreviewKeyDown;
            Grid.BeginningEdit += OnBegingEdit;
        }

        public RadGridView Grid { get; private set; }

        public void CheckToolTip()
        {
            // Holding Shift selects the Ctrl+Shift+Ins hint; otherwise the plain Ctrl+Ins hint is
            // used.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) >0)
            {
                model.AddToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlShiftIns", null, null);
            }
            else
            {
                model.AddToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlIns", null, null);
            }
        }

        private void OnBegingEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // A fresh Line is built instead of keeping the row reference, which the edit would
            // change in place. Line needs a public parameterless constructor, or this throws at
            // runtime.
            oldData = Activator.CreateInstance<Line>();
            // Assumes every row item is a LineVM; any other item type throws InvalidCastException.
            LineVM item = (LineVM)e.Row.Item;
            oldData.InjectFrom(item);
        }

        public abstract void FocusColumn(int selectedLine, int column, bool edit);
        public abstract bool HasInvalidRow();
        public abstract void InsertRow(bool up, bool skipTillEdge);
        public abstract void DeleteRow();

        protected abstract void ReIndex();

        protected abstract void OnGridViewPreviewKeyDown(object sender, KeyEventArgs e);
    }
}
