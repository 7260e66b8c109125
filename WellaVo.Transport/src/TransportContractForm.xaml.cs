/*
 * Code-behind for a window with an outer position grid whose expanded rows hold nested parcel
 * grids. A selection in either level is passed to the view model as ParcelSelectedItem or
 * PositionSelectedItem, and a flag stops the handler from reacting to its own changes. The up and
 * down buttons let the view model reorder rows, then re-sort the affected grids by No and restore
 * the selection. A column resized in one grid is copied to the other grids in the same pane or
 * window. On closing, the layout of the first row's nested grid is saved through PropertyStore.
 */
using WellaVo.Infrastructure;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System;
using Telerik.Windows.Controls.GridView;
using System.Windows.Media;
using System.Windows;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using WellaVo.Infrastructure.Persistence;
using WellaVo.Data.Models;

namespace WellaVo.Transport
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class TransportContractForm : BaseWindow
    {
        /// <summary>
        /// Set while PositionGridSelectionChanged runs, so the unselecting and reselecting it does
        /// itself is ignored instead of re-entering the handler.
        /// </summary>
        bool changingSelection = false;

        public TransportContractForm()
        {
            InitializeComponent();
            // Closing is caught in the preview stage so the grid layout can still be read before
            // the window closes.
            this.PreviewClosed += OnPreviewClosed;
        }

        /// <summary>
        /// The imported instance is kept only as DataContext, so bindings and this property share
        /// one object. The getter returns null if DataContext is of another type.
        /// </summary>
        [Import]
        public TransportContractFormViewModel ViewModel
        {
            get
            {
                return this.DataContext as TransportContractFormViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        private void OnPreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        {
            // The first grid found is the outer grid, and the second search finds a nested grid
            // inside it. Nothing is saved when either is missing, for example when no row is
            // expanded.
            var gridParcel = this.FindChildByType<RadGridView>();
            if (gridParcel == null) return;
            var grid = gridParcel.FindChildByType<RadGridView>();
            if (grid == null) return;
            // Climbs the visual tree to the outer row that hosts the nested grid.
            System.Windows.DependencyObject dependancy = VisualTreeHelper.GetParent(grid);
            while (!(dependancy is GridViewRow) && dependancy != null)
            {
                dependancy = VisualTreeHelper.GetParent(dependancy);
            }
            if (dependancy == null) return;

            int index = gridParcel.Items.IndexOf((dependancy as GridViewRow).Item);
            // Only a nested grid in the outer grid's first row has its layout saved.
            if (index != 0) return;

            // The nearest RadPane or BaseWindow gives the store key. If the walk ends at this
            // window, the key is "TransportContractForm", and the file is named after that type's
            // assembly.
            System.Windows.DependencyObject parentObject = LogicalTreeHelper.GetParent(gridParcel);
            while (!(parentObject is RadPane) && !(parentObject is BaseWindow) && parentObject != null)
            {
                parentObject = LogicalTreeHelper.GetParent(parentObject);
            }
            if (parentObject == null) return;

            string parentName = parentObject.GetType().Name;
            string file = parentObject.GetType().Assembly.GetName().Name;
            var propertyStore = new PropertyStore(file);
            propertyStore.SaveGrid(grid, parentName);
        }
        private void ButtonUpClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            MoveGridRow("UP");
        }
        private void ButtonDownClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            MoveGridRow("DOWN");
        }
        /// <summary>
        /// param is "UP" or "DOWN" and goes unchanged to the view model. Both selections are read
        /// before the move so they can be reapplied afterwards.
        /// </summary>
        private void MoveGridRow(string param)
        {
            var selectedParcelItem = ViewModel.ParcelSelectedItem;
            var selectedPositionItem = ViewModel.PositionSelectedItem;
            ViewModel.MoveGridRow(param);
            // With no parcel selected, a position was moved. The position grid gets a new
            // collection sorted by No so the new order shows. This cast expects ItemsSource to be
            // an ObservableCollection<ContractPosition>.
            if (selectedParcelItem == null)
            {
                positionGrid.ItemsSource = new ObservableCollection<ContractPosition>(((ObservableCollection<ContractPosition>)positionGrid.ItemsSource).OrderBy(x => x.No));
                positionGrid.Focus();
                positionGrid.SelectedItem = selectedPositionItem;
            }
            else
            {
                // Setting null and then the same item again raises a change even though the value
                // ends up unchanged.
                ViewModel.ParcelSelectedItem = null;
                ViewModel.ParcelSelectedItem = selectedParcelItem;
                // Every expanded row's parcel grid is re-sorted by No. Clearing ItemsSource first
                // makes the grid take up the new collection afresh.
                foreach (GridViewRow row in positionGrid.ChildrenOfType<GridViewRow>())
                {
                    if (row != null)
                    {
                        if (row.IsExpanded == true)
                        {
                            RadGridView grider = row.ChildrenOfType<RadGridView>().FirstOrDefault();
                            ObservableCollection<Parcel> items = new ObservableCollection<Parcel>(((ObservableCollection<Parcel>)grider.ItemsSource).OrderBy(x => x.No));
                            grider.ItemsSource = null;
                            grider.ItemsSource = items;
                            grider.Focus();
                            grider.SelectedItem = selectedParcelItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes every collapse that reaches this handler, so the expanders stay open.
        /// </summary>
        private void RadExpanderCollapsed(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            var expander = e.OriginalSource as RadExpander;
            if (expander == null) return;
            expander.IsExpanded = true;
        }

        /// <summary>
        /// Selection events from both the outer and nested grids arrive here and are told apart by
        /// Name. The other view-model property is cleared first, so only one of parcel or position
        /// stays selected.
        /// </summary>
        private void PositionGridSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (changingSelection)
                return;
            changingSelection = true;
            var gridItem = e.OriginalSource as GridViewDataControl;
            var selectedItem = gridItem.SelectedItem;
            UnSelect();
            if (gridItem.Name == "parcelGrid")
            {
                ViewModel.ParcelSelectedItem = null;
                ViewModel.PositionSelectedItem = null;
                ViewModel.ParcelSelectedItem = selectedItem as Parcel;
            }
            else if (gridItem.Name == "positionGrid")
            {
                ViewModel.PositionSelectedItem = null;
                ViewModel.ParcelSelectedItem = null;
                ViewModel.PositionSelectedItem = selectedItem as ContractPosition;
            }
            // Puts the item back into the grid it came from, because UnSelect cleared it.
            gridItem.SelectedItems.Add(selectedItem);
            changingSelection = false;
        }

        /// <summary>
        /// Only expanded rows are searched for a nested grid, since collapsed rows have none to
        /// clear.
        /// </summary>
        private void UnSelect()
        {
            positionGrid.UnselectAll();
            foreach (GridViewRow row in positionGrid.ChildrenOfType<GridViewRow>())
            {
                if (row != null)
                {
                    if (row.IsExpanded == true)
                    {
                        RadGridView grider = row.ChildrenOfType<RadGridView>().FirstOrDefault();
                        grider.UnselectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Activating a parcel row runs the view model's cargo update with the outer grid.
        /// </summary>
        private void ParcelGridRowActivated(object sender, RowEventArgs e)
        {
            ViewModel.OnUpdateCargoCommand(positionGrid);
        }

        /// <summary>
        /// Runs as each nested parcel grid loads and rebuilds its items sorted by No. If the
        /// selected parcel is among them, matched by Id, that grid takes focus and reselects it.
        /// SingleOrDefault throws if two parcels share that Id.
        /// </summary>
        private void ParcelGridLoaded(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            var grid = sender as RadGridView;
            if (grid.ItemsSource is ObservableCollection<Parcel>)
            {
                var items = new ObservableCollection<Parcel>(((ObservableCollection<Parcel>)grid.ItemsSource));
                if (ViewModel.ParcelSelectedItem != null && items.SingleOrDefault(x => x.Id == ViewModel.ParcelSelectedItem.Id) != null)
                {
                    grid.ItemsSource = new ObservableCollection<Parcel>(items.OrderBy(x => x.No));
                    grid.Focus();
                    grid.SelectedItem = ViewModel.ParcelSelectedItem;
                }
                else
                    grid.ItemsSource = new ObservableCollection<Parcel>(items.OrderBy(x => x.No));
            }
            // Headers are set by position from localized strings, so the grid needs at least five
            // columns in this order.
            grid.Columns[0].Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:No");
            grid.Columns[1].Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Quantity");
            grid.Columns[2].Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CargoMarks");
            grid.Columns[3].Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LoadingInfoDate");
            grid.Columns[4].Header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnloadingInfoDate");
        }

        /// <summary>
        /// Climbs from the resized grid to the nearest RadPane or BaseWindow and keeps the name of
        /// the last grid passed, which is the outer grid. Every other grid under that container
        /// with a different name gets the new width on its column with the same UniqueName, so the
        /// nested parcel grids stay the same width.
        /// </summary>
        private void ParcelGridColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            System.Windows.DependencyObject parentObject = VisualTreeHelper.GetParent(e.Column.Parent);
            var parentGridName = string.Empty;
            while (!(parentObject is RadPane) && !(parentObject is BaseWindow) && parentObject != null)
            {
                parentObject = VisualTreeHelper.GetParent(parentObject);
                var gr = parentObject as Telerik.Windows.Controls.RadGridView;
                if (gr != null) parentGridName = gr.Name;
            }
            if (parentObject == null) return;
            var girdCollection = parentObject.ChildrenOfType<RadGridView>().Where(g => g.Name != parentGridName).ToList();
            foreach (RadGridView g in girdCollection)
            {
                foreach (GridViewColumn column in g.Columns)
                    if (column.UniqueName == e.Column.UniqueName) column.Width = (Telerik.Windows.Controls.GridViewLength)e.NewWidth.Value;
            }
        }

        /// <summary>
        /// Each loaded position row asks the view model to apply its row expansion to the grid.
        /// </summary>
        private void PositionGridRowLoaded(object sender, RowLoadedEventArgs e)
        {
            ViewModel.ExpandGridRows(sender as RadGridView);
        }
    }
}
