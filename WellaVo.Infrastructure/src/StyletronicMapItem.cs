namespace WellaVo.Infrastructure
{
    using System;
    using System.Globalization;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// Represents an item on the map configuration for a device based on Styletronic provider.
    /// </summary>
    public class StyletronicMapItem : MapAssetItem
    {
        /// <summary>
        /// Sets all needed properties on MapAssetItem based on data in the LocationDataInfo source object.
        /// </summary>
        protected override void SetBaseProperties()
        {
            // Location is only set when both coordinates are present; otherwise the previous
            // location is kept.
            if (this.Data.TelematicsLatitude != null && this.Data.TelematicsLongitude != null)
            {
                this.Location = new Location((double)this.Data.TelematicsLatitude, (double)this.Data.TelematicsLongitude);
            }

            this.Speed = this.Data.Speed == null ? (double?)null : (double?)this.Data.Speed;
            this.Heading = this.Data.Heading == null ? (double?)null : (double?)this.Data.Heading;
            this.Online = this.Data.Online;
        }

        /// <summary>
        /// Sets the EntryTime based on LocationDataInfo.UniversalDeviceTime.
        /// </summary>
        protected override void SetEntryTime()
        {
            if (this.Data.UniversalDeviceTime != null)
            {
                DateTime entryTime = ((DateTime)this.Data.UniversalDeviceTime).ToLocalTime();

                this.UniversalEntryTime = entryTime;
                this.EntryTime = entryTime.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                this.EntryTime = EmptyData;
            }
        }
    }
}
