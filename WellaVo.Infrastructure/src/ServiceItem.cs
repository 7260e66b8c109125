/*
 * Serves as the bindable base for one telematics service shown in the map UI. The raw ServiceValue
 * string is combined with a TelematicsServicesSetting and with extended settings deserialized from
 * that setting's JSON. ApplySettings needs both settings, so Setting must be assigned and
 * DeserializeAdditionalSetting run before it has any effect. It then derives the icon, texts,
 * unit, color, display value and progress-bar bounds, choosing among status, boolean, display-only
 * and numeric-range rules by value type. FormattedValue is computed on each read, so every
 * property it depends on raises its change notification alongside its own.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Newtonsoft.Json;
using DateTimePicker = Telerik.Windows.Controls.DateTimePicker;


namespace WellaVo.Infrastructure
{
    public abstract class ServiceItem : BindableBase
    {
        protected const string EmptyData = "---|---";
        /// <summary>
        /// FormattedValue shows this whenever the raw value is null, empty or whitespace.
        /// </summary>
        protected const string NotAvailable = "-";
        /// <summary>
        /// Resolved once, when the type is first used, and shared by all instances.
        /// </summary>
        protected static readonly string Delete = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Delete");
        /// <summary>
        /// Read once at type initialization, so Application.Current and the resource must already
        /// exist by then. The as-cast yields null if the resource is missing or is not a
        /// SolidColorBrush.
        /// </summary>
        protected static readonly SolidColorBrush NotAvailableBrush = System.Windows.Application.Current.Resources["NotAvailableBrush"] as SolidColorBrush;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceItem"/> class.
        /// </summary>
        public ServiceItem()
        {
            // Looks the resource up again, here as a plain Brush, so each item starts with the
            // not-available color until ApplySettings or SetServicesColor assigns another.
            Color = System.Windows.Application.Current.Resources["NotAvailableBrush"] as Brush;
            IsVisible = true;
        }

        /// <summary>
        /// Service Icon Resource Name
        /// </summary>
        public virtual string IconResourceName
        {
            get { return _iconResourceName; }
            set
            {
                // Each setter compares with the stored value and returns early when they are
                // equal, so no change notification is raised for an unchanged value.
                if (string.Equals(_iconResourceName, value, StringComparison.Ordinal)) return;

                _iconResourceName = value;
                OnPropertyChanged(nameof(this.IconResourceName));
            }
        }

        /// <summary>
        /// Indicates whether to share the service in the Services Menu
        /// </summary>
        public bool IsDisplayOnly
        {
            get { return _isDisplayOnly; }
            set
            {
                if (_isDisplayOnly == value) return;

                _isDisplayOnly = value;
                OnPropertyChanged(nameof(this.IsDisplayOnly));
            }
        }

        /// <summary>
        /// Service Description
        /// </summary>
        public virtual string ServiceText
        {
            get { return _serviceText; }
            set
            {
                if (string.Equals(_serviceText, value, StringComparison.Ordinal)) return;

                _serviceText = value;
                OnPropertyChanged(nameof(this.ServiceText));
            }
        }

        /// <summary>
        /// Service Name which serivce provider delivers
        /// </summary>
        public string ServiceName
        {
            get { return _serviceName; }
            set
            {
                if (string.Equals(_serviceName, value, StringComparison.Ordinal)) return;

                _serviceName = value;
                OnPropertyChanged(nameof(this.ServiceName));
            }
        }

        /// <summary>
        /// Service Display Value
        /// </summary>
        public string DisplayValue
        {
            get { return _displayValue; }
            set
            {
                if (string.Equals(_displayValue, value, StringComparison.Ordinal)) return;

                _displayValue = value;
                // FormattedValue has neither a setter nor a backing field, so its notification is
                // raised here. For status and enum types, the formatted text is taken from
                // DisplayValue.
                OnPropertyChanged(nameof(this.FormattedValue));
                OnPropertyChanged(nameof(this.DisplayValue));
            }
        }

        /// <summary>
        /// Service Value
        /// </summary>
        public string ServiceValue
        {
            get { return _serviceValue; }
            set
            {
                if (string.Equals(_serviceValue, value, StringComparison.Ordinal)) return;

                _serviceValue = value;
                // The raw value is the main input of FormattedValue, so bindings to the formatted
                // text are told to refresh too.
                OnPropertyChanged(nameof(this.FormattedValue));
                OnPropertyChanged(nameof(this.ServiceValue));
            }
        }

        /// <summary>
        /// The formatted service value
        /// </summary>
        public virtual string FormattedValue
        {
            // Recomputed on every read from ServiceValue, MeasureUnit, AdditionalSetting and
            // DisplayValue.
            get { return GetFormattedValue(ServiceValue); }
        }

        /// <summary>
        /// Service color
        /// </summary>
        public Brush Color
        {
            get { return _color; }
            set
            {
                if (Equals(_color, value)) return;

                _color = value;
                OnPropertyChanged(nameof(this.Color));
            }
        }

        /// <summary>
        /// Service Description
        /// </summary>
        public virtual string ServiceDescription
        {
            get { return _serviceDescription; }
            set
            {
                if (string.Equals(_serviceDescription, value, StringComparison.Ordinal)) return;

                _serviceDescription = value;
                OnPropertyChanged(nameof(this.ServiceDescription));
            }
        }

        /// <summary>
        /// The measure unit code which will displayed
        /// </summary>
        public virtual string MeasureUnit
        {
            get { return _measureUnit; }
            set
            {
                if (string.Equals(_measureUnit, value, StringComparison.Ordinal)) return;

                _measureUnit = value;
                // The unit is appended to the formatted text, so that text must be re-read as
                // well.
                OnPropertyChanged(nameof(this.FormattedValue));
                OnPropertyChanged(nameof(this.MeasureUnit));
            }
        }

        /// <summary>
        /// Indiicates whether to display the service
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value) return;

                _isVisible = value;
                OnPropertyChanged(nameof(this.IsVisible));
            }
        }

        /// <summary>
        /// The min progress bar
        /// </summary>
        public double ProgressBarMin
        {
            get { return _progressBarMin; }
            set
            {
                if (_progressBarMin == value) return;

                _progressBarMin = value;
                OnPropertyChanged(nameof(this.ProgressBarMin));
            }
        }

        /// <summary>
        /// The max progress bar
        /// </summary>
        public double ProgressBarMax
        {
            get { return _progressBarMax; }
            set
            {
                if (_progressBarMax == value) return;

                _progressBarMax = value;
                OnPropertyChanged(nameof(this.ProgressBarMax));
            }
        }

        /// <summary>
        /// The number vaue
        /// </summary>
        public double NumberValue
        {
            get { return _numberValue; }
            set
            {
                if (_numberValue == value) return;

                _numberValue = value;
                OnPropertyChanged(nameof(this.NumberValue)); ;
            }
        }

        /// <summary>
        /// Some settings about the service parameters, which are filled in the Manager
        /// </summary>
        public virtual TelematicsServicesSetting Setting
        {
            get { return _setting; }
            set
            {
                if (Equals(_setting, value)) return;

                _setting = value;
                OnPropertyChanged(nameof(this.Setting));
            }
        }

        /// <summary>
        /// Additional service settings like color, min,max value etc.
        /// </summary>
        public ExtendedTelematicsServiceSettings AdditionalSetting
        {
            get { return _additionalSetting; }
            set
            {
                if (Equals(_additionalSetting, value)) return;

                _additionalSetting = value;
                // The extended settings decide the percent suffix and the DisplayValue
                // substitution, so the formatted text changes with them.
                OnPropertyChanged(nameof(this.FormattedValue));
                OnPropertyChanged(nameof(this.AdditionalSetting));
            }
        }

        /// <summary>
        ///  Gets the formatted value of the service
        /// </summary>
        /// <param name="serviceValue">The service value to be formateed</param>
        /// <returns>formatted string value</returns>
        public string GetFormattedValue(string serviceValue)
        {
            // A blank value always shows "-", whatever the unit or value type.
            if (string.IsNullOrWhiteSpace(serviceValue))
            {
                return NotAvailable;
            }


            // The unit is prefixed with a space: value "12.5" with unit "km" gives "12.5 km".
            string fMeasureUnit = !string.IsNullOrWhiteSpace(MeasureUnit) ? $" {MeasureUnit}" : null;
            string fValue = serviceValue;

            // For status and enum types, the shown text is DisplayValue, not the raw value. If
            // DisplayValue is null, only the unit suffix remains, or an empty string when there is
            // no unit either.
            if (AdditionalSetting?.Type == (int)TelematicsValueType.Satuses || AdditionalSetting?.Type == (int)TelematicsValueType.Enum)
            {
                fValue = DisplayValue;
            }

            // Percent replaces any unit with "%" and no space, so "12.5" becomes "12.5%".
            if (AdditionalSetting?.IsPercent == true)
            {
                fMeasureUnit = "%";
            }


            return string.Format("{0}{1}", fValue, fMeasureUnit);
        }

        /// <summary>
        /// Applies the setting accotding the serviceValue
        /// </summary>
        public virtual void ApplySettings()
        {
            // If either setting is missing, nothing changes, including Color, so the item keeps
            // whatever color it already has.
            if (Setting == null || AdditionalSetting == null)
            {
                return;
            }

            // The type is stored as an int and cast to the enum. A value with no case in the
            // switch below only updates the icon, texts and unit.
            var valueType = (TelematicsValueType)AdditionalSetting.Type;

            // Only Number-type services are flagged.
            IsDisplayOnly = valueType == TelematicsValueType.Number;
            IconResourceName = Setting.IconName;
            ServiceText = Setting.Name;
            ServiceDescription = Setting.Description;
            // The unit is refreshed only when there is a value. For a blank value, the old unit
            // stays, but FormattedValue shows "-" anyway.
            if (!string.IsNullOrWhiteSpace(ServiceValue))
            {
                MeasureUnit = Setting?.MeasureUnit?.Code;
            }

            switch (valueType)
            {
                // Color and DisplayValue come from the first status whose Name matches the value.
                // With no match, the result is the not-available brush and a null DisplayValue.
                case TelematicsValueType.Satuses:
                    var statusBrush = SetStatusSettings(ServiceValue);
                    Color = statusBrush.Item1;
                    DisplayValue = statusBrush.Item2;
                    break;
                case TelematicsValueType.Boolean:
                    // SetBooleanSettings also writes DisplayValue as a side effect.
                    Color = SetBooleanSettings(this);
                    break;
                case TelematicsValueType.DisplayOnly:
                    if (!string.IsNullOrWhiteSpace(ServiceValue))
                    {
                        // DisplayOnlyColor must have a value whenever ServiceValue is non-blank;
                        // otherwise reading Value throws InvalidOperationException.
                        Color = new SolidColorBrush(AdditionalSetting.DisplayOnlyColor.Value);
                    }
                    else
                    {
                        Color = NotAvailableBrush;
                    }
                    break;
                case TelematicsValueType.Number:
                    // Only the brush is used here and the critical flag is dropped. The call also
                    // sets NumberValue and the progress-bar bounds as side effects.
                    var critical = GetBrushAndCriticalByValue(ServiceValue);
                    Color = critical.Item1;
                    break;
            }

            // Raised explicitly at the end so the formatted text is re-read even when none of the
            // setters above changed a value. The Prism expression overload takes the property name
            // from the lambda.
            OnPropertyChanged(() => this.FormattedValue);
        }

        /// <summary>
        /// Gets the color from the settings according serviceValue
        /// </summary>
        /// <param name="serviceValue">The value that the servcie returns</param>
        /// <returns>Tuple with indicates the brush and whether the range is critical</returns>
        public Tuple<SolidColorBrush, bool> GetBrushAndCriticalByValue(string serviceValue)
        {
            double value;
            // Parsed with the invariant culture and NumberStyles.Any, which accepts a sign,
            // surrounding whitespace, currency symbols and thousands separators. For example,
            // "12.5" becomes 12.5 and "1,250" becomes 1250.
            if (!double.TryParse(serviceValue, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out value))
            {
                // An unparsable value resets the bar to 0..100 with value 0 and returns the
                // not-available brush, not flagged critical.
                NumberValue = 0d;
                ProgressBarMin = 0d;
                ProgressBarMax = 100d;
                return new Tuple<SolidColorBrush, bool>(NotAvailableBrush, false);
            }

            NumberValue = value;
            // The bar bounds come from the main range. AdditionalSetting must not be null here;
            // ApplySettings guarantees this before calling.
            ProgressBarMin = AdditionalSetting.MainLower;
            ProgressBarMax = AdditionalSetting.MainUpper;

            Range critical = Range.Create(AdditionalSetting.CriticalLower, AdditionalSetting.CriticalUpper);
            Range normal = Range.Create(AdditionalSetting.NormalLower, AdditionalSetting.NormalUpper);
            Range danger = Range.Create(AdditionalSetting.DangerLower, AdditionalSetting.DangerUpper);

            // The ranges are checked in the order critical, normal, danger, and the first
            // containing range wins, so an overlap resolves to critical. With critical 0–10,
            // normal 10–80 and danger 80–100: 5 gives the critical color and true, 95 gives the
            // danger color and false, and 150 falls through to not-available. Only the critical
            // case returns true.
            if (critical.Contains(value))
            {
                return new Tuple<SolidColorBrush, bool>(new SolidColorBrush(AdditionalSetting.CriticalColor.Value), true);
            }

            if (normal.Contains(value))
            {
                return new Tuple<SolidColorBrush, bool>(new SolidColorBrush(AdditionalSetting.NormalColor.Value), false);
            }

            if (danger.Contains(value))
            {
                return new Tuple<SolidColorBrush, bool>(new SolidColorBrush(AdditionalSetting.DangerColor.Value), false);
            }

            return new Tuple<SolidColorBrush, bool>(NotAvailableBrush, false);
        }

        protected void DeserializeAdditionalSetting()
        {
            // Setting must not be null. Blank JSON leaves AdditionalSetting untouched, so if none
            // was ever set, ApplySettings stays a no-op. Assigning through the property raises its
            // notifications.
            if (!string.IsNullOrWhiteSpace(Setting.TelematicsSettings))
            {
                AdditionalSetting = JsonConvert.DeserializeObject<ExtendedTelematicsServiceSettings>(Setting.TelematicsSettings);
            }
        }

        /// <summary>
        /// Reads and writes the passed item's value and DisplayValue, but takes the display strings
        /// and colors from this instance's AdditionalSetting. ApplySettings passes the instance
        /// itself.
        /// </summary>
        private SolidColorBrush SetBooleanSettings(ServiceItem serviceSetting)
        {
            if (string.IsNullOrWhiteSpace(serviceSetting.ServiceValue))
            {
                return NotAvailableBrush;
            }

            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case, with surrounding
                // whitespace. A value such as "1" or "yes" throws FormatException, which yields
                // the not-available brush and leaves DisplayValue unchanged.
                var boolValue = Convert.ToBoolean(serviceSetting.ServiceValue);
                serviceSetting.DisplayValue = boolValue ? AdditionalSetting.TrueDisplayValue : AdditionalSetting.FalseDisplayValue;

                // TrueColor and FalseColor must be set; otherwise reading Value throws
                // InvalidOperationException.
                return boolValue ? new SolidColorBrush(AdditionalSetting.TrueColor.Value) : new SolidColorBrush(AdditionalSetting.FalseColor.Value);
            }
            catch (FormatException)
            {
                return NotAvailableBrush;
            }

        }

        private Tuple<SolidColorBrush, string> SetStatusSettings(string serviceValue)
        {
            foreach (var status in AdditionalSetting.Statuses)
            {
                // string.Compare here is case-sensitive and culture-sensitive. A matching status
                // without a color is skipped, and the search continues with later statuses.
                if (string.Compare(status.Name, serviceValue) == 0)
                {
                    if (status.Color.HasValue)
                    {
                        return new Tuple<SolidColorBrush, string>(new SolidColorBrush(status.Color.Value), status.DisplayValue);
                    }
                }
            }

            // A null DisplayValue makes FormattedValue for status types show only the unit suffix.
            return new Tuple<SolidColorBrush, string>(NotAvailableBrush, null);
        }

        private string _iconResourceName;
        private bool _isDisplayOnly;
        private string _serviceText;
        private string _serviceName;
        private string _displayValue;
        private string _serviceValue;
        private Brush _color;
        private string _serviceDescription;
        private string _measureUnit;
        private bool _isVisible;
        private double _progressBarMin;
        private double _progressBarMax;
        private double _numberValue;
        private TelematicsServicesSetting _setting;
        private ExtendedTelematicsServiceSettings _additionalSetting;
    }
}
