/*
 * A single shared document pane whose behaviour comes from its imported view model, which is
 * loaded as soon as it is assigned. Activating the pane starts the view model's timer.
 * Deactivating stops the timer and saves the map center and hidden map items. Pressing on the map
 * hides the popup, and checking a hot spot hides it for the company of that spot's map item.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace WellaVo.ServicesDone
{
    [Export("DeviceLocationPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DeviceLocationPane : DocumentPaneBase
    {
        public DeviceLocationPane()
        {
            InitializeComponent();
        }

        #region viewModel

        [Import]
        public DeviceLocationPaneViewModel ViewModel
        {
            get { return DataContext as DeviceLocationPaneViewModel; }
            set
            {
                DataContext = value;
                // The getter reads DataContext back, so the assignment above must come first or
                // the previous view model would be loaded.
                ViewModel.LoadViewModel();
            }
        }

        #endregion

        #region event

        private void OnDeactivate(object sender, EventArgs e)
        {
            ViewModel.StopTimer();
            ViewModel.SaveCenterMap();
            ViewModel.SaveHiddenMapItem();
        }

        private void OnActivate(object sender, EventArgs e)
        {
            ViewModel.StartTimer();
        }

        private void Map_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.HidePoup();
        }

        private void PART_HotSpot_Checked(object sender, RoutedEventArgs e)
        {
            // A hot spot whose data context is not a MapItem is ignored.
            var item = ((ToggleButton)sender).DataContext as MapItem;
            if (item == null)
                return;
            ViewModel.HidePoup(item.CompanyId);
        }
        #endregion

    }
}
