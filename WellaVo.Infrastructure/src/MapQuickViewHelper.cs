/*
 * Fills quick-view and service-provider items with telemetry values read from a MapAssetItem, then
 * has each item apply its settings to the new value. The refresh methods walk the lists held by a
 * MapQuickView and choose a getter by each item's provider enum; GetServiceValue dispatches in the
 * same way. Each getter maps a service-name constant to one field of the asset's Data and returns
 * it as a string, or null when there is nothing to show. Values are always written before
 * ApplySettings is called, because colors and display text are derived from the value.
 */
namespace WellaVo.Infrastructure
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using Data.Models;
    using WellaVo.Resources;

    /// <summary>
    /// Holds no state: every member is static and works only on its arguments, so the same quick
    /// view can be refreshed again whenever new asset data arrives.
    /// </summary>
    public class MapQuickViewHelper
    {
        public static void RefreshQuickViewData(MapQuickView mapQuickView, MapAssetItem mapAssetItem)
        {
            // A null quick view makes the call a no-op. A null mapAssetItem is still accepted;
            // every getter then returns null, which clears the values.
            if (mapQuickView == null)
            {
                return;
            }

            // Every quick-view item is refreshed here, selected or not, unlike the static
            // ApplySettings at the end of this class, which touches only selected items.
            foreach (var mapQuickViewItem in mapQuickView.QuickViewItemsList)
            {
                // The getter is chosen by the item's provider. None leaves ServiceValue as it was,
                // and so does any enum value that has no case here.
                switch (mapQuickViewItem.ServiceProvider)
                {
                    case TelematicsEnumServiceEnum.Styletronic:
                        mapQuickViewItem.ServiceValue = GetStyletronicServiceValue(mapQuickViewItem.ServiceName, mapAssetItem);
                        break;
                    case TelematicsEnumServiceEnum.TransAM:
                        mapQuickViewItem.ServiceValue = GetTransAMServiceValue(mapQuickViewItem.ServiceName, mapAssetItem);
                        break;
                    case TelematicsEnumServiceEnum.DTCO:
                        mapQuickViewItem.ServiceValue = GetDTCOServiceValue(mapQuickViewItem.ServiceName, mapAssetItem);
                        break;
                    case TelematicsEnumServiceEnum.FMS:
                        mapQuickViewItem.ServiceValue = GetFmsServiceValue(mapQuickViewItem.ServiceName, mapAssetItem);
                        break;
                    case TelematicsEnumServiceEnum.None:
                        break;
                }
                // Runs for every item, None included, and only after the value has been written,
                // so color and display text follow the new value.
                mapQuickViewItem.ApplySettings();
            }
        }

        public static void RefreshServicesData(MapQuickView mapQuickView, MapAssetItem mapAssetItem)
        {
            if (mapQuickView == null)
            {
                return;
            }

            // Only providers with IsVisible set are refreshed. Hidden providers keep their
            // previous values until they become visible and this method runs again.
            var visibleServiceProviders = mapQuickView.ServiceProviderItems.Where(x => x.IsVisible);
            foreach (var serviceProviderItem in visibleServiceProviders)
            {
                RefreshServices(serviceProviderItem, mapAssetItem);
            }
        }

        public static void SetServicesColor(Brush color, MapQuickView mapQuickView)
        {
            // If either argument is null, no color is changed.
            if (color == null || mapQuickView == null)
            {
                return;
            }

            var visibleServiceProviders = mapQuickView.ServiceProviderItems.Where(x => x.IsVisible);
            foreach (var serviceProviderItem in visibleServiceProviders)
            {
                // The color goes to every service of a visible provider, whether or not the
                // service is selected in that provider.
                foreach (var service in serviceProviderItem.ServicesList)
                {
                    service.Color = color;
                }
            }
        }

        public static void RefreshServices(ServiceProviderItemsList serviceProviderItems, MapAssetItem mapAssetItem)
        {
            if (serviceProviderItems == null)
            {
                return;
            }

            // Only TransAM providers show the RSSI, sensor-battery and checkbox elements. The flag
            // is computed once per provider and applied to each of its services.
            var showSensorBattery = serviceProviderItems.ServiceProvider == TelematicsEnumServiceEnum.TransAM;
            foreach (var serviceProviderItem in serviceProviderItems.ServicesList)
            {
                // With a null asset, the plate, entry time, RSSI and sensor battery become null,
                // and the getters also return null for the value.
                serviceProviderItem.PlateNo = mapAssetItem?.PlateNo;
                serviceProviderItem.EntryTime = mapAssetItem?.EntryTime;
                serviceProviderItem.ServiceValue = GetServiceValue(serviceProviderItem.ServiceName, mapAssetItem, serviceProviderItems.ServiceProvider);
                // The linked quick-view item receives the same value, so both views show the same
                // data; its settings are not reapplied here.
                serviceProviderItem.QuickViewItem.ServiceValue = serviceProviderItem.ServiceValue;
                serviceProviderItem.RSSICarrier = mapAssetItem?.Data?.TransAmV3;
                serviceProviderItem.SensorBattery = mapAssetItem?.Data?.TransAmV9SensorBattery;
                serviceProviderItem.RSSICarrierVisible = showSensorBattery;
                serviceProviderItem.BatteryInfoVisible = showSensorBattery;
                serviceProviderItem.CheckboxesVisible = showSensorBattery;
                // The percentage and the two icon paths are derived from the SensorBattery and
                // RSSICarrier values assigned just above, so these calls must stay after those
                // assignments.
                serviceProviderItem.BatteryPercentage = ServiceProviderItem.CalculateBatteryPercentage(serviceProviderItem.SensorBattery);
                serviceProviderItem.SetRSSICarrierPath(serviceProviderItem.RSSICarrier);
                serviceProviderItem.SetSensorBatteryPath(serviceProviderItem.SensorBattery);

                // Applied last, once every data field of the service is in place.
                serviceProviderItem.ApplySettings();
            }
        }

        public static string GetServiceValue(string serviceName, MapAssetItem mapAssetItem, TelematicsEnumServiceEnum provider)
        {
            // Uses the same provider-to-getter mapping as RefreshQuickViewData. None and any
            // unlisted provider return null.
            switch (provider)
            {
                case TelematicsEnumServiceEnum.None:
                    return null;
                case TelematicsEnumServiceEnum.TransAM:
                    return GetTransAMServiceValue(serviceName, mapAssetItem);
                case TelematicsEnumServiceEnum.DTCO:
                    return GetDTCOServiceValue(serviceName, mapAssetItem);
                case TelematicsEnumServiceEnum.FMS:
                    return GetFmsServiceValue(serviceName, mapAssetItem);
                case TelematicsEnumServiceEnum.Styletronic:
                    return GetStyletronicServiceValue(serviceName, mapAssetItem);
                default:
                    return null;
            }
        }

        public static string GetTransAMServiceValue(string serviceName, MapAssetItem mapAssetItem)
        {
            // With a null asset, every service name yields null.
            if (mapAssetItem == null)
            {
                return null;
            }

            // Only Battery, UsedSatellites, Temperature, SensorBattery and RejoinBackoff produce a
            // value. The other listed names and any unknown name return null.
            switch (serviceName)
            {
                case TelematicsEnumTransAM.Zigbee:
                    return null;
                case TelematicsEnumTransAM.Battery:

                    if (mapAssetItem?.Data?.TransAmVehicleBattery != null)
                    {
                        // The vehicle battery is read through the nullable's Value and formatted
                        // with the invariant culture, so a reading of 12.6 becomes "12.6".
                        return mapAssetItem?.Data?.TransAmVehicleBattery.Value.ToString(CultureInfo.InvariantCulture);
                    }
                    return null;
                case TelematicsEnumTransAM.Wifi:
                    return null;
                case TelematicsEnumTransAM.Voltage:
                    return null;
                case TelematicsEnumTransAM.GSM:
                    return null;
                case TelematicsEnumTransAM.Gps:
                    return null;
                case TelematicsEnumTransAM.Bluetooth:
                    return null;
                case TelematicsEnumTransAM.Gas:
                    return null;
                case TelematicsEnumTransAM.Clutch:
                    return null;
                case TelematicsEnumTransAM.Break:
                    return null;
                case TelematicsEnumTransAM.Engine:
                    return null;
                case TelematicsEnumTransAM.UsedSatellites:
                    // Culture-dependent ToString for the whole count; the decimal values below use
                    // invariant culture so ServiceItem can parse them back as numbers.
                    return mapAssetItem.Data?.TransAmUsedSatellites.ToString();
                case TelematicsEnumTransAM.Temperature:
                    // A temperature of 21.5 gives "21.5" even under a culture that writes "21,5".
                    // When Data is null, the conditional returns null before any field is read;
                    // the same holds for the next two cases.
                    return mapAssetItem.Data == null ? null : Convert.ToString(mapAssetItem.Data.TransAmV8Temperature, CultureInfo.InvariantCulture);
                case TelematicsEnumTransAM.SensorBattery:
                    return mapAssetItem.Data == null ? null : Convert.ToString(mapAssetItem.Data.TransAmV9SensorBattery, CultureInfo.InvariantCulture);
                case TelematicsEnumTransAM.RejoinBackoff:
                    return mapAssetItem.Data == null ? null : Convert.ToString(mapAssetItem.Data.TransAmV7, CultureInfo.InvariantCulture);
                default:
                    return null;
            }
        }

        public static string GetStyletronicServiceValue(string serviceName, MapAssetItem mapAssetItem)
        {
            if (mapAssetItem == null)
            {
                return null;
            }

            // Status and both driver names are passed through as stored. Altitude and Online go
            // through ToString under the current culture. When Data is null, the null-conditional
            // operator makes every case return null.
            switch (serviceName)
            {
                case TelematicsEnumStyletronic.Status:

                    return mapAssetItem.Data?.TelematicsStatus;
                case TelematicsEnumStyletronic.Altitude:
                    return mapAssetItem.Data?.TelematicsAltitude.ToString();
                case TelematicsEnumStyletronic.Online:
                    return mapAssetItem.Data?.Online.ToString();
                case TelematicsEnumStyletronic.Driver1Name:
                    return mapAssetItem.Data?.Driver1Name;
                case TelematicsEnumStyletronic.Driver2Name:
                    return mapAssetItem.Data?.Driver2Name;
                default:
                    return null;
            }
        }

        public static string GetFmsServiceValue(string serviceName, MapAssetItem mapAssetItem)
        {
            if (mapAssetItem == null)
            {
                return null;
            }

            // Each FMS name maps to one numeric field, formatted with the current culture's
            // ToString. RPM reads the engine speed and Mileage reads the vehicle kilometres. When
            // Data is null, the result is null.
            switch (serviceName)
            {
                case TelematicsEnumFMS.FuelUsed:
                    return mapAssetItem.Data?.FmsFuelUsed.ToString();
                case TelematicsEnumFMS.FuelLevel:
                    return mapAssetItem.Data?.FmsFuelLevel.ToString();
                case TelematicsEnumFMS.AxleWeight1:
                    return mapAssetItem.Data?.FmsAxleWeight1.ToString();
                case TelematicsEnumFMS.AxleWeight2:
                    return mapAssetItem.Data?.FmsAxleWeight2.ToString();
                case TelematicsEnumFMS.RPM:
                    return mapAssetItem.Data?.FMSEngineSpeed.ToString();
                case TelematicsEnumFMS.Mileage:
                    return mapAssetItem.Data?.FMSVehicleKM.ToString();
                case TelematicsEnumFMS.EngineHour:
                    return mapAssetItem.Data?.FMSEngineHours.ToString();
                default:
                    return null;
            }
        }

        public static string GetDTCOServiceValue(string serviceName, MapAssetItem mapAssetItem)
        {
            if (mapAssetItem == null)
            {
                return null;
            }

            // Card IDs, the VIN and the driver states are strings returned unchanged. Only
            // StatusDriver is converted, through ToString.
            switch (serviceName)
            {
                case TelematicsEnumDTCO.Driver1CardId:
                    return mapAssetItem.Data?.DtcoDriver1;
                case TelematicsEnumDTCO.Driver2CardId:
                    return mapAssetItem.Data?.DTCODriver2;
                case TelematicsEnumDTCO.Vin:
                    return mapAssetItem.Data?.VIN;
                case TelematicsEnumDTCO.Driver1States:
                    return mapAssetItem.Data?.DtcoDriver1States;
                case TelematicsEnumDTCO.Driver2States:
                    return mapAssetItem.Data?.DtcoDriver2States;
                case TelematicsEnumDTCO.StatusDriver:
                    return mapAssetItem.Data?.DtcoWorkStates.ToString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reapplies settings to the values already present without fetching new ones. It covers
        /// only quick-view items selected for the quick view and, within visible providers, only
        /// services selected in their provider.
        /// </summary>
        public static void ApplySettings(MapQuickView mapQuickView)
        {
            if (mapQuickView == null)
            {
                return;
            }

            foreach (var mapQuickViewItem in mapQuickView.QuickViewItemsList.Where(x => x.IsSelectedInQuickView))
            {
                mapQuickViewItem.ApplySettings();
            }

            var visibleServiceProviders = mapQuickView.ServiceProviderItems.Where(x => x.IsVisible);
            foreach (var serviceProviderItem in visibleServiceProviders)
            {
                foreach (var service in serviceProviderItem.ServicesList.Where(x => x.IsSelectedInServiceProvider))
                {
                    service.ApplySettings();
                }
            }
        }
    }
}
