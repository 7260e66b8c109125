/*
 * Represents one vehicle or cash desk marker on a Telerik map as a Prism bindable model. The full
 * constructor copies identifiers, position and heading from a LocationDataInfo, routes the
 * supplied field list into the info property that matches VehicleType, and turns on at most one of
 * four mutually exclusive selection flags. Every property raises PropertyChanged only when its
 * value changes. Icon geometry, transform and brushes are assigned only by UpdateImage, which
 * reads DriverStatus and ToggleButton, so those two should hold their final values before it runs.
 * SetDriverStatus appends a localized status row to a non-empty CashDeskInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public class MapItem : BindableBase
    {
        private const string Offline = "Offline";
        private const string Available = "Available";
        private const string Busy = "Busy";
        private const string Break = "Break";
        private const string Selected = "Selected";

        public MapItem()
        {

        }

        /// <summary>
        /// Fills the item from a location record plus caller-supplied display data; vehivleInfo is
        /// stored in only one of TruckInfo, TrailerInfo or CarInfo depending on vehicleType.
        /// </summary>
        public MapItem(LocationDataInfo dataInfo, Location location, string caption, string info, ZoomRange zoomRange, VehicleCategoryEnum vehicleType, List<FieldItem> vehivleInfo, List<FieldItem> cashDeskInfo)
        {
            this.Provider = dataInfo.Provider ?? default(TelematicsProvider);
            // A missing plate number id becomes 0 here, while PlateNumberId below keeps the null,
            // so Id alone cannot tell "no id" from a real id of 0.
            this.Id = dataInfo.PlateNumberId ?? 0;
            // The cash desk plate wins when present; the telematics plate is used only when the
            // cash desk plate is null.
            this.PlateNo = dataInfo.CashDeskPlateNumber ?? dataInfo.TelematicsPlateNumber;
            this.AssetId = dataInfo.AssetId;
            this.Chassis = dataInfo.ChassisNo;
            this.Caption = caption;
            this.Location = location;
            this.BaseZoomLevel = baseZoomLevel;
            this.ZoomRange = zoomRange;
            this.GatewayId = dataInfo.GatewayId;
            this.CashDeskInfo = cashDeskInfo;
            this.Info = info;
            this.Heading = dataInfo.Heading ?? 0;
            // VehicleType must be assigned before SetVisualElement and before the
            // IsTruck/IsTrailer/IsCar checks below, since all of them read it.
            this.VehicleType = vehicleType;
            // An item counts as a cash desk whenever the record carries a CashDeskId, regardless
            // of its vehicle category.
            this.IsCashDesk = dataInfo.CashDeskId != null;
            this.SetVisualElement(vehivleInfo);
            this.EmployeeName = dataInfo.FullName;
            this.DeviceNo = dataInfo.DeviceNo;
            this.PlateNumberId = dataInfo.PlateNumberId;
            // Cash desk takes precedence over vehicle category, so a cash desk truck sets only
            // IsCahsdeskSelected. For a category that is none of truck, trailer or car, the final
            // branch assigns false, which the setter ignores, leaving every flag off.
            if (IsCashDesk)
            {
                this.IsCahsdeskSelected = IsCashDesk;
            }
            else if (IsTruck)
            {
                this.IsTrukSelected = IsTruck;
            }
            else if (IsTrailer)
            {
                this.IsTrailerSelected = IsTrailer;
            }
            else
            {
                this.IsCarSelected = IsCar;
            }
        }

        private long _id;

        public long Id
        {
            get => _id;
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private VehicleCategoryEnum _vehicleType;

        /// <summary>
        /// IsTruck, IsTrailer and IsCar are computed from this value and have no setters of their
        /// own, so their change notifications are raised here.
        /// </summary>
        public VehicleCategoryEnum VehicleType
        {
            get => _vehicleType;
            set
            {
                if (_vehicleType == value)
                    return;
                _vehicleType = value;
                OnPropertyChanged(nameof(IsTruck));
                OnPropertyChanged(nameof(IsTrailer));
                OnPropertyChanged(nameof(IsCar));
                OnPropertyChanged(nameof(VehicleType));
            }
        }

        public bool IsTruck
        {
            get { return VehicleType == VehicleCategoryEnum.Truck; }
        }

        public bool IsTrailer
        {
            get { return VehicleType == VehicleCategoryEnum.Trailer; }
        }

        public bool IsCar
        {
            get { return VehicleType == VehicleCategoryEnum.Car; }
        }

        private bool _isCashdesk;

        public bool IsCashDesk
        {
            get => _isCashdesk;
            set
            {
                if (_isCashdesk == value)
                    return;
                _isCashdesk = value;
                OnPropertyChanged(nameof(IsCashDesk));
            }
        }

        /// <summary>
        /// Localized on every read rather than cached, so the text follows the current culture of
        /// the localization extension at the time of binding.
        /// </summary>
        public string TruckLabel => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Truck", null, null);

        public string TrailerLabel => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Trailer", null, null);

        public string CarLabel => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Car", null, null);

        public string CashDeskLabel => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CashDesk", null, null);

        private string _assetId;
        public string AssetId
		{
            get => _assetId;
            set
            {
                if (String.Equals(_assetId, value, StringComparison.Ordinal))
                    return;
                _assetId = value;
                OnPropertyChanged(nameof(AssetId));
            }
        }

        private string _chassis;
        public string Chassis
        {
            get => _chassis;
            set
            {
                if (String.Equals(_chassis, value, StringComparison.Ordinal))
                    return;
                _chassis = value;
                OnPropertyChanged(nameof(Chassis));
            }
        }

        private string _plateno;
        public string PlateNo
        {
            get => _plateno;
            set
            {
                if (String.Equals(_plateno, value, StringComparison.Ordinal))
                    return;
                _plateno = value;
                OnPropertyChanged(nameof(PlateNo));
            }
        }

        private string _gatewayid;
        public string GatewayId
        {
            get => _gatewayid;
            set
            {
                if (String.Equals(_gatewayid, value, StringComparison.Ordinal))
                    return;
                _gatewayid = value;
                OnPropertyChanged(nameof(GatewayId));
            }
        }

        private string _caption;

        public string Caption
        {
            get => _caption;
            set
            {
                if (String.Equals(_caption, value, StringComparison.Ordinal))
                    return;
                _caption = value;
                OnPropertyChanged(nameof(Caption));
            }
        }

        private Location _location;

        /// <summary>
        /// Change detection uses the default equality comparer for Location, so assigning an equal
        /// position raises no notification.
        /// </summary>
        public Location Location
        {
            get => _location;
            set
            {
                if (EqualityComparer<Location>.Default.Equals(_location, value))
                    return;
                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        private string _info;

        public string Info
        {
            get => _info;
            set
            {
                if (String.Equals(_info, value, StringComparison.Ordinal))
                    return;
                _info = value;
                OnPropertyChanged(nameof(Info));
            }
        }

        private string _simcard;

        public string SimCard
        {
            get => _simcard;
            set
            {
                if (String.Equals(_simcard, value, StringComparison.Ordinal))
                    return;
                _simcard = value;
                OnPropertyChanged(nameof(SimCard));
            }
        }

        private long _heading;

        /// <summary>
        /// Assigned from the record's heading in the constructor, with a missing heading becoming
        /// 0.
        /// </summary>
        public long Heading
        {
            get => _heading;
            set
            {
                if (_heading == value)
                    return;
                _heading = value;
                OnPropertyChanged(nameof(Heading));
            }
        }

        private string _employeeName;

        public string EmployeeName
        {
            get => _employeeName;
            set
            {
                if (String.Equals(_employeeName, value, StringComparison.Ordinal))
                    return;
                _employeeName = value;
                OnPropertyChanged(nameof(EmployeeName));
            }
        }

        private string _deviceNo;

        public string DeviceNo
        {
            get => _deviceNo;
            set
            {
                if (String.Equals(_deviceNo, value, StringComparison.Ordinal))
                    return;
                _deviceNo = value;
                OnPropertyChanged(nameof(DeviceNo));
            }
        }
        
        private List<FieldItem> _vehicleInfoTruck;
        /// <summary>
        /// Compared by reference only, so items added to or removed from the same list raise no
        /// notification; a new list instance must be assigned for bindings to refresh. The same
        /// holds for the other three info lists.
        /// </summary>
        public List<FieldItem> TruckInfo
        {
            get => _vehicleInfoTruck;
            set
            {
                if (Equals(_vehicleInfoTruck, value))
                    return;
                _vehicleInfoTruck = value;
                OnPropertyChanged(nameof(TruckInfo));
            }
        }
        private List<FieldItem> _vehicleInfoTrailer;
        public List<FieldItem> TrailerInfo
        {
            get => _vehicleInfoTrailer;
            set
            {
                if (Equals(_vehicleInfoTrailer, value))
                    return;
                _vehicleInfoTrailer = value;
                OnPropertyChanged(nameof(TrailerInfo));
            }
        }
        private List<FieldItem> _vehicleInfoCar;
        public List<FieldItem> CarInfo
        {
            get => _vehicleInfoCar;
            set
            {
                if (Equals(_vehicleInfoCar, value))
                    return;
                _vehicleInfoCar = value;
                OnPropertyChanged(nameof(CarInfo));
            }
        }
        private List<FieldItem> _cashDeskInfo;
        /// <summary>
        /// SetDriverStatus adds to this list in place, which does not raise a notification for this
        /// property.
        /// </summary>
        public List<FieldItem> CashDeskInfo
        {
            get => _cashDeskInfo;
            set
            {
                if (Equals(_cashDeskInfo, value))
                    return;
                _cashDeskInfo = value;
                OnPropertyChanged(nameof(CashDeskInfo));
            }
        }

        private StreamGeometry _icon;
        /// <summary>
        /// Assigned by SetIcon from an application resource; it stays null until UpdateImage runs,
        /// or if the resource is missing or not a StreamGeometry.
        /// </summary>
        public StreamGeometry Icon
        {
            get { return _icon; }
            set
            {
                if (Equals(_icon, value)) return;
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        private SolidColorBrush _iconColorBrush;
        public SolidColorBrush IconColorBrush
        {
            get => _iconColorBrush;
            set
            {
                if (Equals(_iconColorBrush, value))
                    return;
                _iconColorBrush = value;
                OnPropertyChanged(nameof(IconColorBrush));
            }
        }

        private SolidColorBrush _triangleColorBrush;
        /// <summary>
        /// Colour of the secondary triangle marker, chosen in SetIconColor from DriverStatus and
        /// possibly replaced in SetIcon when ToggleButton is on.
        /// </summary>
        public SolidColorBrush TriangleColorBrush
        {
            get => _triangleColorBrush;
            set
            {
                if (Equals(_triangleColorBrush, value))
                    return;
                _triangleColorBrush = value;
                OnPropertyChanged(nameof(TriangleColorBrush));
            }
        }

        private TransformGroup _transformIcon;
        public TransformGroup TransformIcon
        {
            get { return _transformIcon; }
            set
            {
                if (Equals(_transformIcon, value))
                    return;
                _transformIcon = value;
                OnPropertyChanged(nameof(TransformIcon));
            }
        }

        private double baseZoomLevel;
        public double BaseZoomLevel
        {
            get => baseZoomLevel;
            set
            {
                if (baseZoomLevel == value)
                    return;
                // SetProperty repeats the equality check and raises the notification under this
                // property's name through the caller member name.
                SetProperty(ref baseZoomLevel, value);
            }
        }

        private ZoomRange _zoomRange;
        public ZoomRange ZoomRange
        {
            get { return _zoomRange; }
            set
            {
                if (EqualityComparer<ZoomRange>.Default.Equals(_zoomRange, value)) return;
                _zoomRange = value;
                OnPropertyChanged(nameof(ZoomRange));
            }
        }

        private TelematicsProvider _provider;
        public TelematicsProvider Provider
        {
            get => _provider;
            set
            {
                if (_provider == value) return;
                _provider = value;
                OnPropertyChanged(nameof(Provider));
            }
        }

        private CashDeskUserStatusEnum _driverStatus;
        /// <summary>
        /// Read by SetIconColor and GetDriverStatusLabel. Changing it does not update the icon
        /// brushes by itself; UpdateImage must run again.
        /// </summary>
        public CashDeskUserStatusEnum DriverStatus
        {
            get => _driverStatus;
            set
            {
                if (_driverStatus == value) return;
                _driverStatus = value;
                OnPropertyChanged(nameof(DriverStatus));
            }
        }

        private bool toggleButton;
        /// <summary>
        /// When true, SetIcon overrides the status-based icon colour with the selected colour.
        /// </summary>
        public bool ToggleButton
        {
            get => toggleButton;
            set
            {
                if (toggleButton == value)
                    return;
                SetProperty(ref toggleButton, value);
            }
        }

        private int? _plateNumberId;
        public int? PlateNumberId
        {
            get => _plateNumberId;
            set
            {
                if (Nullable.Equals(_plateNumberId, value)) return;
                _plateNumberId = value;
                OnPropertyChanged(nameof(PlateNumberId));
            }
        }

        private bool isCarSelected;
        /// <summary>
        /// The four selection flags form a radio group: setting any one of them to true clears the
        /// other three through their setters. Setting one to false clears nothing else, so all four
        /// can be off together.
        /// </summary>
        public bool IsCarSelected
        {
            get => isCarSelected;
            set
            {
                if (isCarSelected == value) return;
                SetProperty(ref isCarSelected, value);
                if (value)
                {
                    // Each cleared flag is already false or becomes false, so the nested setters
                    // do not turn any flag back on and the cascade ends after one level.
                    IsTrailerSelected = IsTrukSelected = IsCahsdeskSelected = false;
                }
            }
        }
        private bool isTrukSelected;
        public bool IsTrukSelected
        {
            get => isTrukSelected;
            set
            {
                if (isTrukSelected == value) return;
                SetProperty(ref isTrukSelected, value);
                if (value)
                {
                    IsTrailerSelected = IsCahsdeskSelected = IsCarSelected = false;
                }
            }
        }
        private bool isTrailerSelected;
        public bool IsTrailerSelected
        {
            get => isTrailerSelected;
            set
            {
                if (isTrailerSelected == value) return;
                SetProperty(ref isTrailerSelected, value);
                if (value)
                {
                    IsCahsdeskSelected = IsTrukSelected = IsCarSelected = false;
                }
            }
        }

        private bool isDesktopAMS;
        public bool IsTranAM
        {
            get => isDesktopAMS;
            set
            {
                if (isDesktopAMS == value) return;
                isDesktopAMS = value;
                OnPropertyChanged(nameof(IsTranAM));
            }
        }

        private bool isCahsdeskSelected;
        public bool IsCahsdeskSelected
        {
            get => isCahsdeskSelected;
            set
            {
                if (isCahsdeskSelected == value) return;
                SetProperty(ref isCahsdeskSelected, value);
                if (value)
                {
                    IsTrailerSelected = IsTrukSelected = IsCarSelected = false;
                }
            }
        }

        #region functions
        /// <summary>
        /// Adds a localized label and value row only when CashDeskInfo exists and already has
        /// entries. Each call appends another row, so calling it twice leaves two driver status
        /// rows.
        /// </summary>
        public void SetDriverStatus()
        {
            if(CashDeskInfo != null && CashDeskInfo.Count > 0)
            {
                var field = new FieldItem();
                field.Label = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DriverStatus", null, null);
                field.Value = GetDriverStatusLabel();
                CashDeskInfo.Add(field);
            }
        }

        /// <summary>
        /// Public entry point for refreshing the marker visuals after VehicleType, DriverStatus or
        /// ToggleButton change.
        /// </summary>
        public void UpdateImage()
        {
            SetIcon();
        }

        #region Private methods

        /// <summary>
        /// Assigns the transform, then the shape by vehicle category, then the status brushes, then
        /// the selection override. The override has to come after SetIconColor, otherwise the
        /// status colour would replace it.
        /// </summary>
        private void SetIcon()
        {


            // Each lookup uses an as cast, so a missing resource or one of another type yields
            // null instead of throwing.
            TransformIcon = Application.Current.Resources["TranformMapIcon"] as TransformGroup;
            switch (VehicleType)
            {
                case VehicleCategoryEnum.Truck:
                {
                    Icon = Application.Current.Resources["MapTruck"] as StreamGeometry;
                    break;
                }
                case VehicleCategoryEnum.Trailer:
                {
                    Icon = Application.Current.Resources["MapTrailer"] as StreamGeometry;
                    break;
                }
                case VehicleCategoryEnum.Car:
                {
                    Icon = Application.Current.Resources["MapCar"] as StreamGeometry;
                    break;
                }
                default:
                {
                    // Items that are not a truck, trailer or car get the fallback shape without
                    // the map icon transform.
                    TransformIcon = null;
                    Icon = Application.Current.Resources["MapNone"] as StreamGeometry;
                    break;
                }
            }
            // Brushes depend only on DriverStatus, so they are reassigned on every refresh
            // whatever the vehicle category.
            SetIconColor();
            if (ToggleButton)
            {
                IconColorBrush = Application.Current.Resources["SelectedColor"] as SolidColorBrush;
                // For an offline driver, SetIconColor has just assigned the transparent resource
                // to the triangle. If that brush's colour is not actually Transparent, it is
                // replaced with the break colour while the item is toggled.
                if (DriverStatus == CashDeskUserStatusEnum.Offline && TriangleColorBrush.Color != Colors.Transparent)
                    TriangleColorBrush = Application.Current.Resources["BreakColor"] as SolidColorBrush;
            }

        }

        /// <summary>
        /// Sets the icon fill and the triangle colour for each status: offline uses the offline
        /// colour with a transparent triangle, available uses the available colour with a
        /// break-coloured triangle, and busy and break both use an available-coloured triangle. A
        /// status outside these four leaves both brushes unchanged.
        /// </summary>
        private void SetIconColor()
        {
            switch (DriverStatus)
            {
                case CashDeskUserStatusEnum.Offline:
                {
                    IconColorBrush = Application.Current.Resources["OfflineColor"] as SolidColorBrush;
                    TriangleColorBrush = Application.Current.Resources["TransparentColor"] as SolidColorBrush;
					break;

                }
                case CashDeskUserStatusEnum.Available:
                {
                    IconColorBrush = Application.Current.Resources["AvailableColor"] as SolidColorBrush;
                    TriangleColorBrush = Application.Current.Resources["BreakColor"] as SolidColorBrush;
                    break;
                }
                case CashDeskUserStatusEnum.Busy:
                {
                    IconColorBrush = Application.Current.Resources["BusyColor"] as SolidColorBrush;
                    TriangleColorBrush = Application.Current.Resources["AvailableColor"] as SolidColorBrush;
                    break;
                }
                case CashDeskUserStatusEnum.Break:
                {
                    IconColorBrush = Application.Current.Resources["BreakColor"] as SolidColorBrush;
                    TriangleColorBrush = Application.Current.Resources["AvailableColor"] as SolidColorBrush;
                    break;
                }
            }
        }

        /// <summary>
        /// A vehicle type outside the three categories stores the list nowhere, so all three info
        /// properties stay null for that item.
        /// </summary>
        private void SetVisualElement(List<FieldItem> vehivleInfo)
        {
            switch (VehicleType)
            {
                case VehicleCategoryEnum.Truck:
                    TruckInfo = vehivleInfo;
                    break;
                case VehicleCategoryEnum.Trailer:
                    TrailerInfo = vehivleInfo;
                    break;
                case VehicleCategoryEnum.Car:
                    CarInfo = vehivleInfo;
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Maps each status to its resource key; break uses the OnBreak key. Any unlisted status
        /// falls back to the Offline text, so the appended row always has a value.
        /// </summary>
        private string GetDriverStatusLabel()
        {
            switch(DriverStatus)
            {
                case CashDeskUserStatusEnum.Offline:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Offline", null, null);
                case CashDeskUserStatusEnum.Available:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Available", null, null);
                case CashDeskUserStatusEnum.Busy:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Busy", null, null);
                case CashDeskUserStatusEnum.Break:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OnBreak", null, null);
                default:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Offline", null, null);
            }
        }
        #endregion
    }
}
