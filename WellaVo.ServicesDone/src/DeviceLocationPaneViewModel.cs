/*
 * A shared, exported view model for a map pane that shows active companies at their
 * primary-address coordinates, plus one item per device location record, all in the Devices
 * collection. The constructor reads the refresh interval and default centre from Setup rows, lets
 * a centre saved in the PropertyStore override that default, and prepares a DispatcherTimer that
 * runs only after StartTimer is called. LoadViewModel must run before anything that touches
 * elementsVisibility, because it creates that dictionary and then loads, filters and refreshes the
 * items. elementsVisibility (company id to shown flag) is the state that outlives each rebuild of
 * Devices: hide actions, filter dialogs and saved filters write into it, and LoadDevices and
 * LoadVisibility copy it back onto the map items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Data.Entity;
using System.Windows;
using System.Windows.Threading;

using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using WellaVo.Infrastructure.Persistence;
using System.Collections.ObjectModel;
using WellaVo.Data.Models;
using Telerik.Windows.Controls.Map;
using System.Globalization;


namespace WellaVo.ServicesDone
{
    /* DeviceLocationPaneViewModel */
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class DeviceLocationPaneViewModel : PaneViewModelBase
    {
        #region construction
        /// <summary>
        /// Fallback refresh interval in minutes, used when the Setup value does not parse as an
        /// integer.
        /// </summary>
        private const int TimeInterval = 5;
        /// <summary>
        /// PropertyStore node names under which hidden company ids are saved per role;
        /// ShowFilterForm also compares against CareGiverNodeName to pick the caregiver dialog
        /// mode.
        /// </summary>
        public const string CareRecipinetNodeName = "FilteredCareRecipients";
        public const string CareGiverNodeName = "FilteredCareGivers";

        [ImportingConstructor]
        public DeviceLocationPaneViewModel()
        {
            AllFilter = false;
            FilterCareGiversCommand = new DelegateCommand(OnFilterCareGiversCommand);
            FilterCareRecipientCommand = new DelegateCommand(OnFilterCareRecipientCommand);

            CareRecipientPositionCommand = new DelegateCommand<object>(OnCareRecipientPositionCommand);
            Center = new Location();

            int timeRunInterval = 0;
            using (WellaVoDbContext context = new WellaVoDbContext())
            {                
                // The interval is stored as text and later read as whole minutes, e.g. "3" gives a
                // three-minute tick and "abc" falls back to 5.
                var _timeRunInterval = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DeviceLocation.TimerRunInterval") == 0).Value;
                // The default centre is stored as "latitude;longitude"; empty entries are dropped,
                // so "12.5;;40.1" still yields two parts.
                string [] defaultMapCenter = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DeviceLocation.DefaultMapCenter") == 0).Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                double latitude = 0;
                double longitude = 0;

                if (!int.TryParse(_timeRunInterval, out timeRunInterval))
                {
                    timeRunInterval = TimeInterval;
                }

                // Only exactly two parts are used; otherwise the centre stays at 0,0. Parsing uses
                // the invariant culture, so '.' is the decimal separator whatever the UI culture,
                // and a failed parse leaves that coordinate at 0.
                if(defaultMapCenter.Length==2)
                {
                    double.TryParse(defaultMapCenter[0], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out latitude);
                    double.TryParse(defaultMapCenter[1], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture, out longitude);
                }

                Center = new Location(latitude, longitude);
            }
            // Runs after the Setup default is applied so that a centre saved earlier replaces it.
            LoadCenterMap();

            refreshDataTimer = new DispatcherTimer();
            refreshDataTimer.Tick += OnElapsedTime;
            // TimeSpan(hours, minutes, seconds), so timeRunInterval is taken as minutes.
            refreshDataTimer.Interval = new TimeSpan(0, timeRunInterval, 0);
            refreshDataTimer.Tag = Guid.NewGuid().ToString();

        }
        #endregion

        #region Properties

        private DispatcherTimer refreshDataTimer;

        /// <summary>
        /// Company id to visibility flag. It is null until LoadViewModel creates it and survives
        /// every rebuild of Devices, so hidden companies stay hidden after each timer refresh.
        /// </summary>
        private Dictionary<int, bool> elementsVisibility;

        private ObservableCollection<MapItem> devices;
        public ObservableCollection<MapItem> Devices
        {
            get { return devices; }
            set
            {
                if (object.Equals(devices, value))
                {
                    return;
                }

                devices = value;
                OnPropertyChanged(nameof(Devices));
            }
        }

        private DelegateCommand<object> careRecipientPositionCommand;
        public DelegateCommand<object> CareRecipientPositionCommand
        {
            get { return careRecipientPositionCommand; }
            set
            {
                if (object.Equals(careRecipientPositionCommand, value))
                {
                    return;
                }

                careRecipientPositionCommand = value;
                this.OnPropertyChanged(nameof(CareRecipientPositionCommand));
            }
        }

        private Location center;
        public Location Center
        {
            get { return center; }
            set
            {
                if (object.Equals(center, value))
                {
                    return;
                }

                center = value;
                this.OnPropertyChanged(nameof(Center));
            }
        }
        #endregion

        public void StopTimer()
        {
            refreshDataTimer.Stop();
        }

        public void StartTimer()
        {
            refreshDataTimer.Start();
        }

        public override void LoadViewModel()
        {
            // Must be created before LoadDevices, which reads and fills it.
            this.elementsVisibility = new Dictionary<int, bool>();

            this.LoadDevices();
            this.FilterAtStart();
            this.LoadVisibility();

            // Runs one refresh at once so the out-of-date flags are set without waiting for the
            // first tick; this rebuilds Devices a second time.
            this.OnElapsedTime(null, EventArgs.Empty);
            this.OnPropertyChanged(() => this.Devices);
        }

        /// <summary>
        /// Save map center into the property store
        /// </summary>
        public void SaveCenterMap()
        {
            // The store is named after the assembly, so every instance in this assembly shares one
            // saved centre.
            PropertyStore store = new PropertyStore(this.GetType().Assembly.GetName().Name);
            MapCenter mapCenter = new MapCenter()
            {
                Latitude = Center.Latitude,
                Longitude = Center.Longitude
            };

            store.SaveObject(mapCenter);
        }

        public void LoadCenterMap()
        {
            PropertyStore store = new PropertyStore(this.GetType().Assembly.GetName().Name);
            MapCenter mapCenter = new MapCenter();

            store.LoadObject(mapCenter);
            // A zero in either coordinate is treated as "nothing saved", and the current centre is
            // kept.
            if (mapCenter.Latitude != 0 && mapCenter.Longitude != 0)
            {
                Center = new Location(mapCenter.Latitude, mapCenter.Longitude);
            }
            // Raised even when Center did not change, so the map re-reads it.
            this.OnPropertyChanged(() => Center);
        }

        public void HidePoup()
        {
            foreach (var item in Devices)
            {
                item.IsPopupShown = false;
            }
        }

        /// <summary>
        /// Closes popups of every item except those of the given company, so the chosen company's
        /// popup may stay open.
        /// </summary>
        public void HidePoup(int companyId)
        {
            foreach (var item in Devices)
            {
                if (item.CompanyId != companyId)
                {
                    item.IsPopupShown = false;
                }
            }
        }

        public void HideElement(MapItem mapItem)
        {
            // The flag is also recorded per company so it survives the next reload; it is
            // persisted only when SaveHiddenMapItem runs.
            mapItem.IsVisible = false;
            this.elementsVisibility[mapItem.CompanyId] = false;
        }

        /// <summary>
        /// Save hidden Map items into the Property store
        /// </summary>
        public void SaveHiddenMapItem()
        {
            PropertyStore store = new PropertyStore(this.GetType().Assembly.GetName().Name);
            // Hidden ids are saved separately by role. A hidden item that is neither caregiver nor
            // recipient is written to neither node.
            List<int> hidedCompanyIds = Devices.Where(n => n.IsVisible == false && n.IsCareGiver == true).Select(n => n.CompanyId).ToList();

            store.SaveLocationsFilter(hidedCompanyIds, DeviceLocationPaneViewModel.CareGiverNodeName);

            hidedCompanyIds = Devices.Where(n => n.IsVisible == false && n.IsCareRecipient == true).Select(n => n.CompanyId).ToList();

            store.SaveLocationsFilter(hidedCompanyIds, DeviceLocationPaneViewModel.CareRecipinetNodeName);

        }

        private void FilterAtStart()
        {
            PropertyStore store = new PropertyStore(this.GetType().Assembly.GetName().Name);

            var hidedCareGiversCompanyIds = store.LoadLocationsFilter(CareGiverNodeName);
            var hidedCareRecipientCompanyIds = store.LoadLocationsFilter(CareRecipinetNodeName);

            // Both saved lists are merged, so a company id found under either node is hidden
            // whatever role its item has.
            hidedCareGiversCompanyIds.AddRange(hidedCareRecipientCompanyIds);

            foreach (MapItem item in Devices)
            {
                if (hidedCareGiversCompanyIds.Count != 0 && hidedCareGiversCompanyIds.Contains(item.CompanyId))
                {
                    // The chained assignment hides the item and records false for its company in
                    // one step.
                    this.elementsVisibility[item.CompanyId] = item.IsVisible = false;
                }
            }

            this.OnPropertyChanged(() => this.Devices);
        }

        /// <summary>
        /// Adds a true flag for companies not seen before, and copies the stored flag onto items
        /// whose company is already known.
        /// </summary>
        private void LoadVisibility()
        {
            foreach (MapItem item in Devices)
            {
                if (!elementsVisibility.ContainsKey(item.CompanyId))
                {
                    elementsVisibility.Add(item.CompanyId, true);
                }
                else
                {
                    item.IsVisible = elementsVisibility[item.CompanyId];
                }
            }
            this.OnPropertyChanged(() => this.Devices);
        }

        private void LoadDevices()
        {
            // Each query is loaded into the context's local cache first; the loops below then
            // match rows in memory through the Local collections.
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                context.DeviceLocationDetail.Load();
                // Keeps active companies that are care recipients or have neither role; active
                // caregivers appear only through their device location records.
                context.Company.Where(x => (x.IsCareRecipient || (!x.IsCareRecipient && !x.IsCareGiver)) && x.IsActive).Load();
                // Only current primary addresses (no ThruDate) are loaded, so a company without
                // one is not placed on the map.
                context.CompanyAddress.Where(x => x.ThruDate == null && x.IsPrimaryAddress == true).Load();
                // Logos are file-cabinet rows whose table name is "company", compared
                // case-insensitively, and are matched to an item by its ResourceGuid.
                context.FilecabinetUsage.Where(x => string.Compare("company", x.TableName, true) == 0).Load();
                context.CompanyContact.Where(x => x.IsMainContact).Load();
                // A new collection on each call makes the Devices setter raise a change, so item
                // state not kept in elementsVisibility, such as open popups, is lost on every
                // refresh.
                Devices = new ObservableCollection<MapItem>();

                foreach (var company in context.Company.Local)
                {
                    var address = context.CompanyAddress.Local.FirstOrDefault(x => x.CompanyId == company.Id);

                    // A company needs both coordinates on its primary address; otherwise it is
                    // skipped.
                    if (address != null && address.Latitude.HasValue && address.Longitude.HasValue)
                    {
                        var contact = context.CompanyContact.Local.FirstOrDefault(x => x.CompanyId == company.Id);
                        Location loc = new Location(Convert.ToDouble(address.Latitude), Convert.ToDouble(address.Longitude));
                        MapItem mapItem = new MapItem(company, contact, address, loc);

                        var logo = context.FilecabinetUsage.Local.FirstOrDefault(x => x.TableGuid == mapItem.ResourceGuid);
                        if (logo != null)
                        {
                            mapItem.Logo = logo.Resource;
                        }

                        // Company items and device items with the same company id share one flag,
                        // so hiding one hides the other after the next reload.
                        if (!elementsVisibility.ContainsKey(mapItem.CompanyId))
                        {
                            elementsVisibility.Add(mapItem.CompanyId, true);
                        }
                        else
                        {
                            mapItem.IsVisible = elementsVisibility[mapItem.CompanyId];
                        }

                        Devices.Add(mapItem);
                    }
                }

                // Every device location record becomes a map item, even when no address or contact
                // is found for its company.
                foreach (var device in context.DeviceLocationDetail.Local)
                {
                    var contact = context.CompanyContact.Local.FirstOrDefault(x => x.CompanyId == device.CompanyId);
                    var address = context.CompanyAddress.Local.FirstOrDefault(x => x.ThruDate == null && x.CompanyId == device.CompanyId && x.IsPrimaryAddress == true);
                    MapItem mapItem = new MapItem(device, address, contact, true);

                    if (address != null)
                    {
                        mapItem.Address = address.Address;
                    }

                    var logo = context.FilecabinetUsage.Local.FirstOrDefault(x => x.TableGuid == mapItem.ResourceGuid);
                    if (logo != null)
                    {
                        mapItem.Logo = logo.Resource;
                    }

                    if (!elementsVisibility.ContainsKey(device.CompanyId))
                    {
                        elementsVisibility.Add(device.CompanyId, true);
                    }
                    else
                    {
                        mapItem.IsVisible = elementsVisibility[device.CompanyId];
                    }

                    Devices.Add(mapItem);
                }
            }

            this.OnPropertyChanged(() => this.Devices);
        }

        /* Handle the timer elapsed event. */
        private void OnElapsedTime(object sender, EventArgs e)
        {
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                context.DeviceLocationDetail.Load();
                context.Setup.Load();
                // "DeviceLocation.Time" is the age in minutes after which a caregiver position
                // counts as stale.
                var time = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DeviceLocation.Time") == 0);
                var distance = context.Setup.FirstOrDefault(x => string.Compare(x.Name, "DeviceLocation.Distance") == 0);

                int _time = 1;
                double _distance = 0;

                // int.TryParse writes 0 to _time when parsing fails, replacing the initial 1.
                int.TryParse(time.Value, out _time);

                double.TryParse(distance.Value, out _distance);

                // Devices is rebuilt from the database on every tick, so the flags below are
                // computed on fresh items.
                this.LoadDevices();

                foreach (var item in Devices.Where(n => n.IsCareGiver))
                {
                    // Caregiver items are expected to carry an EntryTime; reading Value throws
                    // when it is null.
                    var diff = DateTime.Now - item.EntryTime.Value;

                    // Worked example: with Time "10", an entry from 12 minutes ago gives 12 > 10,
                    // so the item is flagged out of date; one from 8 minutes ago is not.
                    item.LocationDataOutOfDate = diff.TotalMinutes > _time;
                }

                this.OnPropertyChanged(() => this.Devices);
            }
        }

        private void OnFilterCareGiversCommand()
        {
            var items = new ObservableCollection<ListItem>();
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                // Only active, available caregivers are listed in the filter dialog.
                context.Company.Where(x => x.IsActive && x.IsCareGiver && x.IsAvailable).Load();

                foreach (var c in context.Company.Local)
                {
                    var listItem = new ListItem(c);
                    // Companies not yet on the map keep the ListItem's own default check state.
                    if (elementsVisibility.ContainsKey(listItem.CompanyId))
                    {
                        listItem.IsChecked = elementsVisibility[listItem.CompanyId];
                    }

                    items.Add(listItem);
                }
            }

            ShowFilterForm(items, CareGiverNodeName);
        }

        private void OnCareRecipientPositionCommand(object currentElement)
        {
            // Ignores the call unless the argument is a map item that names a care recipient.
            if (!(currentElement is MapItem careGiver) || !careGiver.CareRecipientId.HasValue)
            {
                return;
            }

            careGiver.IsPopupShown = false;
            // Only the first item with the recipient's company id is shown and centred on.
            MapItem item = Devices.FirstOrDefault(x => x.CompanyId == careGiver.CareRecipientId);

            if (item == null)
            {
                return;
            }

            item.IsVisible = true;
            // Forces the recipient visible so the map does not centre on a hidden item; this is
            // not persisted until SaveHiddenMapItem.
            this.elementsVisibility[item.CompanyId] = true;

            Center = item.Location;

            this.OnPropertyChanged(() => Center);
        }

        private void OnFilterCareRecipientCommand()
        {
            var items = new ObservableCollection<ListItem>();
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                // Unlike the caregiver list, availability is not checked here.
                context.Company.Where(x => x.IsActive && x.IsCareRecipient).Load();

                foreach (var c in context.Company.Local)
                {
                    var listItem = new ListItem(c);
                    if (elementsVisibility.ContainsKey(listItem.CompanyId))
                    {
                        listItem.IsChecked = elementsVisibility[listItem.CompanyId];
                    }

                    items.Add(listItem);
                }
            }

            ShowFilterForm(items, CareRecipinetNodeName);
        }

        private void ShowFilterForm(ObservableCollection<ListItem> items, string nodeName)
        {
            // The form and its view model are created through assembly-qualified names built with
            // nameof, e.g. "WellaVo.ServicesDone.DeviceLocationFilterForm, WellaVo.ServicesDone",
            // and used as dynamic, so their members are resolved only at run time.
            dynamic locationFilter = Activator.CreateInstance(Type.GetType(nameof(WellaVo) + "." + nameof(ServicesDone) + "." + nameof(DeviceLocationFilterForm) + ", " + nameof(WellaVo) + "." + nameof(ServicesDone)));
            dynamic viewModel = Activator.CreateInstance(Type.GetType(nameof(WellaVo) + "." + nameof(ServicesDone) + "." + nameof(DeviceLocationFilterFormViewModel) + ", " + nameof(WellaVo) + "." + nameof(ServicesDone)));
            bool careGivers = String.Compare(nodeName, CareGiverNodeName, true) == 0;

            // The dialog is owned by the application's first window.
            locationFilter.Owner = Application.Current.Windows[0];
            locationFilter.ViewModel = viewModel;
            viewModel.NodeName = nodeName;
            locationFilter.ViewModel.InitModel(items, careGivers);
            locationFilter.ShowDialog();

            // A null or false result means the dialog was cancelled, and visibility is left
            // unchanged.
            if (locationFilter.DialogResult != null && (bool)locationFilter.DialogResult != false)
            {
                List<int> uncheckedItems = locationFilter.ViewModel.GetUnChecked();
                List<int> checkedItems = locationFilter.ViewModel.GetSelectedItem();

                // Only companies that have an item in Devices are updated; ids listed in the
                // dialog but absent from the map are ignored.
                foreach (var companyId in uncheckedItems)
                {
                    var item = Devices.FirstOrDefault(x => x.CompanyId == companyId);

                    if (item != null)
                    {
                        elementsVisibility[item.CompanyId] = false;
                    }
                }
                // Checked ids are applied after unchecked ones, so an id present in both lists
                // ends up visible.
                foreach (var companyId in checkedItems)
                {
                    var item = Devices.FirstOrDefault(x => x.CompanyId == companyId);

                    if (item != null)
                    {
                        elementsVisibility[item.CompanyId] = true;
                    }
                }
                // Pushes the updated flags onto the current items; the choice is saved only when
                // SaveHiddenMapItem runs.
                LoadVisibility();
            }
        }
    }
}
