/*
 * Builds one bindable quick-view entry for a telematics service from a provider string, a service
 * name and a settings lookup. CreateQuickViewItem finds the matching setting, and assigning
 * Setting copies its icon name, name, description and measure unit code onto the item, then calls
 * DeserializeAdditionalSetting. Setters ignore equal values and raise change notifications only on
 * a real change. ButtonPath and ServiceNameWithProviderName are computed from those copied values
 * and the provider.
 */
namespace WellaVo.Infrastructure
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    using WellaVo.Data.Models;

    public class QuickViewItem : ServiceItem
    {
        /// <summary>
        /// Each instance starts with a fresh GUID string, so two items for the same service stay
        /// distinct until the identifier is reassigned.
        /// </summary>
        private string uniqueIdentifier = Guid.NewGuid().ToString();
        public QuickViewItem()
        {
            // Needs Application.Current to exist; a missing key or a non-brush resource leaves
            // Color null through the as-cast.
            this.Color = Application.Current.Resources["NotAvailableBrush"] as Brush;
            this.IsVisible = true;
        }

        #region UniqueIndentier

        public string UniqueIdentifier
        {
            get => this.uniqueIdentifier;
            set
            {
                if (string.Equals(this.uniqueIdentifier, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.uniqueIdentifier = value;
                this.OnPropertyChanged(nameof(this.UniqueIdentifier));
            }
        }
        #endregion

        #region ServiceProvider

        private TelematicsEnumServiceEnum serviceProvider;
        public TelematicsEnumServiceEnum ServiceProvider
        {
            get => this.serviceProvider;
            set
            {
                if (this.serviceProvider == value)
                {
                    return;
                }

                this.serviceProvider = value;
                // The combined name has no setter of its own, so its change must be announced here
                // whenever the provider changes.
                this.OnPropertyChanged(nameof(ServiceNameWithProviderName));
                this.OnPropertyChanged(nameof(this.ServiceProvider));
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
                // A null setting is stored, but the text, icon and unit fields keep whatever was
                // copied from the previous setting.
                if (this.setting != null)
                {
                    this.IconResourceName = this.setting.IconName;
                    this.ServiceText = this.setting.Name;
                    this.ServiceDescription = this.setting?.Description;
                    this.MeasureUnit = this.setting?.MeasureUnit?.Code;
                    this.DeserializeAdditionalSetting();
                }
            }
        }

        #endregion

        #region IsSelectedInQuickView

        private bool isSelectedInQuickView;
        public bool IsSelectedInQuickView
        {
            get => this.isSelectedInQuickView;
            set
            {
                if (this.isSelectedInQuickView == value)
                {
                    return;
                }

                this.isSelectedInQuickView = value;
                this.OnPropertyChanged(nameof(this.IsSelectedInQuickView));
            }
        }
        #endregion

        #region ServiceNameWithProviderName

        /// <summary>
        /// Enum.GetName returns null for an undefined provider value, and concatenation treats that
        /// as empty, so ServiceText "Speed" would give "Speed - ".
        /// </summary>
        public string ServiceNameWithProviderName => this.ServiceText + " - " + Enum.GetName(this.ServiceProvider.GetType(), this.ServiceProvider);
        #endregion

        #region ButtonPath
        public Geometry ButtonPath
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.IconResourceName))
                {
                    return Geometry.Empty;
                }
                return Icon.GetGeometryByServiceName(this.IconResourceName, true);
            }
        }
        #endregion

        public static TelematicsEnumServiceEnum GetServiceProvider(string serviceProvider)
        {
            TelematicsEnumServiceEnum orderCode = TelematicsEnumServiceEnum.None;
            // Parsing is case-sensitive, and a numeric string parses even when no member has that
            // value; null or unmatched text falls back to None.
            if (Enum.TryParse(serviceProvider, out orderCode))
            {
                return orderCode;
            }
            return TelematicsEnumServiceEnum.None;
        }

        public static QuickViewItem CreateQuickViewItem(string serviceProvider, string serviceName, TelematicsSeriviceExtension serviceList)
        {
            // The lookup may return null, in which case the item keeps only the name and provider
            // and ButtonPath yields Geometry.Empty.
            var setting = serviceList.FindServiceSetting(serviceProvider, serviceName);
            // Initializers run in order, so Setting fills ServiceText before ServiceProvider
            // raises the combined-name notification.
            var result = new QuickViewItem
            {
                ServiceName = serviceName,
                Setting = setting,
                IconResourceName = setting?.IconName,
                ServiceProvider = GetServiceProvider(serviceProvider),
            };
            return result;
        }
    }
}
