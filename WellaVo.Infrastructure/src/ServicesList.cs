/*
 * Builds a catalogue of service entries for each provider, keyed by provider name: TransAM,
 * Styletronic, FMS and DTCO. Each entry gets a quick-view item and a setting, both looked up from
 * one freshly initialized TelematicsSeriviceExtension. InitData rebuilds this catalogue and then
 * marks entries as selected from a MapQuickView. SetErrors walks the catalogue and reads the value
 * of each error-type service from a map item through MapQuickViewHelper. It keeps the critical
 * values as MapErrorItem entries and shows one of them per call, moving to the next one on each
 * later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace WellaVo.Infrastructure
{
    public class ServicesList
    {
        #region fields

        /// <summary>
        /// These strings are the keys of Services and must equal the provider names used in
        /// InitData (the enum's ToString and ServiceProviderName), because the dictionary indexer
        /// throws KeyNotFoundException for a key it lacks.
        /// </summary>
        private const string TransAM = "TransAM";
        private const string Styletronic = "Styletronic";
        private const string Fms = "FMS";
        private const string Dtco = "DTCO";
        private const string Idem = "Idem";

        #endregion fields

        #region properties

        /// <summary>
        /// Maps a provider name to its service entries in the order InitializeServices adds them;
        /// it starts as an empty dictionary, so it is not null after construction.
        /// </summary>
        public Dictionary<string, List<ServiceProviderItem>> Services { get; set; } = new Dictionary<string, List<ServiceProviderItem>>();

        #endregion properties

        #region constructors

        /// <summary>
        /// Builds the catalogue and applies the quick view's selections in one step, by calling
        /// InitData.
        /// </summary>
        public ServicesList(MapQuickView quickView)
        {
            InitData(quickView);
        }

        /// <summary>
        /// Builds the catalogue only, without applying any selection from a quick view.
        /// </summary>
        public ServicesList()
        {
            InitializeServices();
        }

        #endregion constructors

        #region public methods

        /// <summary>
        /// Rebuilds the catalogue first, so selection flags are set on fresh entries rather than on
        /// entries left from an earlier call.
        /// </summary>
        public void InitData(MapQuickView quickView)
        {
            // InitializeServices adds each provider with Dictionary.Add, which throws
            // ArgumentException on an existing key; so this runs once per instance, as the
            // quickView constructor does.
            InitializeServices();
            // The provider enum's name picks the list, and the first entry whose name equals the
            // item's service name is flagged; string.Compare here is case-sensitive and
            // culture-aware.
            foreach (var item in quickView.QuickViewItemsList)
            {
                // A provider with no list in Services, such as one whose name matches none of the
                // four built here, makes this indexer throw.
                foreach (var s in Services[item.ServiceProvider.ToString()])
                {
                    if (string.Compare(s.ServiceName, item.ServiceName) == 0)
                    {
                        // Only sets the flag to true and stops at the first match, so any later
                        // entry with the same name in that list is not flagged.
                        s.QuickViewItem.IsSelectedInQuickView = true;
                        break;
                    }
                }
            }

            // Provider-side selection: every catalogue entry whose name appears in the provider's
            // ServicesList is flagged, using ordinal, case-sensitive string.Equals.
            foreach (var item in quickView.ServiceProviderItems)
            {
                foreach (var sItem in Services[item.ServiceProviderName])
                {
                    if (item.ServicesList.Any(x => x.ServiceName.Equals(sItem.ServiceName)))
                    {
                        sItem.IsSelectedInServiceProvider = true;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the map item's error list from current values, then picks which error to show
        /// and sets the icon color.
        /// </summary>
        public void SetErrors(MapAssetItem mapItem)
        {
            // Cleared first so errors from an earlier call don't pile up; every error below is
            // added again from the current values.
            mapItem.Errors.Clear();
            // Each provider key is handled by its own case; a key without a case adds no errors.
            foreach (var si in Services)
            {
                // A continue inside these cases skips to the next provider key of the foreach,
                // because continue applies to the loop and not to the switch.
                switch (si.Key)
                {
                    case TransAM:
                    {
                        // TransAM values are not read for Styletronic or Idem map items.
                        if(mapItem is StyletronicMapItem || mapItem is IdemMapItem)
                        {
                            continue;
                        }

                        // Only entries whose AdditionalSetting exists and has type Error are
                        // checked; entries without an AdditionalSetting never produce an error.
                        var additionalSettingItems = Services[TransAM].Where(x => x.AdditionalSetting != null 
                                && x.AdditionalSetting.Type == AdditionalSettingType.Error).ToList();
                        foreach (var item in additionalSettingItems)
                        {
                            // The service value is read from the map item by service name and
                            // passed on as a string.
                            var serviceValue = MapQuickViewHelper.GetTransAMServiceValue(item.ServiceName, mapItem);
                            // The returned tuple holds the brush in Item1 and the critical flag in
                            // Item2; only a critical value becomes an error, and that brush
                            // becomes its color.
                            var brushAndCritical = item.GetBrushAndCriticalByValue(serviceValue);
                            if (brushAndCritical.Item2)
                            {
                                AddError(mapItem, item, TelematicsEnumServiceEnum.TransAM, brushAndCritical.Item1, serviceValue);
                            }
                        }

                        break;
                    }
                    case Styletronic:
                    {
                        // Styletronic values are not read for TransAm or Idem map items.
                        if(mapItem is TransAmMapItem || mapItem is IdemMapItem)
                        {
                            continue;
                        }

                        var additionalSettingItems = Services[Styletronic].Where(x => x.AdditionalSetting != null
                                && x.AdditionalSetting.Type == AdditionalSettingType.Error).ToList();
                        foreach (var item in additionalSettingItems)
                        {
                            var serviceValue = MapQuickViewHelper.GetStyletronicServiceValue(item.ServiceName, mapItem);
                            var brushAndCritical = item.GetBrushAndCriticalByValue(serviceValue);
                            if (brushAndCritical.Item2)
                            {
                                AddError(mapItem, item, TelematicsEnumServiceEnum.Styletronic, brushAndCritical.Item1, serviceValue);
                            }
                        }

                            break;
                    }
                    // DTCO and FMS have no map-item type check, so they are checked for every kind
                    // of map item.
                    case Dtco:
                    {
                        var additionalSettingItems = Services[Dtco].Where(x => x.AdditionalSetting != null
                                && x.AdditionalSetting.Type == AdditionalSettingType.Error).ToList();
                        foreach (var item in additionalSettingItems)
                        {
                            var serviceValue = MapQuickViewHelper.GetDTCOServiceValue(item.ServiceName, mapItem);
                            var brushAndCritical = item.GetBrushAndCriticalByValue(serviceValue);
                            if (brushAndCritical.Item2)
                            {
                                AddError(mapItem, item, TelematicsEnumServiceEnum.DTCO, brushAndCritical.Item1, serviceValue);
                            }
                        }

                            break;
                    }
                    case Fms:
                    {
                        var additionalSettingItems = Services[Fms].Where(x => x.AdditionalSetting != null
                                && x.AdditionalSetting.Type == AdditionalSettingType.Error).ToList();
                        foreach (var item in additionalSettingItems)
                        {
                            var serviceValue = MapQuickViewHelper.GetFmsServiceValue(item.ServiceName, mapItem);
                            var brushAndCritical = item.GetBrushAndCriticalByValue(serviceValue);
                            if (brushAndCritical.Item2)
                            {
                                AddError(mapItem, item, TelematicsEnumServiceEnum.FMS, brushAndCritical.Item1, serviceValue);
                            }
                        }

                        break;
                    }
                }
            }

            // Shows one error per call and cycles through the list on later calls.
            if (mapItem.Errors != null && mapItem.Errors.Count > 0)
            {
                // Wraps the index to the start when it points past the last error. Example: with 3
                // errors and ErrorIndex 3, 2 < 3 resets it to 0. A list that shrank from 5 errors
                // to 2 while the index was 4 also resets.
                if (mapItem.Errors.Count - 1 < mapItem.ErrorIndex)
                {
                    mapItem.ErrorIndex = 0;
                }

                // Example: with 3 errors, successive calls show Errors[0], Errors[1], Errors[2],
                // then wrap back to Errors[0].
                mapItem.Error = mapItem.Errors[mapItem.ErrorIndex];
                mapItem.HasError = true;
                // The cast with as yields null if the resource is not a SolidColorBrush.
                mapItem.IconColorBrush = Application.Current.Resources["ErrorBrush"] as SolidColorBrush;
                // Advanced after display so the next call shows the following error.
                mapItem.ErrorIndex++;
            }
            else
            {
                // With no errors, the color is recomputed from the date and radial brush.
                mapItem.ChangeColorByDate();
                mapItem.ChangeRadialBrush();
                mapItem.HasError = false;
            }
        }

        #endregion public methods

        /// <summary>
        /// Fills Services with 15 TransAM entries, 5 Styletronic, 7 FMS and 6 DTCO entries. The
        /// order of the Add calls is the order of the entries in each list.
        /// </summary>
        private void InitializeServices()
        {
            // One extension instance serves every lookup below; Initialize is called before the
            // first CreateQuickViewItem or FindServiceSetting call.
            var telematicsSeriviceExtension = new TelematicsSeriviceExtension();
            telematicsSeriviceExtension.Initialize();

            List<ServiceProviderItem> TransAM_List = new List<ServiceProviderItem>();
            // Each ServiceName is the same string used to look up its quick-view item and setting.
            // InitData matches it against quick-view and provider names, and SetErrors passes it
            // to the MapQuickViewHelper getters. Renaming an entry therefore changes all of these
            // lookups.
            TransAM_List.Add(new ServiceProviderItem
            {
                ServiceName = "Zigbee",                
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Zigbee", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Zigbee")
            });

            TransAM_List.Add(new ServiceProviderItem
            {
                ServiceName = "Battery",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Battery", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Battery")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Wifi",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Wifi", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Wifi")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Voltage",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Voltage", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Voltage")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "GSM",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "GSM", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "GSM")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Gps",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Gps", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Gps")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Bluetooth",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Bluetooth", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Bluetooth")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Gas",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Gas", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Gas")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Clutch",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Clutch", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Clutch")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Break",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Break", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Break")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Engine",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Engine", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Engine")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "UsedSatellites",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "UsedSatellites", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "UsedSatellites")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Temperature",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "Temperature", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "Temperature")
            });

            TransAM_List.Add(new ServiceProviderItem
            {
                ServiceName = "SensorBattery",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "SensorBattery", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "SensorBattery")
            });

            TransAM_List.Add(new ServiceProviderItem()
            {
                ServiceName = "RejoinBackoff",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(TransAM, "RejoinBackoff", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(TransAM, "RejoinBackoff")
            });

            // Dictionary.Add stores the finished list under its provider key; this is the call
            // that throws if the key is already present.
            Services.Add(TransAM, TransAM_List);

            // Styletronic entries; SetErrors reads them through GetStyletronicServiceValue.
            List<ServiceProviderItem> Styletronic_List = new List<ServiceProviderItem>();
            Styletronic_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Status",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Styletronic, "Status", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Styletronic, "Status")
            });

            Styletronic_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Online",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Styletronic, "Online", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Styletronic, "Online")
            });

            Styletronic_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Altitude",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Styletronic, "Altitude", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Styletronic, "Altitude")
            });

            Styletronic_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Driver1Name",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Styletronic, "Driver1Name", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Styletronic, "Driver1Name")
            });

            Styletronic_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Driver2Name",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Styletronic, "Driver2Name", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Styletronic, "Driver2Name")
            });

            Services.Add(Styletronic, Styletronic_List);

            // FMS entries; SetErrors reads them through GetFmsServiceValue.
            List<ServiceProviderItem> Fms_List = new List<ServiceProviderItem>();
            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "EngineHour",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "EngineHour", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "EngineHour")
            });

            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Mileage",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "Mileage", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "Mileage")
            });

            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "RPM",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "RPM", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "RPM")
            });

            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "FuelUsed",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "FuelUsed", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "FuelUsed")
            });

            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "FuelLevel",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "FuelLevel", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "FuelLevel")
            });

            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "AxleWeight1",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "AxleWeight1", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "AxleWeight1")
            });

            Fms_List.Add(new ServiceProviderItem()
            {
                ServiceName = "AxleWeight2",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Fms, "AxleWeight2", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Fms, "AxleWeight2")
            });

            Services.Add(Fms, Fms_List);

            // DTCO entries; SetErrors reads them through GetDTCOServiceValue.
            List<ServiceProviderItem> Dtco_List = new List<ServiceProviderItem>();

            Dtco_List.Add(new ServiceProviderItem()
            {
                ServiceName = "StatusDriver",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Dtco, "StatusDriver", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Dtco, "StatusDriver")
            });

            Dtco_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Driver1CardId",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Dtco, "Driver1CardId", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Dtco, "Driver1CardId")
            });

            Dtco_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Driver2CardId",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Dtco, "Driver2CardId", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Dtco, "Driver2CardId")
            });

            Dtco_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Vin",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Dtco, "Vin", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Dtco, "Vin")
            });

            Dtco_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Driver1States",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Dtco, "Driver1States", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Dtco, "Driver1States")
            });

            Dtco_List.Add(new ServiceProviderItem()
            {
                ServiceName = "Driver2States",
                QuickViewItem = QuickViewItem.CreateQuickViewItem(Dtco, "Driver2States", telematicsSeriviceExtension),
                Setting = telematicsSeriviceExtension.FindServiceSetting(Dtco, "Driver2States")
            });

            // No list is added for the Idem key, so Services ends with four providers.
            Services.Add(Dtco, Dtco_List);

        }

        /// <summary>
        /// Builds one MapErrorItem from the entry's display data and the value that made it
        /// critical, and appends it to the map item's errors.
        /// </summary>
        private void AddError(MapAssetItem mapItem, 
            ServiceProviderItem serviceItem, 
            TelematicsEnumServiceEnum provider, 
            SolidColorBrush colorBrush, 
            string serviceValue)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the item is
            // already added when SetErrors counts the errors afterwards.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var iconGeometry = Icon.GetGeometryByServiceName(serviceItem.IconResourceName, false);

                // DisplayValue takes the entry's FormattedValue, while ServiceText formats the
                // value passed in, giving the form "text: formatted value".
                mapItem.Errors.Add(new MapErrorItem
                {
                    ServiceName = serviceItem.ServiceText,
                    Icon = iconGeometry,
                    DisplayValue = serviceItem.FormattedValue,
                    ErrorColor = colorBrush,
                    Provider = provider,
                    Maximum = serviceItem.ProgressBarMax,
                    Minimum = serviceItem.ProgressBarMin,
                    NumberValue = serviceItem.NumberValue,
                    ServiceText = $"{serviceItem.ServiceText}: {serviceItem.GetFormattedValue(serviceValue)}"
                });
            });
        }
    }
}
