/*
 * Edit form for one numeric map-related setup entry named by the first parameter. InitModel first
 * picks a localized label, bounds and input mask that match the entry's name, then loads the entry
 * and parses its text into the nullable Value. Parsing here and formatting in SaveChanges both use
 * the invariant culture, so the stored text does not depend on the user's regional settings. The
 * view binds to these properties, and each setter raises PropertyChanged only when the value
 * actually changes.
 */
namespace WellaVo.Administration
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Linq;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WPFLocalizeExtension.Extensions;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class MapSettingsFormViewModel : FormViewModelBase<Setup>
    {
        /// <summary>
        /// Value is nullable so that a missing or unparsable stored value shows as empty rather
        /// than as 0, and IsModelValid relies on that.
        /// </summary>
        private double? value;

        private string labelValue;

        private double maxValue;

        private double minValue;

        private string mask;

        public double? Value
        {
            get
            {
                return this.value;
            }

            set
            {
                if (Nullable.Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        public string LabelValue
        {
            get
            {
                return this.labelValue;
            }

            set
            {
                if (string.Equals(this.labelValue, value))
                {
                    return;
                }

                this.labelValue = value;
                OnPropertyChanged("LabelValue");
            }
        }

        public double MaxValue
        {
            get
            {
                return this.maxValue;
            }

            set
            {
                if (this.maxValue == value)
                {
                    return;
                }

                this.maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public double MinValue
        {
            get
            {
                return this.minValue;
            }

            set
            {
                if (this.minValue == value)
                {
                    return;
                }

                this.minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public string Mask
        {
            get
            {
                return this.mask;
            }

            set
            {
                if (string.Equals(this.mask, value))
                {
                    return;
                }

                this.mask = value;
                OnPropertyChanged("Mask");
            }
        }

        /// <summary>
        /// Exposes to the view the name of the invariant culture, which is the same culture used to
        /// parse and store Value.
        /// </summary>
        public string Culture
        {
            get
            {
                return CultureInfo.InvariantCulture.Name;
            }
        }

        public override void InitModel()
        {
            var resourceName = Parameters[0] as string;

            // Latitude runs from -90 to 90. Names are compared ignoring case, so
            // "xserver.centermaplat" matches as well.
            if (string.Compare(resourceName, "XServer.CenterMapLat", ignoreCase: true) == 0)
            {
                LabelValue = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "Latitude"));
                MaxValue = 90d;
                MinValue = -90d;
                Mask = "#3.6";
            }

            if (string.Compare(resourceName, "XServer.CenterMapLng", ignoreCase: true) == 0)
            {
                LabelValue = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "Longitude"));
                MaxValue = 180d;
                MinValue = -180d;
                Mask = "#3.6";
            }

            // Two different setting names share one non-negative range whose only upper bound is
            // double.MaxValue. A name that matches none of these branches leaves the label and
            // mask null and both bounds at 0.
            if (string.Compare(resourceName, "CompanyApproach.Tolerance", ignoreCase: true) == 0
                || string.Compare(resourceName, "DeviceLocation.Distance", ignoreCase: true) == 0)
            {
                LabelValue = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "Value"));
                MaxValue = double.MaxValue;
                MinValue = 0d;
                Mask = "#2.2";
            }

            this.EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(resourceName, x.Name, ignoreCase: true) == 0);

            double dValue;

            // NumberStyles.Any with the invariant culture reads "52.52" as 52.52 whatever the UI
            // culture is. If parsing fails, Value keeps its previous content, which is null for a
            // new form.
            if (double.TryParse(EditObject.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dValue))
            {
                Value = dValue;
            }
        }

        public override void SaveChanges()
        {
            // Formats with the invariant culture so that InitModel can read the text back: 52.52
            // is stored as "52.52", never as "52,52".
            EditObject.Value = Value.Value.ToString(CultureInfo.InvariantCulture);
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Any parsed number is accepted here; MinValue and MaxValue are not checked.
            return Value.HasValue ? true : false;
        }
    }
}
