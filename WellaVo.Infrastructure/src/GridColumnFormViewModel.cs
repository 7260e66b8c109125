/*
 * A view model for a dialog in which the user picks which columns of a RadGridView are shown.
 * InitModel must be called first: it keeps the grid and builds one entry per headed column, seeded
 * with that column's current visibility. ValidateModel recomputes IsLabelVisible, which is true
 * when nothing is selected and then disables SaveCommand. Running SaveCommand applies the
 * selections to the grid and to grids under its enclosing grid, persists the grid layout, then
 * invokes CloseAction if one is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Infrastructure
{
    [Export]
    public class GridColumnFormViewModel : BindableBase
    {
        private bool isLabelVisible;
        private RadGridView gridView;
        private List<GridColumnClass> gridColumns;
        private DelegateCommand saveCommand;
        private Action closeAction;

        public GridColumnFormViewModel()
        {
            // The command can run only while IsLabelVisible is false, that is, once ValidateModel
            // has seen at least one selected column.
            SaveCommand = new DelegateCommand(OkCommandExecute, () => !IsLabelVisible);
        }

        public bool IsLabelVisible
        {
            get
            {
                return isLabelVisible;
            }
            set
            {
                if (isLabelVisible == value) return;

                SetProperty(ref isLabelVisible, value);
            }
        }

        public List<GridColumnClass> GridColumns
        {
            get
            {
                return gridColumns;
            }
            set
            {
                if (object.Equals(gridColumns, value))
                    return;

                gridColumns = value;
                OnPropertyChanged("GridColumns");
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                return saveCommand;
            }
            set
            {
                if (object.Equals(saveCommand, value))
                    return;

                saveCommand = value;
                OnPropertyChanged("SaveCommand");
            }
        }

        public Action CloseAction
        {
            get
            {
                return closeAction;
            }
            set
            {
                if (object.Equals(closeAction, value))
                    return;

                closeAction = value;
                OnPropertyChanged("CloseAction");
            }
        }

        public void SaveChanges()
        {
            // The storage key comes from the nearest logical ancestor that is a RadPane,
            // BaseWindow or RadGridView.
            var visualParent = System.Windows.LogicalTreeHelper.GetParent(gridView);

            while (!(visualParent is RadPane) && !(visualParent is BaseWindow) && !(visualParent is RadGridView) && visualParent != null)
            {
                visualParent = System.Windows.LogicalTreeHelper.GetParent(visualParent);
            }

            if (visualParent == null)
            {
                // If the logical tree gives no match, the enclosing RadGridView is found in the
                // visual tree and its logical ancestors are climbed, this time stopping only at a
                // pane or window. If none is found, the result is null and the two fallbacks below
                // run.
                visualParent = this.gridView.GetVisualParent<RadGridView>();

                while (!(visualParent is RadPane) && !(visualParent is BaseWindow) && visualParent != null)
                {
                    visualParent = System.Windows.LogicalTreeHelper.GetParent(visualParent);
                }
            }

            if (visualParent == null)
            {
                visualParent = this.gridView.GetVisualParent<RadPane>();
            }

            if (visualParent == null)
            {
                visualParent = this.gridView.GetVisualParent<BaseWindow>();
            }


            // If no container is found anywhere, nothing is persisted and no error is raised.
            if (visualParent == null)
                return;

            // The key is only the container's type name, so every container of the same type saves
            // under the same key, in a store named after that type's assembly.
            var uniqueName = visualParent.GetType().Name;

            var dataStore = new Persistence.PropertyStore(visualParent.GetType().Assembly.GetName().Name);
            dataStore.SaveGrid(gridView, uniqueName);
        }

        public void InitModel(RadGridView view)
        {
            // This replaces any earlier list. Columns with a null header are skipped and can't be
            // toggled. Headers are stored as ToString text, which ApplyChanges matches against
            // later.
            gridView = view;
            GridColumns = new List<GridColumnClass>();

            foreach (var column in view.Columns)
            {
                if (column.Header == null) continue;

                GridColumns.Add(new GridColumnClass(column.Header.ToString(), column.IsVisible));
            }
        }

        public void ValidateModel()
        {
            // For example, three entries with none selected give a count of 0, so IsLabelVisible
            // becomes true. RaiseCanExecuteChanged then makes bound controls requery and disable
            // the save action.
            var selectedGridColumns = GridColumns.FindAll(x => x.Selected);
            IsLabelVisible = selectedGridColumns.Count == 0;

            SaveCommand.RaiseCanExecuteChanged();
        }

        private void OkCommandExecute()
        {
            // Visibility is applied before saving so that the persisted layout reflects the new
            // selection. The dialog closes last.
            ApplyChanges();
            SaveChanges();

            if(CloseAction != null)
                CloseAction.Invoke();
        }

        private void ApplyChanges()
        {
            if (gridView == null || GridColumns == null || GridColumns.Count == 0)
                return;

            foreach (var column in gridView.Columns)
            {
                if (column.Header == null) continue;

                // Matching uses case-sensitive header text. SingleOrDefault throws if two entries
                // share the same header text.
                var gridColumn =
                    GridColumns.SingleOrDefault(x => string.Compare(x.ColumnName, column.Header.ToString()) == 0);

                if (gridColumn != null)
                    column.IsVisible = gridColumn.Selected;
            }

            // The same selections are also pushed to every RadGridView found under the enclosing
            // grid, again matched by header text. This step is skipped when the grid has no
            // RadGridView ancestor.
            var partner = gridView.GetVisualParent<RadGridView>();

            if (partner == null)
                return;

            foreach (var radGridView in partner.ChildrenOfType<RadGridView>())
            {
                foreach (var column in radGridView.Columns)
                {
                    if (column.Header == null) continue;

                    var gridColumn =
                        GridColumns.SingleOrDefault(x => string.Compare(x.ColumnName, column.Header.ToString()) == 0);

                    if (gridColumn != null)
                        column.IsVisible = gridColumn.Selected;
                }
            }
        }

        /// <summary>
        /// One row of the dialog: a column's header text and whether it should be visible.
        /// </summary>
        public class GridColumnClass
        {
            public GridColumnClass(string columnName, bool isSelected)
            {
                ColumnName = columnName;
                Selected = isSelected;
            }

            public string ColumnName { get; set; }

            public bool Selected { get; set; }
        }
    }
}
