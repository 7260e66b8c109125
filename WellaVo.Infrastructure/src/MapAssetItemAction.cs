/*
 * Builds the list of map items for every location record that matches the chosen provider flags.
 * It loads vehicle details and location rows from the database and picks a position for each row.
 * It then either updates and reuses the existing item with the same plate id, or creates a new one
 * through the factory. Reused and new items both get their error list and satellite state
 * refreshed. New items are always reverse geocoded, reused ones only after a move.
 */
using WellaVo.Data.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.Controls.Map.Layers;

namespace WellaVo.Infrastructure
{
    public static class MapAssetItemAction
    {
        /// <summary>
        /// Rows are reused or created in database order. When oldItems is given, rows with no plate
        /// id or no position are left out of the result.
        /// </summary>
        public static List<MapAssetItem> FilterMapCommand(TelematicsProvider provider, ZoomRange zoomRagne, ICommand buttonCommand, ObservableCollection<MapAssetItem> oldItems)
        {
            MapAction mapServices = new MapAction();

            List<VehicleDetail> vehicles;
            List<LocationDataInfo> locationData = new List<LocationDataInfo>();
            List<MapAssetItem> resultItems = new List<MapAssetItem>();
            ServicesList servicesList = new ServicesList();
            // Vehicles and location rows are both read before the context is disposed. The rest of
            // the method works on these in-memory lists.
            using (var ctx = new WellaVoDbContext())
            {
                ctx.VehicleDetail.Load();
                vehicles = ctx.VehicleDetail.Local.ToList();
                locationData = GetData(provider, ctx);
            }
            foreach (var locationDataInfo in locationData)
            {
                // Telematics coordinates come first and cash desk coordinates are the fallback.
                // When the TransAm flag is set, TransAm coordinates override both.
                Location? location = null;
                if (locationDataInfo.TelematicsLatitude != null)
                {
                    if (locationDataInfo.TelematicsLongitude != null)
                    {
                        location = new Location(locationDataInfo.TelematicsLatitude.Value, locationDataInfo.TelematicsLongitude.Value);
                    }
                }
                if (location == null)
                {
                    if (locationDataInfo.CashDeskLatitude != null)
                    {
                        if (locationDataInfo.CashDeskLongitude != null)
                        {
                            location = new Location(locationDataInfo.CashDeskLatitude.Value, locationDataInfo.CashDeskLongitude.Value);
                        }
                    }
                }
                if ((provider & TelematicsProvider.TransAm) == TelematicsProvider.TransAm)
                {
                    if (locationDataInfo.TransAmLatitude != null)
                    {
                        if (locationDataInfo.TransAmLongitude != null)
                        {
                            location = new Location(locationDataInfo.TransAmLatitude.Value, locationDataInfo.TransAmLongitude.Value);
                        }
                    }
                }

                if (oldItems != null)
                {
                    if (locationDataInfo.PlateNumberId != null && location != null)
                    {
                        var existingMapItem = oldItems.FirstOrDefault(x => x?.Data.PlateNumberId == locationDataInfo.PlateNumberId && locationDataInfo.PlateNumberId != null);

                        if (existingMapItem != null)
                        {
                            // Both coordinates must change. Moving from (10,20) to (10,21) changes
                            // only longitude and triggers no reverse geocoding.
                            bool isReverseLocationServiceNeeded = location.Value.Latitude != existingMapItem.Location.Latitude && location.Value.Longitude != existingMapItem.Location.Longitude;
                            // Runs after the comparison because it updates the item from the new
                            // record.
                            existingMapItem.CopyLocationDataInfo(locationDataInfo, vehicles);
                            resultItems.Add(existingMapItem);

                            if (isReverseLocationServiceNeeded)
                            {
                                mapServices.ReverseGeocodeAddress(existingMapItem);
                            }
                            servicesList.SetErrors(existingMapItem);
                            existingMapItem.ChangeGpsSatellites();
                        }
                        else
                        {
                            CreateMapAssetItem(resultItems, buttonCommand, vehicles, locationDataInfo, mapServices, servicesList);
                        }
                    }
                }
                else
                {
                    // Without old items the plate id isn't required, only a position.
                    if (location != null)
                    {
                        CreateMapAssetItem(resultItems, buttonCommand, vehicles, locationDataInfo, mapServices, servicesList);
                    }
                }
            }
            return resultItems;
        }

        private static List<LocationDataInfo> GetData(TelematicsProvider provider, WellaVoDbContext context)
        {
            List<LocationDataInfo> resultItems = new List<LocationDataInfo>();
            // None returns an empty list without querying.
            if (provider == TelematicsProvider.None) return resultItems;
            StringBuilder sb = new StringBuilder("select * from LocationDataInfo where ");
            // Each set flag adds one OR clause. Provider 8 and 2 are the column values used for
            // Idem and Styletronic here.
            if ((provider & TelematicsProvider.Cashdesk) == TelematicsProvider.Cashdesk)
            {
                sb.Append("(CashDeskId is not null) OR ");
            }
            if ((provider & TelematicsProvider.Idem) == TelematicsProvider.Idem)
            {
                sb.Append("(Provider = 8 and TelematicsDeviceId is not null) OR ");
            }
            if ((provider & TelematicsProvider.Styletronic) == TelematicsProvider.Styletronic)
            {
                sb.Append("(Provider = 2 and TelematicsDeviceId is not null) OR ");
            }

            if ((provider & TelematicsProvider.TransAm) == TelematicsProvider.TransAm)
            {
                sb.Append("(TransAmId is not null) OR ");
            }

            // Strips the trailing " OR ". For example, "(CashDeskId is not null) OR " becomes
            // "(CashDeskId is not null)". Trimming stops at the closing parenthesis of the last
            // clause.
            string sqlQuery = sb.ToString().TrimEnd(new char[] { ' ', 'R', 'O' });

            resultItems = context.Database.SqlQuery<LocationDataInfo>(sqlQuery).ToList();

            return resultItems;
        }

        private static void CreateMapAssetItem(List<MapAssetItem> mapItems, ICommand buttonCommand, List<VehicleDetail> vehicles, LocationDataInfo locationDataInfo, MapAction mapServices, ServicesList servicesList)
        {
            // The factory picks the item type for the record. The item is filled and wired before
            // being added, then geocoded, given errors and satellite state.
            MapAssetItem mapAssetItem = MapItemFactory.CreateMapItem(locationDataInfo);
            mapAssetItem.CopyLocationDataInfo(locationDataInfo, vehicles);
            mapAssetItem.ButtonClickCommand = buttonCommand;
            mapItems.Add(mapAssetItem);
            mapServices.ReverseGeocodeAddress(mapAssetItem);
            servicesList.SetErrors(mapAssetItem);
            mapAssetItem.ChangeGpsSatellites();
        }

      
    }
}
