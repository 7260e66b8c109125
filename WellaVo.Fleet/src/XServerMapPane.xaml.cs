/*
 * Hosts a map document pane whose MEF-imported view model becomes its data context and receives
 * the map control, canvas, panels, grid and XAML resource styles before the map is initialised and
 * refreshed. Activation subscribes the view model to grid-reload events and reloads it;
 * deactivation unsubscribes.
 */
#region Using
using Telerik.Windows.Controls;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using System.Windows.Input;
using System;
using System.Windows;
using System.Windows.Markup;

#endregion

namespace WellaVo.Fleet
{
    [Export("XServerMapPane"), PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class XServerMapPane : DocumentPaneBase
    {
        [Import]
        public XServerMapPaneViewModel ViewModel
        {
            get
            {
                // Yields null when the data context holds any other type.
                return DataContext as XServerMapPaneViewModel;
            }
            set
            {
                // Must come first, because the following lines read the view model back through
                // the getter, which returns DataContext.
                DataContext = value;

                //Render the map
                this.ViewModel.WpfMap = wpfMap;
                this.wpfMap.MouseUp += ViewModel.WpfMap_MouseUp;
                this.ViewModel.MapCanvas = MapCanvas;
                this.ViewModel.LinkButtonStyle = Resources["LinkButtonStyle"] as Style;
                this.ViewModel.FlatButtonStyle = Resources["FlatButtonStyle"] as Style;
                this.ViewModel.DynamicGrid = Resources["Address"] as Grid;
                this.ViewModel.MainPanel = MainPanel;
                this.ViewModel.Location = LocationPlace;
                this.ViewModel.LinkLabelStyle = Resources["LinkLabelStyle"] as Style;
                this.ViewModel.InitialiseMap();
                this.ViewModel.GridView = Routes;
                value.RefreshCommandExecute();

            }
        }
        public XServerMapPane()
        {
            InitializeComponent();
        }

        private void InputBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs a plate-number search on every key release in the input box.
            ViewModel.FindPlateNumber();
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Paired with the removal on deactivation so the handler stays attached only while the
            // pane is active.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }
    }
}
