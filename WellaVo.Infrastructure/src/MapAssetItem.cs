/*
 * Holds the bindable display state of one tracked asset on a map, such as identity, speed,
 * heading, selection and error flags, and the brushes that colour its icon. CopyLocationDataInfo
 * refreshes an item: it copies a location record into Data, derives the provider, looks up the
 * vehicle's identity, then runs the subclass hooks before ChangeColorByDate and SetInfo derive the
 * colour, direction text and info text. Setting IconColorBrush rebuilds RadialBrush on the UI
 * dispatcher, and setters raise notifications for the computed properties that depend on them. The
 * static labels and the empty-signal brush need WPF Application resources when the type is first
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Omu.ValueInjecter;
using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Base class for map manageable items.
    /// </summary>
    public abstract class MapAssetItem : BindableBase
    {
        #region "Properties"

        /// <summary>
        /// Read from the application resources once, when the type is initialized, so
        /// Application.Current must exist before the first MapAssetItem is created; the constructor
        /// fills GpsIconColors with this one shared instance.
        /// </summary>
        public static SolidColorBrush EmptySignalBrush = Application.Current.Resources["EmptySignal"] as SolidColorBrush;

        /// <summary>
        /// Shown by SetInfo in place of the speed value when Speed has no value.
        /// </summary>
        protected const string EmptyData = "---|---";

        /// <summary>
        /// Length limit passed to ShortenString for Brand in FormattedBrandWithEmissionClass when
        /// an emission class is appended after it.
        /// </summary>
        protected const int BrandWithEmissionClassMaxLenght = 6;

        /// <summary>
        /// Length limit passed to ShortenString for Brand when there is no emission class, so Brand
        /// alone may use more of the label.
        /// </summary>
        protected const int BrandWithoutEmissionClassMaxLenght = 13;

        protected string selectedMainHeaderResource;

        private MapErrorItem _error;
        private int _errorIndex;
        private string directionText;

        /// <summary>
        /// These localized labels are static and resolved once, at type initialization, so a
        /// culture change after that does not alter them; SetInfo and KmphText read them.
        /// </summary>
        protected static string status = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Status");

        protected static string oldData = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OldData");

        protected static string online = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Online");

        protected static string offline = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Offline");

        protected static string speedConstant = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Speed");

        protected static string stopped = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Stopped");

        protected static string moveSlow = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MoveSlow");

        protected static string moveNormal = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MoveNormal");

        protected static string kmPerHour = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:KmH");

        protected static string deviceNo = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DeviceNo");

        /// <summary>Gets or sets the direction text</summary>
        public string DirectionText
        {
            get
            {
                return this.directionText;
            }

            set
            {
                // Written by ChangeColorByDate: "-" when Heading is null, otherwise the text of a
                // matching direction mapping.
                if (string.Equals(this.directionText, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.directionText = value;
                this.OnPropertyChanged("DirectionText");
            }
        }

        /// <summary>
        /// List of TA errors
        /// </summary>
        private List<MapErrorItem> _Errors = new List<MapErrorItem>();

        /// <summary>
        /// List of TA errors
        /// </summary>
        public List<MapErrorItem> Errors
        {
            get { return _Errors; }
            set
            {
                // A non-empty list makes ChangeColorByDate choose ErrorBrush. List does not
                // override Equals, so this is a reference check: adding to or removing from the
                // same list raises no notification.
                if (Object.Equals(_Errors, value))
                {
                    return;
                }

                _Errors = value;
                this.OnPropertyChanged("Errors");
            }
        }

        /// <summary>
        /// Current TA error
        /// </summary>
        public MapErrorItem Error
        {
            get { return _error; }
            set
            {
                if (Object.Equals(_error, value))
                {
                    return;
                }

                _error = value;
                this.OnPropertyChanged("Error");
            }
        }

        /// <summary>
        /// Index of error
        /// </summary>
        public int ErrorIndex
        {
            get { return _errorIndex; }
            set
            {
                if (_errorIndex == value)
                {
                    return;
                }

                _errorIndex = value;

                OnPropertyChanged(nameof(ErrorIndex));
            }
        }

        private bool hasError;

        /// <summary>Gets or sets a value indicating whether there is an error indicator visible</summary>
        public bool HasError
        {
            get
            {
                // The stored flag is only reported while the item is selected; IsSelected's setter
                // re-raises HasError so bindings read this combination again.
                return this.hasError && this.IsSelected;
            }

            set
            {
                if (this.hasError == value)
                {
                    return;
                }

                this.SetProperty(ref this.hasError, value);

                // IsSpeedVisible is computed from HasError, so it is re-raised after the flag
                // changes; the expression overload and the name overload raise the same property
                // name.
                OnPropertyChanged(() => IsSpeedVisible);
                OnPropertyChanged(nameof(IsSpeedVisible));
            }
        }

        private string _AdditionalInfo;

        /// <summary>
        /// Gets or sets additional info associated with this item;
        /// info that describes error, for example.
        /// </summary>
        public string AdditionalInfo
        {
            get { return _AdditionalInfo; }
            set
            {
                if (string.Equals(_AdditionalInfo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _AdditionalInfo = value;
                OnPropertyChanged(nameof(AdditionalInfo));
            }
        }

        /// <summary>
        /// Gets the main header resource text.
        /// </summary>
        public string MainHeaderResourceText
        {
            get
            {
                // Recomputed on every read; the setters of PlateNo, Code, Brand, Model and
                // SelectedMainHeaderResource raise its notification so the header follows them.
                return GetMainHeaderResource();
            }
        }

        /// <summary>
        /// Gets or sets the main header resource.
        /// </summary>
        public string SelectedMainHeaderResource
        {
            get
            {
                return this.selectedMainHeaderResource;
            }

            set
            {
                if (string.Equals(this.selectedMainHeaderResource, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The key decides which field GetMainHeaderResource returns, so
                // MainHeaderResourceText must be re-raised when it changes.
                this.SetProperty(ref this.selectedMainHeaderResource, value);
                OnPropertyChanged(() => MainHeaderResourceText);
                OnPropertyChanged(nameof(MainHeaderResourceText));
            }
        }

        private bool isSelected;

        /// <summary>Gets or sets a value indicating whether this MapAssetItem IsSelected</summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                // In history mode the selection state is frozen: the field keeps its value, yet
                // the notifications below still fire, so bindings re-read the unchanged value.
                if (!IsInHistoryMode)
                {
                    this.SetProperty(ref this.isSelected, value);
                }

                // HasError, HasGpsIcon, IsSpeedVisible and HasТrailer all combine their own state
                // with IsSelected, so each must be re-raised when the selection changes.
                OnPropertyChanged(() => IsSelected);
                OnPropertyChanged(() => HasError);
                OnPropertyChanged(() => HasGpsIcon);
                OnPropertyChanged(() => IsSpeedVisible);

                OnPropertyChanged(nameof(HasError));
                OnPropertyChanged(nameof(IsSpeedVisible));
                OnPropertyChanged(nameof(HasТrailer));
                OnPropertyChanged(nameof(HasGpsIcon));
            }
        }

        private List<SolidColorBrush> _gpsIconColors;
        /// <summary>Gets or sets a value indicating gpsIconColors</summary>
        public List<SolidColorBrush> GpsIconColors
        {
            // The constructor fills 12 entries with EmptySignalBrush; the base ChangeGpsSatellites
            // leaves them as they are.
            get => _gpsIconColors;

            set
            {
                if (Object.Equals(_gpsIconColors, value))
                {
                    return;
                }

                _gpsIconColors = value;
                OnPropertyChanged("GpsIconColors");
            }
        }

        private bool hasТrailer;

        /// <summary>Gets or sets a value indicating whether this MapAssetItem HasТrailer</summary>
        public bool HasТrailer
        {
            get
            {
                // HasТrailer, with backing field hasТrailer, is a separate member from HasTrailer
                // further down. CopyLocationDataInfo sets this one from Data.TrailerId, and it
                // reads true only while the item is selected.
                return IsSelected && this.hasТrailer;
            }

            set
            {
                if (this.hasТrailer == value)
                {
                    return;
                }

                this.SetProperty(ref this.hasТrailer, value);
            }
        }

        /// <summary>
        /// Gets the main header resource values.
        /// </summary>
        /// <value>The main header resource values.</value>
        public string[] MainHeaderResourceValues
        {
            get
            {
                // A new array is built on each read; these are the keys that GetMainHeaderResource
                // recognizes, compared without regard to case.
                return new[]
                {
                    "PlateNo",
                    "Code",
                    "Brand",
                    "Model"
                };
            }
        }

        /// <summary>
        /// Subclass hook that CopyLocationDataInfo calls after Data and the vehicle identity are
        /// filled and before SetEntryTime.
        /// </summary>
        protected abstract void SetBaseProperties();

        /// <summary>
        /// Subclass hook that CopyLocationDataInfo calls right before ChangeColorByDate, which
        /// reads UniversalEntryTime, Speed and Heading.
        /// </summary>
        protected abstract void SetEntryTime();

        /// <summary>
        /// Each instance gets its own list; ChangeColorByDate scans it to turn Heading into
        /// DirectionText.
        /// </summary>
        protected List<MapDirectionMappings> directions = MapDirectionMappings.CreateMapRange();

        private LocationDataInfo _Data;

        public LocationDataInfo Data
        {
            get
            {
                return _Data;
            }

            set
            {
                if (Object.Equals(_Data, value))
                {
                    return;
                }

                // TrailerBrand, ТrailerPlateNo and PlateNumberId read through Data, so replacing
                // the object re-raises them. Injecting values into an existing Data object does
                // not pass through this setter.
                _Data = value;

                OnPropertyChanged(nameof(TrailerBrand));
                OnPropertyChanged(nameof(ТrailerPlateNo));
                OnPropertyChanged(nameof(PlateNumberId));
                OnPropertyChanged(nameof(Data));
            }
        }

        private double _BaseZoomLevel;

        public double BaseZoomLevel
        {
            get
            {
                return _BaseZoomLevel;
            }

            set
            {
                if (_BaseZoomLevel == value)
                {
                    return;
                }

                _BaseZoomLevel = value;
                OnPropertyChanged(nameof(BaseZoomLevel));
            }
        }

        private ZoomRange _ZoomRange;

        public ZoomRange ZoomRange
        {
            get
            {
                return _ZoomRange;
            }

            set
            {
                if (EqualityComparer<ZoomRange>.Default.Equals(_ZoomRange, value))
                {
                    return;
                }

                _ZoomRange = value;
                OnPropertyChanged(nameof(ZoomRange));
            }
        }

        private PathGeometry _Icon;

        public PathGeometry Icon
        {
            get
            {
                return _Icon;
            }

            set
            {
                if (Object.Equals(_Icon, value))
                {
                    return;
                }

                _Icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        private string _PlateNo;

        public string PlateNo
        {
            get
            {
                return _PlateNo;
            }

            set
            {
                if (string.Equals(_PlateNo, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _PlateNo = value;
                OnPropertyChanged(nameof(MainHeaderResourceText));
                OnPropertyChanged(nameof(PlateNo));
            }
        }

        private string _VIN;

        public string VIN
        {
            get
            {
                return _VIN;
            }

            set
            {
                if (string.Equals(_VIN, value, StringComparison.Ordinal))
                {
                    return;
                }

                _VIN = value;
                OnPropertyChanged(nameof(VIN));
            }
        }

        private string _Code;

        public string Code
        {
            get
            {
                return _Code;
            }

            set
            {
                if (string.Equals(_Code, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Code = value;
                OnPropertyChanged(nameof(MainHeaderResourceText));
                OnPropertyChanged(nameof(Code));
            }
        }

        private string _Brand;

        public string Brand
        {
            get
            {
                return _Brand;
            }

            set
            {
                if (string.Equals(_Brand, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Brand = value;
                OnPropertyChanged(nameof(MainHeaderResourceText));
                // Brand feeds both the header text and the shortened brand label, so both are
                // re-raised along with Brand itself.
                OnPropertyChanged(nameof(FormattedBrandWithEmissionClass));
                OnPropertyChanged(nameof(Brand));
            }
        }

        private string _EmissionClass;

        public string EmissionClass
        {
            get
            {
                return _EmissionClass;
            }

            set
            {
                if (string.Equals(_EmissionClass, value, StringComparison.Ordinal))
                {
                    return;
                }

                _EmissionClass = value;
                OnPropertyChanged(nameof(FormattedBrandWithEmissionClass));
                OnPropertyChanged(nameof(EmissionClass));
            }
        }

        public string FormattedBrandWithEmissionClass
        {
            get
            {
                // An EmissionClass that is only whitespace counts as absent. With an emission
                // class, Brand is shortened to limit 6 and the class follows after one space, so
                // class "E6" gives "<shortened brand> E6"; without one, limit 13 applies and the
                // shortened Brand is returned alone.
                bool hasEmissionClass = !string.IsNullOrWhiteSpace(EmissionClass);

                string brand = hasEmissionClass ?
                                    StringExtensions.ShortenString(Brand, BrandWithEmissionClassMaxLenght, 2) :
                                    StringExtensions.ShortenString(Brand, BrandWithoutEmissionClassMaxLenght, 2);

                if (!hasEmissionClass)
                {
                    return brand;
                }

                return $"{brand} {EmissionClass}";
            }
        }

        private string _Model;

        public string Model
        {
            get
            {
                return _Model;
            }

            set
            {
                if (string.Equals(_Model, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Model = value;
                OnPropertyChanged(nameof(MainHeaderResourceText));
                OnPropertyChanged(nameof(Model));
            }
        }

        private string EntryTimeValue;
        public string EntryTime
        {
            get
            {
                return EntryTimeValue;
            }

            set
            {
                if (string.Equals(EntryTimeValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                EntryTimeValue = value;
                OnPropertyChanged(nameof(EntryTime));
            }
        }

        private double? speed;
        public double? Speed
        {
            get
            {
                return speed;
            }

            set
            {
                if (Equals(speed, value))
                {
                    return;
                }

                // KmphText depends on whether Speed has a value, so it is re-raised. Setting Speed
                // does not recolour the icon; that happens only when ChangeColorByDate or
                // ChangeColorBySpeed runs.
                this.SetProperty(ref speed, value);
                OnPropertyChanged(nameof(KmphText));
            }
        }

        private string _BrandEmissionsClass;

        public string BrandEmissionsClass
        {
            get
            {
                return _BrandEmissionsClass;
            }

            set
            {
                if (string.Equals(_BrandEmissionsClass, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                _BrandEmissionsClass = value;
                OnPropertyChanged(nameof(BrandEmissionsClass));
            }
        }

        private SolidColorBrush _IconColorBrush;
        public SolidColorBrush IconColorBrush
        {
            get
            {
                return _IconColorBrush;
            }

            set
            {
                if (Equals(_IconColorBrush, value))
                {
                    return;
                }

                // Each accepted colour change rebuilds RadialBrush with the new RGB, synchronously
                // on the UI thread. Brushes compare by reference, so assigning the same resource
                // instance again does nothing.
                SetProperty(ref _IconColorBrush, value);
                ChangeRadialBrush();
            }
        }

        private RadialGradientBrush _RadialBrush;
        public RadialGradientBrush RadialBrush
        {
            get
            {
                return _RadialBrush;
            }

            set
            {
                if (Equals(_RadialBrush, value))
                {
                    return;
                }

                _RadialBrush = value;
                OnPropertyChanged(nameof(RadialBrush));
            }
        }

        private bool _IsOldData;

        public bool IsOldData
        {
            get
            {
                return _IsOldData;
            }

            set
            {
                if (_IsOldData == value)
                {
                    return;
                }

                // ChangeColorByDate sets this to true when the last entry is at least 15 minutes
                // old.
                _IsOldData = value;
                OnPropertyChanged(nameof(IsOldData));
            }
        }

        private Location _Location;

        public Location Location
        {
            get
            {
                return _Location;
            }

            set
            {
                if (EqualityComparer<Location>.Default.Equals(_Location, value))
                {
                    return;
                }

                _Location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        private TelematicsProvider _Provider;

        public TelematicsProvider Provider
        {
            get
            {
                return _Provider;
            }

            set
            {
                if (_Provider == value)
                {
                    return;
                }

                _Provider = value;
                OnPropertyChanged(nameof(Provider));
            }
        }

        private ICommand _ButtonClickCommand;

        /// <summary>
        /// Command that gets executed when item is clicked.
        /// </summary>
        public ICommand ButtonClickCommand
        {
            get
            {
                return _ButtonClickCommand;
            }

            set
            {
                if (Object.Equals(_ButtonClickCommand, value))
                {
                    return;
                }

                _ButtonClickCommand = value;
                OnPropertyChanged(nameof(ButtonClickCommand));
            }
        }

        private string _Info;

        public string Info
        {
            get
            {
                return _Info;
            }

            set
            {
                if (string.Equals(_Info, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Info = value;
                OnPropertyChanged(nameof(Info));
            }
        }

        private string _Address;
        public string Address
        {
            get
            {
                return _Address;
            }

            set
            {
                if (string.Equals(_Address, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        private double? _Heading;

        public double? Heading
        {
            get
            {
                return _Heading;
            }

            set
            {
                if (Equals(_Heading, value))
                {
                    return;
                }

                _Heading = value;
                OnPropertyChanged(nameof(Heading));
            }
        }

        private bool _IsVisible;

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }

            set
            {
                if (_IsVisible == value)
                {
                    return;
                }

                _IsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        private bool _IsInHistoryMode;

        public bool IsInHistoryMode
        {
            get
            {
                return _IsInHistoryMode;
            }

            set
            {
                if (_IsInHistoryMode == value)
                {
                    return;
                }

                _IsInHistoryMode = value;
                OnPropertyChanged(nameof(IsInHistoryMode));
            }
        }

        private bool? _Online;

        public bool? Online
        {
            get
            {
                return _Online;
            }

            set
            {
                if (Equals(_Online, value))
                {
                    return;
                }

                _Online = value;
                OnPropertyChanged(nameof(Online));
            }
        }

        private DateTime? _UniversalEntryTime;

        public DateTime? UniversalEntryTime
        {
            get
            {
                return _UniversalEntryTime;
            }

            set
            {
                if (Equals(_UniversalEntryTime, value))
                {
                    return;
                }

                _UniversalEntryTime = value;
                OnPropertyChanged(nameof(UniversalEntryTime));
            }
        }

        private bool _IsCashDesk;

        public bool IsCashDesk
        {
            get
            {
                return _IsCashDesk;
            }

            set
            {
                if (_IsCashDesk == value)
                {
                    return;
                }

                _IsCashDesk = value;
                OnPropertyChanged(nameof(IsCashDesk));
            }
        }

        private bool _HasTrailer;

        public bool HasTrailer
        {
            get
            {
                return _HasTrailer;
            }

            set
            {
                if (_HasTrailer == value)
                {
                    return;
                }

                _HasTrailer = value;
                OnPropertyChanged(nameof(HasTrailer));
            }
        }

        public string TrailerBrand
        {
            // Null while Data is null; the Data setter and CopyLocationDataInfo raise its
            // notification.
            get => Data?.TrailerBrand;
        }

        public string ТrailerPlateNo
        {
            // Read straight from Data; null while Data is null.
            get => Data?.TrailerPlateNo;
        }

        public Int32? PlateNumberId
        {
            get => Data?.PlateNumberId;
        }

        public bool HasGpsIcon
        {
            // True only for TransAmMapItem instances while they are selected; IsSelected's setter
            // raises it.
            get => this is TransAmMapItem && IsSelected;
        }

        public bool IsSpeedVisible
        {
            // While the item is selected, the speed shows only if the error indicator does not;
            // while it is not selected, neither shows.
            get => !HasError && IsSelected;
        }

        /// <summary>
        /// Gets km/h text with specific display.
        /// </summary>
        public string KmphText
        {
            get
            {
                // Returns only the unit label, never the number; it is empty when Speed has no
                // value, so the unit disappears together with the speed.
                if (!Speed.HasValue)
                {
                    return string.Empty;
                }

                return kmPerHour;
            }
        }

        #endregion

        public MapAssetItem()
        {
            // Items start with a zoom range of 1 to 20, the default map icon, and visible.
            ZoomRange = new ZoomRange(1, 20);
            Icon = Application.Current.Resources["MapIconNew"] as PathGeometry;
            IsVisible = true;

            // Assigning the starting colour through the setter also runs ChangeRadialBrush, so
            // RadialBrush exists from construction on and Application.Current must be available
            // here.
            IconColorBrush = Application.Current.Resources["StandByBrush"] as SolidColorBrush;

            GpsIconColors = new List<SolidColorBrush>();
            // Twelve slots, each holding the same EmptySignalBrush instance.
            for (int i = 0; i < 12; i++)
            {
                GpsIconColors.Add(EmptySignalBrush);
            }
        }

        public virtual void CopyLocationDataInfo(LocationDataInfo databaseItem, List<VehicleDetail> vehicles)
        {
            // The existing Data object is reused on later calls. ValueInjecter's InjectFrom copies
            // the record's properties that have matching names and types into it, so the Data
            // setter only runs on the first call.
            if (Data == null)
            {
                Data = new LocationDataInfo();
            }

            this.Data.InjectFrom(databaseItem);
            // Data is not null at this point; the record's provider is used when it has one,
            // otherwise NA.
            Provider = Data?.Provider.HasValue == true && Data.Provider.HasValue ?
                       Data.Provider.Value :
                       TelematicsProvider.NA;

            // A record with a cash desk id but no provider is treated as a cash desk.
            if (Data.CashDeskId.HasValue && this.Provider == TelematicsProvider.NA)
            {
                Provider = TelematicsProvider.CashDesk;
            }

            if (Data.PlateNumberId.HasValue)
            {
                // SingleOrDefault throws when more than one vehicle has this PlateNumberId. When
                // none matches, the identity fields keep their previous values.
                var vehicle = vehicles.SingleOrDefault(x => x.PlateNumberId == Data.PlateNumberId.Value);

                if (vehicle != null)
                {
                    this.VIN = vehicle.VIN;
                    this.Code = vehicle.Code;
                    this.Model = vehicle.ModelName;
                    this.Brand = vehicle.BrandName;
                    this.PlateNo = vehicle.PlateNumber;
                    this.EmissionClass = vehicle.EmissionClass;

                    // Brand and emission class are joined by one space only when both are present.
                    // For example, Brand "ABC" with class "E6" gives "ABC E6", a null Brand gives
                    // "E6", and a blank class gives "ABC".
                    this.BrandEmissionsClass = this.Brand ?? string.Empty;
                    var separator = this.BrandEmissionsClass.Length > 0 ? " " : string.Empty;


                    this.BrandEmissionsClass += !string.IsNullOrWhiteSpace(vehicle.EmissionClass) ?
                        $"{separator}{vehicle.EmissionClass}" :
                        string.Empty;
                }
            }

            // The order matters: the hooks run first so ChangeColorByDate and SetInfo see what
            // they assign, and ChangeColorByDate picks a colour before the TransAm override below
            // can replace it.
            SetBaseProperties();

            SetEntryTime();
            ChangeColorByDate();
            SetInfo();

            // This sets HasТrailer, not HasTrailer, and its getter still reports false unless the
            // item is selected.
            HasТrailer = Data.TrailerId.HasValue;

            // Raised here because injecting into an existing Data object skips the Data setter
            // that would otherwise raise them.
            OnPropertyChanged(() => TrailerBrand);
            OnPropertyChanged(() => ТrailerPlateNo);

            // For TransAm items, a status of 0 replaces the colour chosen by ChangeColorByDate
            // with NoGpsBrush; any other status, or none, keeps that colour.
            if (this is TransAmMapItem)
            {
                if (Data.TransAmStatus.HasValue)
                {
                    if (Data.TransAmStatus.Value == 0)
                    {
                        IconColorBrush = Application.Current.Resources["NoGpsBrush"] as SolidColorBrush;

                        ChangeRadialBrush();
                    }
                }
            }
        }

        public virtual void ChangeRadialBrush()
        {
            // Invoke runs the lambda synchronously on the UI thread, so a caller on a worker
            // thread waits until RadialBrush has been replaced.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var brush = Application.Current.Resources["MapCircleRadialBrush"] as RadialGradientBrush;
                // The shared resource is cloned so that recolouring this item does not change the
                // brush other items use, and so the copy can be modified even if the resource is
                // frozen.
                brush = brush.Clone();

                foreach (var stop in brush.GradientStops)
                {
                    // Each stop keeps its own alpha and takes the icon's RGB. For example, a stop
                    // with alpha 128 and an icon colour of R 255, G 0, B 0 becomes ARGB 128, 255,
                    // 0, 0, so the whole gradient fades in one colour.
                    stop.Color = System.Windows.Media.Color.FromArgb(stop.Color.A, IconColorBrush.Color.R, IconColorBrush.Color.G, IconColorBrush.Color.B);
                }

                // Assigned through the property so the binding is notified.
                RadialBrush = brush;
            });
        }

        /// <summary>
        /// Empty in the base class, and CopyLocationDataInfo does not call it.
        /// </summary>
        public virtual void ChangeGpsSatellites()
        {

        }

        public virtual void ChangeColorByDate()
        {
            // Any error takes precedence: ErrorBrush is set and the method returns before age,
            // speed and direction are checked, so DirectionText keeps its previous value.
            if (Errors != null && Errors.Count > 0)
            {
                IconColorBrush = Application.Current.Resources["ErrorBrush"] as SolidColorBrush;
                return;
            }

            // A null UniversalEntryTime gives a null difference, which leads to the speed-based
            // colour. For example, an entry 20 minutes ago gives 20 >= 15, so StandByBrush is set
            // and IsOldData becomes true, while an entry 5 minutes ago, or one in the future, uses
            // ChangeColorBySpeed.
            var difference = DateTime.UtcNow - UniversalEntryTime;

            if (difference.HasValue && difference.Value.TotalMinutes >= 15)
            {
                IconColorBrush = Application.Current.Resources["StandByBrush"] as SolidColorBrush;
                this.IsOldData = true;
            }
            else
            {
                ChangeColorBySpeed();
            }

            if (!Heading.HasValue)
            {
                this.DirectionText = "-";

                return;
            }

            // The loop does not stop at the first match, so when several mappings contain the
            // heading the last one wins; if none matches, DirectionText keeps its previous value.
            foreach (var directionMappings in directions)
            {
                if (directionMappings.IsBetweenOrAt(Heading.Value))
                {
                    this.DirectionText = directionMappings.DirectionText;
                }
            }
        }

        protected virtual string GetMainHeaderResource()
        {
            // The selected key is compared with the values in MainHeaderResourceValues, ignoring
            // case. A null or unknown key matches none of them, and the method returns null.
            if (String.Compare("PlateNo", SelectedMainHeaderResource, true) == 0)
            {
                return PlateNo;
            }

            if (String.Compare("Code", SelectedMainHeaderResource, true) == 0)
            {
                return Code;
            }

            if (String.Compare("Brand", SelectedMainHeaderResource, true) == 0)
            {
                return Brand;
            }

            // This check reads the backing field, which holds the same value the property returns.
            if (String.Compare("Model", selectedMainHeaderResource, true) == 0)
            {
                return Model;
            }

            return null;
        }

        protected virtual void ChangeColorBySpeed()
        {
            // With no speed, the current colour is kept, such as the StandByBrush set by the
            // constructor.
            if (!Speed.HasValue)
            {
                return;
            }
            // For example, 0 gives NotMovingBrush, 7 gives MovesSlowBrush, and 15 or more gives
            // MovesNormalBrush. A negative speed takes the slow branch, and NaN fails every
            // comparison, so the colour is left unchanged.
            if (this.Speed == 0)
            {
                IconColorBrush = Application.Current.Resources["NotMovingBrush"] as SolidColorBrush;
            }
            else if (this.Speed < 15)
            {
                IconColorBrush = Application.Current.Resources["MovesSlowBrush"] as SolidColorBrush;
            }
            else if (this.Speed >= 15)
            {
                IconColorBrush = Application.Current.Resources["MovesNormalBrush"] as SolidColorBrush;
            }
        }

        protected virtual void SetInfo()
        {
            StringBuilder sb = new StringBuilder();

            String onlineStatus;
            // A null Online is shown as "-", not as offline.
            if (Online.HasValue)
            {
                onlineStatus = Online.Value ? online : offline;
            }
            else
            {
                onlineStatus = "-";
            }

            // The first line is "<status label>: <online, offline or ->" and ends with a newline.
            // The second line is "<speed label>: <value>", where a speed of 42 gives "42 <km/h
            // label>".
            sb.AppendFormat("{0}: {1}\n", status, onlineStatus);

            // The speed is formatted with the current culture's default double formatting, without
            // rounding; EmptyData takes its place when there is no speed.
            sb.AppendFormat("{0}: {1}",
                speedConstant,
                !Speed.HasValue ? EmptyData : Speed.Value + " " + kmPerHour);

            Info = sb.ToString();
        }
    }
}
