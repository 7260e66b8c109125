namespace WellaVo.Infrastructure
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    using WellaVo.Data.Models;

    /// <summary>
    /// Display-only reading for one device's service; text, icon, description and unit are read
    /// through QuickViewItem instead of being stored here.
    /// </summary>
    public class ServiceProviderItem : ServiceItem
    {
        /// <summary>
        /// Voltage treated as a full sensor battery; both the battery icon bands and the percentage
        /// are measured against it.
        /// </summary>
        private const double SensorBatteryMaxValue = 3.6;

        public ServiceProviderItem()
        {
            this.IsDisplayOnly = true;
            this.Color = Application.Current.Resources["NotAvailableBrush"] as Brush;
        }

        #region QuickViewItem

        private QuickViewItem quickViewItem;
        public QuickViewItem QuickViewItem
        {
            get => this.quickViewItem;
            set
            {
                if (Equals(this.quickViewItem, value))
                {
                    return;
                }

                this.quickViewItem = value;
                // These overrides read through QuickViewItem, so replacing it must announce each
                // of them as changed.
                this.OnPropertyChanged(nameof(this.IconResourceName));
                this.OnPropertyChanged(nameof(this.ServiceDescription));
                this.OnPropertyChanged(nameof(this.ServiceText));
                this.OnPropertyChanged(nameof(this.MeasureUnit));
                this.OnPropertyChanged(nameof(this.QuickViewItem));
            }
        }
        #endregion

        #region Setting

        private TelematicsServicesSetting setting;
        public override TelematicsServicesSetting Setting
        {
            get => this.setting;
            set
            {
                if (Equals(this.setting, value))
                {
                    return;
                }

                this.SetProperty(ref this.setting, value);
                if (this.setting != null)
                {
                    // Copies the text into the linked QuickViewItem, when one is linked.
                    if (this.QuickViewItem != null)
                    {
                        this.QuickViewItem.ServiceText = this.setting.Name;
                        this.QuickViewItem.IconResourceName = this.setting.IconName;
                        this.QuickViewItem.ServiceDescription = this.setting.Description;
                    }
                    this.DeserializeAdditionalSetting();
                }
            }
        }
        #endregion

        #region IsSelectedInServiceProvider

        private bool isSelectedInServiceProvider;

        public bool IsSelectedInServiceProvider
        {
            get => this.isSelectedInServiceProvider;
            set
            {
                if (this.isSelectedInServiceProvider == value)
                {
                    return;
                }

                this.isSelectedInServiceProvider = value;
                this.OnPropertyChanged(nameof(this.IsSelectedInServiceProvider));
            }
        }
        #endregion

        #region IconResourceName

        /// <summary>
        /// Null while no QuickViewItem is linked; the same holds for ServiceDescription,
        /// ServiceText and MeasureUnit.
        /// </summary>
        public override string IconResourceName => this.QuickViewItem?.IconResourceName;
        #endregion

        #region ServiceDescription
        public override string ServiceDescription => this.QuickViewItem?.ServiceDescription;
        #endregion

        #region ServiceText

        public override string ServiceText => this.QuickViewItem?.ServiceText;
        #endregion

        #region FormattedValue
        public string FormattedValueEditMode => "-";
        #endregion

        #region FormattedServiceName

        /// <summary>
        /// Example: text "Pulse" with display value "72" gives "Pulse 72"; a blank display value
        /// gives the text alone.
        /// </summary>
        public string FormattedServiceName => !string.IsNullOrWhiteSpace(this.DisplayValue) ? this.ServiceText + " " + this.DisplayValue : this.ServiceText;
        #endregion

        #region MeasureUnit

        public override string MeasureUnit => this.QuickViewItem?.MeasureUnit;
        #endregion

        #region #IsContentVisible

        private bool isContentVisible;
        public bool IsContentVisible
        {
            get => this.isContentVisible;
            set
            {
                if (this.isContentVisible == value)
                {
                    return;
                }

                this.isContentVisible = value;
                this.OnPropertyChanged(nameof(this.IsContentVisible));
            }
        }
        #endregion

        #region EntryTime

        private string entryTime;
        public string EntryTime
        {
            get => this.entryTime;
            set
            {
                if (string.Equals(this.entryTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                // A null or whitespace time is first stored, then replaced by EmptyData, so the
                // getter never returns the blank value.
                this.SetProperty(ref this.entryTime, value);
                if (string.IsNullOrWhiteSpace(this.entryTime))
                {
                    this.SetProperty(ref this.entryTime, EmptyData);
                }
            }
        }
        #endregion

        #region PlateNo

        private string plateNo;
        public string PlateNo
        {
            get => this.plateNo;
            set
            {
                if (string.Equals(this.plateNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.plateNo = value;
                this.OnPropertyChanged(nameof(this.PlateNo));
            }
        }
        #endregion

        #region RSSICarrierVisible

        private bool isRSSICarrierVisible;
        public bool RSSICarrierVisible
        {
            get => this.isRSSICarrierVisible;
            set
            {
                if (this.isRSSICarrierVisible == value)
                {
                    return;
                }

                this.isRSSICarrierVisible = value;
                this.OnPropertyChanged(nameof(this.RSSICarrierVisible));
            }
        }

        #endregion

        #region BatteryInfoVisible

        private bool isBatteryInfoVisible;
        public bool BatteryInfoVisible
        {
            get => this.isBatteryInfoVisible;
            set
            {
                if (this.isBatteryInfoVisible == value)
                {
                    return;
                }

                this.isBatteryInfoVisible = value;
                this.OnPropertyChanged(nameof(this.BatteryInfoVisible));
            }
        }

        #endregion

        #region CheckBoxesVisible

        private bool isCheckBoxesVisible;
        public bool CheckboxesVisible
        {
            get => this.isCheckBoxesVisible;
            set
            {
                if (this.isCheckBoxesVisible == value)
                {
                    return;
                }

                this.isCheckBoxesVisible = value;
                this.OnPropertyChanged(nameof(this.CheckboxesVisible));
            }
        }
        #endregion

        #region RSSICarrier

        private double? rssiCarrier;
        public double? RSSICarrier
        {
            get => this.rssiCarrier;
            set
            {
                if (Equals(this.rssiCarrier, value))
                {
                    return;
                }

                this.rssiCarrier = value;
                this.OnPropertyChanged(nameof(this.RSSICarrier));
            }
        }
        #endregion

        #region SensorBattery

        private double? sensorBattery;
        public double? SensorBattery
        {
            get => this.sensorBattery;
            set
            {
                if (Equals(this.sensorBattery, value))
                {
                    return;
                }

                this.sensorBattery = value;
                this.OnPropertyChanged(nameof(this.SensorBattery));
            }
        }
        #endregion

        #region RSSICarrierGeometry

        private Geometry rsiiCarrierPath;
        public Geometry RSSICarrierPath
        {
            get => this.rsiiCarrierPath;
            set
            {
                if (Equals(this.rsiiCarrierPath, value))
                {
                    return;
                }

                this.rsiiCarrierPath = value;
                this.OnPropertyChanged(nameof(this.RSSICarrierPath));
            }
        }
        #endregion

        #region SensorBatteryGeometry

        private DrawingBrush sensorBatteryPath;
        public DrawingBrush SensorBatteryPath
        {
            get => this.sensorBatteryPath;
            set
            {
                if (Equals(this.sensorBatteryPath, value))
                {
                    return;
                }

                this.sensorBatteryPath = value;
                this.OnPropertyChanged(nameof(this.SensorBatteryPath));
            }
        }

        #endregion
        #region RSSICarrierBrush

        private Brush rssiCarrierBrush;
        public Brush RSSICarrierBrush
        {
            get => this.rssiCarrierBrush;
            set
            {
                if (Equals(this.rssiCarrierBrush, value))
                {
                    return;
                }

                this.rssiCarrierBrush = value;
                this.OnPropertyChanged(nameof(this.RSSICarrierBrush));
            }
        }
        #endregion

        #region BatteryPercentage

        private double batteryPercentage;
        public double BatteryPercentage
        {
            get => this.batteryPercentage;
            set
            {
                if (this.batteryPercentage == value)
                {
                    return;
                }

                this.batteryPercentage = value;
                this.OnPropertyChanged(nameof(this.BatteryPercentage));
            }
        }
        #endregion
        /// <summary>
        /// Strength is in dBm, so higher is better. Bands: above -50 full, -50 to -65 three
        /// quarters, below -65 to -80 two quarters, below -80 one quarter. Example: -70 uses
        /// "signal2_4". No reading shows the low icon.
        /// </summary>
        public void SetRSSICarrierPath(double? gpsSingnalStrength)
        {
            // The grey brush is set on every call, even when no reading is given.
            this.RSSICarrierBrush = Application.Current.Resources["CustomGrey"] as Brush;
            if (!gpsSingnalStrength.HasValue)
            {
                this.RSSICarrierPath = Application.Current.Resources["dr_icon_set_signal_low"] as PathGeometry;
                return;
            }
            // The bands cover every number, but NaN fails all comparisons and keeps the previous
            // path.
            if (gpsSingnalStrength > -50)
            {
                this.RSSICarrierPath = Application.Current.Resources["dr_icon_set_signal_full"] as PathGeometry;
            }
            else if (gpsSingnalStrength <= -50 && gpsSingnalStrength >= -65)
            {
                this.RSSICarrierPath = Application.Current.Resources["dr_icon_set_signal3_4"] as PathGeometry;
            }
            else if (gpsSingnalStrength < -65 && gpsSingnalStrength >= -80)
            {
                this.RSSICarrierPath = Application.Current.Resources["dr_icon_set_signal2_4"] as PathGeometry;
            }
            else if (gpsSingnalStrength < -80)
            {
                this.RSSICarrierPath = Application.Current.Resources["dr_icon_set_signal1_4"] as PathGeometry;
            }
        }

        /// <summary>
        /// Bands: 3 to 3.6 V full, 2.2 up to 3 V two thirds, above 0 up to 2.2 V low. Missing or
        /// zero uses "battery_173".
        /// </summary>
        public void SetSensorBatteryPath(double? sensorBatteryVoltage)
        {
            if (!sensorBatteryVoltage.HasValue || sensorBatteryVoltage == 0)
            {
                this.SensorBatteryPath = Application.Current.Resources["dr_icon_set_battery_173"] as DrawingBrush;
                return;
            }
            // A voltage above 3.6 or below 0 matches no band and keeps the previous icon.
            if (sensorBatteryVoltage <= ServiceProviderItem.SensorBatteryMaxValue && sensorBatteryVoltage >= 3)
            {
                this.SensorBatteryPath = Application.Current.Resources["dr_icon_set_battery_full"] as DrawingBrush;
            }
            else if (sensorBatteryVoltage < 3 && sensorBatteryVoltage >= 2.2)
            {
                this.SensorBatteryPath = Application.Current.Resources["dr_icon_set_battery2_3"] as DrawingBrush;
            }
            else if (sensorBatteryVoltage < 2.2 && sensorBatteryVoltage > 0)
            {
                this.SensorBatteryPath = Application.Current.Resources["dr_icon_set_battery_low"] as DrawingBrush;
            }
        }

        /// <summary>
        /// Percentage of 3.6 V, rounded half away from zero. Example: 3.0 V gives 83.33, so 83; 1.8
        /// V gives 50. Missing or zero gives 0.
        /// </summary>
        public static double CalculateBatteryPercentage(double? batteryVoltage)
        {
            if (batteryVoltage == null || batteryVoltage == 0)
            {
                return 0;
            }

            // Not clamped: 4.0 V gives 111 and a negative voltage gives a negative percentage.
            return Math.Round(batteryVoltage.GetValueOrDefault() / ServiceProviderItem.SensorBatteryMaxValue * 100, MidpointRounding.AwayFromZero);
        }
    }
}
