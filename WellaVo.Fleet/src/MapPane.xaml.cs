/*
 * Hosts a Telerik RadMap as a shared document pane and wires it to its imported view model. When
 * the view model is assigned, the pane hands it the map, its layers and the grid, loads settings
 * and providers, and, if no map items exist yet, queues a background dispatcher job that filters
 * the items and refreshes search and the information layer. Activation subscribes the view model's
 * reload handlers and loads it, and deactivation unsubscribes them and saves the quick view. Map
 * input clears the selection, fetches items while none are loaded, and zooms into clicked
 * clusters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition; // Export
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using WellaVo.Infrastructure;
using System.Windows.Threading;
using WellaVo.Data.Models;
using System.Collections.ObjectModel;
using System.Windows.Automation;
using System.Linq;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo.Fleet
{
    [Export("MapPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MapPane : DocumentPaneBase
    {
        public MapPane()
        {
            InitializeComponent();
        }

        [Import]
        public MapPaneViewModel ViewModel
        {
            set
            {
                DataContext = value;
                // The getter reads DataContext, so DataContext must be assigned first or ViewModel
                // would be null here.
                ViewModel.GridView = GridView;

                SetData(value);
            }
            get
            {
                return DataContext as MapPaneViewModel;
            }
        }

        private void SetData(MapPaneViewModel viewModel)
        {
            viewModel.LocationSelected = true;
            viewModel.RadMap = radMap;
            viewModel.RouteLayer = RouteLayer;
            viewModel.HistoryLayer = HistoryLayer;
            viewModel.InformationLayer = informationLayer;

            radMap.Provider = viewModel.Provider;

            viewModel.LoadSettings();
            viewModel.ClearRoutePanels();
            viewModel.InitMapProviders();
            // The initial load runs only when the collection is empty, deferred at Background
            // priority so it runs after pending higher-priority dispatcher work.
            if (viewModel.MapItems.Count < 1)
            {
                Application.Current.Dispatcher.BeginInvoke(
                new System.Action(() =>
                {
                    try
                    {
                        List<MapAssetItem> filteredMapItems = null;
                        viewModel.ReceivingData = true;

                        filteredMapItems = MapAssetItemAction.FilterMapCommand(TelematicsProvider.Omnitracs, MapPaneViewModel.ZoomRange, viewModel.MapItemClickCommand, viewModel.MapItems);
                        // MapItems is replaced by a new collection built from the filtered list
                        // rather than edited in place.
                        viewModel.MapItems = new ObservableCollection<MapAssetItem>(filteredMapItems);

                        this.Dispatcher.Invoke(new System.Action(() =>
                        {
                            viewModel.SeedSearchMapItems();
                            informationLayer.ResetItems(true);
                        }));
                    }
                    catch (Exception ex)
                    {
                        // An error is shown when none has been recorded yet or when its type name
                        // matches the last recorded one; an exception of a different type is
                        // neither stored nor shown.
                        if (viewModel.LastException == null || string.Compare(ex.GetType().Name, viewModel.LastException.GetType().Name) == 0)
                        {
                            viewModel.LastException = ex;
                            this.Dispatcher.Invoke(new System.Action(() =>
                            {
                                MessageService.ShowErrorBox(ex);
                            }));
                        }
                    }
                    finally
                    {
                        // Runs even when filtering throws, so ReceivingData is reset on every
                        // path.
                        viewModel.ReceivingData = false;
                    }
                }), DispatcherPriority.Background);
            }
        }

        private void RadTabControl_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // DataContext yields null until a view model is assigned, so a selection change before
            // then is ignored.
            if(ViewModel == null)
            {
                return;
            }

            ViewModel.ClearRoutePanels();
        }

        private void RadMap_CenterChanged(object sender, EventArgs e)
        {
            // Items are fetched on a centre change only while none are loaded.
            if(ViewModel.MapItems.Count > 0)
            {
                return;
            }

            ViewModel.GetMapItems();
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Handlers are added on every activation and removed on deactivation; without that
            // pairing, repeated activations would stack duplicate subscriptions.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.ReloadMap.reloadMapEvent += ViewModel.MapEventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            ViewModel.FirstTime = false;
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
            ViewModel.ReloadMap.reloadMapEvent -= ViewModel.MapEventHandler;
            ViewModel.SaveQuickView();
        }

        private void RadMap_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if(ViewModel.CanClearSelection)
            {
                ViewModel.ClearMapSelection();
            }
        }

        private void ClutsterItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int zoomStep = 3;

            if(sender is FrameworkElement)
            {
                //se toma la posicion del item en el mapa y se hace zoom hacia esta posicion
                var clusterData = (sender as FrameworkElement).DataContext as ClusterData;

                if(clusterData != null)
                {
                    // The zoom rises by three steps, capped at 20: level 18 gives 21, which is
                    // clamped to 20, while level 10 gives 13.
                    int zoomTo = radMap.ZoomLevel + zoomStep;

                    if(zoomTo > 20)
                    {
                        radMap.ZoomLevel = 20;
                    }
                    else
                    {
                        radMap.ZoomLevel = zoomTo;
                    }

                    // The map is then centred on the clicked cluster's location.
                    radMap.Center = clusterData.Location;
                }
            }
        }
    }
}
