/*
 * Edits the default map center, kept in a Setup row as one string of latitude and longitude joined
 * by a semicolon. Initialization loads the row by name, ignoring case, and splits its value into
 * the two nullable coordinates. Saving rebuilds the string from those coordinates before handing
 * off to the base save, and the form is valid only when both coordinates are set.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Globalization;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DefaultMapCenterFromViewModel : FormViewModelBase<Setup>
    {
        #region Fields
        private double? latitude;
        private double? longitude;
        #endregion

        #region Properties
        public double? Latitude
        {
            get { return latitude; }
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an already empty
                // coordinate raises no notification.
                if (Nullable.Equals(latitude,value))
                    return;

                latitude = value;
                OnPropertyChanged("Latitude");
            }
        }

        public double? Longitude
        {
            get { return longitude; }
            set
            {
                if (Nullable.Equals(longitude, value))
                    return;

                longitude = value;
                OnPropertyChanged("Longitude");
            }
        }

        public string Culture
        {
            get { return CultureInfo.InvariantCulture.Name; }
        }
        #endregion

        #region Methods
        public override void InitModel()
        {
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("DeviceLocation.DefaultMapCenter", x.Name, true) == 0);
            // Parsing has to follow the lookup because it reads EditObject; a missing row or null
            // value leaves both coordinates null.
            SetCurrentLatitudeLongitude();            
        }

        public override void SaveChanges()
        {
            // The string is rebuilt from the current coordinates before the base save runs.
            EditObject.Value = CreateValue();
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Both coordinates must be present, matching CreateValue, which reads Latitude.Value
            // and Longitude.Value.
            if (Latitude.HasValue)
                if (Longitude.HasValue)
                    return true;

            return false;
        }

        private void SetCurrentLatitudeLongitude()
        {
            if (EditObject == null || EditObject.Value == null)
                return;
            
            // For example "52.52;13.405" splits into "52.52" and "13.405".
            var array = EditObject.Value.Split(';');

            double lat;
            // Invariant culture keeps '.' as the decimal separator whatever the user's culture; a
            // part that fails to parse leaves its coordinate unchanged.
            if (double.TryParse(array[0], NumberStyles.Any, CultureInfo.InvariantCulture, out lat))
                Latitude = lat;

            double lng;
            if (double.TryParse(array[1], NumberStyles.Any, CultureInfo.InvariantCulture, out lng))
                Longitude = lng;
        }

        private string CreateValue()
        {
            StringBuilder sb = new StringBuilder();
            // Writes the same invariant format that SetCurrentLatitudeLongitude reads, so 52.52
            // and 13.405 round-trip as "52.52;13.405".
            sb.Append(Latitude.Value.ToString(CultureInfo.InvariantCulture));
            sb.Append(";");
            sb.Append(Longitude.Value.ToString(CultureInfo.InvariantCulture));

            return sb.ToString();
        }
        #endregion
    }
}
