/*
 * Edits one CompanyAddress in a dialog and exposes its fields as bindable properties that write
 * straight into EditObject, then refresh the matching validity flag and any command that depends
 * on it. InitModel must run first: it takes a CompanyAddress from Parameters[0] as
 * shippingAddress, loads the countries, creates every command and the MapAction. Geocoding sends a
 * text query built from the address fields, and reverse geocoding sends the stored coordinates.
 * Both end in MapAction_MapActionFinish, which applies one result directly or lets the user pick
 * among several, through SetAddressFromResponse. SaveChanges only adds EditObject to, or removes
 * it from, the shared DbContext set, and the room commands open nested forms on that same context.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls.Map;
using System.Text;
using System.Collections.Generic;
using System.Data.Entity;
using System.Runtime;
using WellaVo.Data;
using System.Globalization;

namespace WellaVo.MasterData
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so each dialog gets its own
    /// EditObject and command state.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyAddressFormViewModel : FormViewModelBase<CompanyAddress>
    {
        /// <summary>
        /// Stays null until InitMapProvider runs at the end of InitModel, so neither geocoding
        /// command may execute before that.
        /// </summary>
        private MapAction mapAction;

        public string Culture
        {
            get
            {
                return CultureInfo.CurrentCulture.Name;
            }
        }

        #region ViewModel properties

        public string AddressString
        {
            get { return EditObject.Address; }
            // The ordinal check skips redundant writes and notifications. GeocodingCommand is null
            // before InitModel, so this setter, like those of City and CountryId, must only be
            // used after InitModel.
            set
            {
                if (String.Equals(AddressString, value, StringComparison.Ordinal))
                {
                    return;
                }
                EditObject.Address = value;
                OnPropertyChanged(() => IsAddressValid);
                GeocodingCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("AddressString");
            }
        }

        public string City
        {
            get { return EditObject.City; }
            set
            {
                if (String.Equals(City, value, StringComparison.Ordinal))
                {
                    return;
                }
                EditObject.City = value;
                OnPropertyChanged(() => IsCityValid);
                GeocodingCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("City");
            }
        }

        public string Name
        {
            get { return EditObject.Name; }
            set
            {
                if (String.Equals(Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                EditObject.Name = value;
                OnPropertyChanged(() => IsNameValid);
                OnPropertyChanged("Name");
            }
        }

        public int? CountryId
        {
            get { return EditObject.CountryId; }
            // Re-selecting the same id returns early without touching Country.
            set
            {
                if (Nullable<int>.Equals(CountryId, value))
                {
                    return;
                }
                // A cleared selection is stored as 0, which IsCountryIdValid rejects, and
                // EditObject.Country is then left unchanged. A value not found in Countries sets
                // Country to null.
                EditObject.CountryId = value.HasValue ? value.Value : 0;
                if (value.HasValue)
                    EditObject.Country = Countries.FirstOrDefault(x => x.Id == value);
                OnPropertyChanged(() => IsCountryIdValid);
                GeocodingCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("CountryId");
            }
        }

        public decimal? Latitude
        {
            get { return EditObject.Latitude; }
            // Reverse geocoding needs both coordinates, so its availability is re-evaluated on
            // every change here and in Longitude.
            set
            {
                if (Nullable<decimal>.Equals(Latitude, value))
                {
                    return;
                }
                EditObject.Latitude = value;
                ReverseGeocodingCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("Latitude");
            }
        }

        public decimal? Longitude
        {
            get { return EditObject.Longitude; }
            set
            {
                if (Nullable<decimal>.Equals(Longitude, value))
                {
                    return;
                }
                EditObject.Longitude = value;
                ReverseGeocodingCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("Longitude");
            }
        }

        #region Validation Properties

        /// <summary>
        /// Uses IsNullOrWhiteSpace, so an address of "  " is invalid, while City and Name use
        /// IsNullOrEmpty and accept "  ".
        /// </summary>
        public bool IsAddressValid { get { return !String.IsNullOrWhiteSpace(EditObject.Address); } }

        public bool IsCountryIdValid { get { return EditObject.CountryId > 0; } }

        public bool IsCityValid { get { return !String.IsNullOrEmpty(EditObject.City); } }

        public bool IsNameValid { get { return !String.IsNullOrEmpty(EditObject.Name); } }

        #endregion

        /// <summary>
        /// Geocoding can only run while this is null or empty, and InitModel sets it to empty.
        /// </summary>
        private string geocoding;
        public string Geocoding
        {
            get { return geocoding; }
            set
            {
                if (String.Equals(geocoding, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref geocoding, value, "Geocoding");
                GeocodingCommand.RaiseCanExecuteChanged();
                ReverseGeocodingCommand.RaiseCanExecuteChanged();
            }
        }

        private ObservableCollection<Country> countries;
        /// <summary>
        /// Holds DbContext.Country.Local after InitModel, so countries that the context tracks and
        /// this list are the same objects.
        /// </summary>
        public ObservableCollection<Country> Countries
        {
            get { return countries; }
            set
            {
                if (Equals(countries, value))
                {
                    return;
                }
                countries = value;
                OnPropertyChanged("Countries");
            }
        }

        private DelegateCommand coordinatesChangedCommand;
        public DelegateCommand CoordinatesChangedCommand
        {
            get { return coordinatesChangedCommand; }
            set
            {
                if (Equals(coordinatesChangedCommand, value))
                {
                    return;
                }
                coordinatesChangedCommand = value;
                OnPropertyChanged("CoordinatesChangedCommand");
            }
        }

        private DelegateCommand geocodingCommand;
        public DelegateCommand GeocodingCommand
        {
            get { return geocodingCommand; }
            set
            {
                if (Equals(geocodingCommand, value))
                {
                    return;
                }
                geocodingCommand = value;
                OnPropertyChanged("GeocodingCommand");
            }
        }

        private DelegateCommand reverseGeocodingCommand;
        public DelegateCommand ReverseGeocodingCommand
        {
            get { return reverseGeocodingCommand; }
            set
            {
                if (Equals(reverseGeocodingCommand, value))
                {
                    return;
                }
                reverseGeocodingCommand = value;
                OnPropertyChanged("ReverseGeocodingCommand");
            }
        }

        private DelegateCommand updateCompanyAddressRoomCommand;
        public DelegateCommand UpdateCompanyAddressRoomCommand
        {
            get { return updateCompanyAddressRoomCommand; }
            set
            {
                if (Equals(updateCompanyAddressRoomCommand, value))
                {
                    return;
                }
                updateCompanyAddressRoomCommand = value;
                OnPropertyChanged("UpdateCompanyAddressRoomCommand");
            }
        }

        private DelegateCommand deleteCompanyAddressRoomCommand;
        public DelegateCommand DeleteCompanyAddressRoomCommand
        {
            get { return deleteCompanyAddressRoomCommand; }
            set
            {
                if (Equals(deleteCompanyAddressRoomCommand, value))
                {
                    return;
                }
                deleteCompanyAddressRoomCommand = value;
                OnPropertyChanged("DeleteCompanyAddressRoomCommand");
            }
        }

        private DelegateCommand addCompanyAddressRoomCommand;
        public DelegateCommand AddCompanyAddressRoomCommand
        {
            get { return addCompanyAddressRoomCommand; }
            set
            {
                if (Equals(addCompanyAddressRoomCommand, value))
                {
                    return;
                }
                addCompanyAddressRoomCommand = value;
                OnPropertyChanged("AddCompanyAddressRoomCommand");
            }
        }

        /// <summary>
        /// Set to true when a geocoding request starts and cleared only by
        /// MapAction_MapActionFinish.
        /// </summary>
        private bool isBusy;
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                if (isBusy == value)
                {
                    return;
                }
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        private bool isShippingAddress;
        /// <summary>
        /// The getter reads EditObject, but the setter compares against the backing field, which
        /// InitModel syncs from EditObject first.
        /// </summary>
        public bool IsShippingAddress
        {
            get { return EditObject.IsShippingAddress; }
            set
            {
                if (isShippingAddress == value)
                {
                    return;
                }
                SetProperty(ref isShippingAddress, value, "IsShippingAddress");
                EditObject.IsShippingAddress = value;
                // When this form edits a different address, that address gets the opposite flag.
                // Checking the box here sets shippingAddress.IsShippingAddress to false, and
                // clearing it sets that one to true.
                if (shippingAddress != null && EditObject != shippingAddress)
                {
                    shippingAddress.IsShippingAddress = !value;
                }
            }
        }

        private CompanyAddress shippingAddress;

        private CompanyAddressRoom selectedCompanyAddressRoom;
        public CompanyAddressRoom SelectedCompanyAddressRoom
        {
            get { return selectedCompanyAddressRoom; }
            set
            {
                if (Equals(selectedCompanyAddressRoom, value))
                {
                    return;
                }
                SetProperty(ref selectedCompanyAddressRoom, value, "SelectedCompanyAddressRoom");
                UpdateCompanyAddressRoomCommand.RaiseCanExecuteChanged();
                DeleteCompanyAddressRoomCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Overriden methids

        /// <summary>
        /// DialogResult is set before the read-only check, so a read-only dialog still reports true
        /// but stages nothing. For Update nothing is needed here, because the setters already wrote
        /// into EditObject.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;

            if (IsReadOnly)
            {
                return;
            }

            if (DataAction == DataAction.Create)
            {
                DbContext.CompanyAddress.Add(EditObject);
            }

            if (DataAction == DataAction.Delete)
            {
                DbContext.CompanyAddress.Remove(EditObject);
            }
        }

        /// <summary>
        /// IsShippingAddress is synced before shippingAddress is assigned, so this initial sync
        /// never flips the other address's flag.
        /// </summary>
        public override void InitModel()
        {
            IsShippingAddress = EditObject.IsShippingAddress;
            shippingAddress = (CompanyAddress)Parameters[0];

            // Load runs the query so the countries are tracked, and the next line then takes the
            // context's Local collection rather than a separate list.
            DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).Load();
            Countries = DbContext.Country.Local;

            // The commands are created here. Any property setter that raises CanExecuteChanged
            // would meet a null command before this point.
            GeocodingCommand = new DelegateCommand(OnGeocodingCommand, CanExeuteGeocodingCommand);
            ReverseGeocodingCommand = new DelegateCommand(OnReverseGeocodingCommand, CanExeuteReverseGeocodingCommand);
            UpdateCompanyAddressRoomCommand = new DelegateCommand(OnUpdateCompanyAddressRoomCommand, () => SelectedCompanyAddressRoom != null);
            DeleteCompanyAddressRoomCommand = new DelegateCommand(OnDeleteCompanyAddressRoomCommand, () => SelectedCompanyAddressRoom != null);
            AddCompanyAddressRoomCommand = new DelegateCommand(OnAddCompanyAddressRoomCommand);
            CoordinatesChangedCommand = new DelegateCommand(OnCoordinatesChangedCommand);

            IsDetail = true;
            DialogResult = false;

            Geocoding = string.Empty;
            InitMapProvider();
        }

        /// <summary>
        /// Uses Entity Framework entity validation. The "InvalidData" alert is closed before it is
        /// shown again, so a repeated failure replaces the earlier notice.
        /// </summary>
        protected override bool IsModelValid()
        {
            var isValid = DbContext.Entry(EditObject).GetValidationResult().IsValid;
            if (!isValid)
            {
                var message = GetNotificationErrorMessage();

                NotificationService.CloseAlert("InvalidData");
                NotificationService.ShowNotification(message, "NotificationInvalidData", "InvalidData");
                return false;
            }

            return true;
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// A failed geocode shows the error. For Geocode and ReverseGeocode, zero results change
        /// nothing, one result is applied directly, and more than one opens a chooser. IsBusy is
        /// reset afterwards for every action type.
        /// </summary>
        private void MapAction_MapActionFinish(object sender, MapActionEventArgs e)
        {
            switch (e.MapActionType)
            {
                case MapActionTypeEnum.FailGeocode:
                    Infrastructure.MessageService.MessageService.ShowErrorBox(e.Error);
                    break;
                case MapActionTypeEnum.Geocode:
                case MapActionTypeEnum.ReverseGeocode:
                    if (e.GeocodeResults.Count > 0)
                    {
                        if (e.GeocodeResults.Count > 1)
                        {
                            // The chooser receives the full result list as its parameter, and
                            // cancelling it leaves the form unchanged.
                            var form = new FormController<ApiAddress, CompanyAddressChooseForm>(new ApiAddress(), DataAction.Create, DbContext, e.GeocodeResults);
                            if (form.ShowDialog())
                            {
                                SetAddressFromResponse(form.FormReturnValue as ApiAddress, e.MapActionType);
                            }
                        }
                        else
                        {
                            var response = e.GeocodeResults[0];
                            SetAddressFromResponse(response, e.MapActionType);
                        }
                    }
                    break;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Requires an empty Geocoding and valid address, city and country. A zip code is optional.
        /// </summary>
        private bool CanExeuteGeocodingCommand()
        {
            return string.IsNullOrEmpty(Geocoding) && IsAddressValid && IsCityValid && IsCountryIdValid;
        }

        private bool CanExeuteReverseGeocodingCommand()
        {
            // Returns false while EditObject is null instead of throwing.
            return EditObject == null ? false : EditObject.Latitude.HasValue && EditObject.Longitude.HasValue;
        }

        /// <summary>
        /// Builds the query as "address, city, country name[, zip]". Address "Main 1", City "X",
        /// country "Y" and zip "1000" give "Main 1, X, Y, 1000", and a blank zip drops the last
        /// part. EditObject.Country must be set, which the CountryId setter does. The result comes
        /// back through MapActionFinish.
        /// </summary>
        private void OnGeocodingCommand()
        {
            IsBusy = true;
            var sb = new StringBuilder();
            sb.Append(EditObject.Address);
            sb.Append(", ");
            sb.Append(EditObject.City);
            sb.Append(", ");
            sb.Append(EditObject.Country.Name);
            if (!string.IsNullOrWhiteSpace(EditObject.Zipcode))
            {
                sb.Append(", ");
                sb.Append(EditObject.Zipcode);
            }

            mapAction.GeocodeAddress(sb.ToString(), LocationWayTypeEnum.Default);
        }

        private void OnReverseGeocodingCommand()
        {
            IsBusy = true;

            // If either coordinate is missing, no request is sent and IsBusy stays true, because
            // only MapAction_MapActionFinish clears it.
            if (EditObject.Latitude.HasValue && EditObject.Longitude.HasValue)
            {
                // Location takes doubles, so the stored decimals are converted.
                var location = new Location((double)EditObject.Latitude.Value, (double)EditObject.Longitude.Value);
                mapAction.ReverseGeocodeAddress(location, LocationWayTypeEnum.Default);
            }
        }

        /// <summary>
        /// Coordinates are only overwritten for a forward geocode, so a reverse geocode keeps the
        /// coordinates the user entered. Address and City are always overwritten by the response,
        /// and Zipcode only when the response has a non-blank one.
        /// </summary>
        private void SetAddressFromResponse(ApiAddress response, MapActionTypeEnum mapActionType)
        {
            if (mapActionType == MapActionTypeEnum.Geocode)
            {
                Latitude = Convert.ToDecimal(response.Latitude);
                Longitude = Convert.ToDecimal(response.Longitude);
                ReverseGeocodingCommand.RaiseCanExecuteChanged();
            }

            AddressString = response.Address;

            var country = response.Country;
            // Matches the response country case-insensitively against Name, Code, BgName, DeName
            // or IVR. The first match in Countries order wins, and with no match the current
            // country stays.
            Country searchedCountry = Countries.ToList().Find(x => (string.Compare(x.Name, country, true) == 0) || (string.Compare(x.Code, country, true) == 0) || (string.Compare(x.BgName, country, true) == 0) || (string.Compare(x.DeName, country, true) == 0) || (string.Compare(x.IVR, country, true) == 0));
            if (searchedCountry != null)
            {
                EditObject.Country = searchedCountry;
                CountryId = searchedCountry.Id;
                // The CountryId setter returns early when the id is unchanged, so the view is
                // notified explicitly. The same is done for AddressString and City at the end.
                OnPropertyChanged(() => CountryId);
            }
            City = response.City;

            if (!String.IsNullOrWhiteSpace(response.Zipcode))
            {
                EditObject.Zipcode = response.Zipcode;
            }

            OnPropertyChanged(() => AddressString);
            OnPropertyChanged(() => City);
        }

        void InitMapProvider()
        {
            mapAction = new MapAction();
            // Every geocoding result of this form is delivered through this single subscription.
            mapAction.MapActionFinish += MapAction_MapActionFinish;
        }

        private void OnAddCompanyAddressRoomCommand()
        {
            // Opens the room form in create mode, passing 0 where the other room commands pass the
            // selected room. EditObject is passed as the owning address, and the dialog shares
            // this DbContext.
            var form = new FormController<CompanyAddressRoom, CompanyAddressRoomForm>(0, DataAction.Create, DbContext, EditObject);
            form.ShowDialog();
        }

        private void OnUpdateCompanyAddressRoomCommand()
        {
            var form = new FormController<CompanyAddressRoom, CompanyAddressRoomForm>(SelectedCompanyAddressRoom, DataAction.Update, DbContext, EditObject);
            form.ShowDialog();
        }

        private void OnDeleteCompanyAddressRoomCommand()
        {
            // A delete also goes through the room form with DataAction.Delete rather than removing
            // the room here.
            var form = new FormController<CompanyAddressRoom, CompanyAddressRoomForm>(SelectedCompanyAddressRoom, DataAction.Delete, DbContext, EditObject);
            form.ShowDialog();
        }

        /// <summary>
        /// Only re-evaluates whether reverse geocoding may run, for coordinate changes the view
        /// reports through this command.
        /// </summary>
        private void OnCoordinatesChangedCommand()
        {
            ReverseGeocodingCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
