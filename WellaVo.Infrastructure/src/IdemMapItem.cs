using System;
using System.Globalization;
using System.Windows;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Map marker for an Idem device, placed from the telematics coordinates.
    /// </summary>
    public class IdemMapItem : MapAssetItem
    {
        protected override void SetBaseProperties()
        {
            if (Data.TelematicsLatitude != null && Data.TelematicsLongitude != null)
            {
                this.Location = new Location(Data.TelematicsLatitude.Value, Data.TelematicsLongitude.Value);
            }
            Speed = (double?)Data.Speed;
            Heading = (double?)Data.Heading;
            this.Online = Data.Online;
        }

        protected override void SetEntryTime()
        {
            // The device time is stored in UTC and shown in local time.
            if (Data.UniversalDeviceTime != null)
            {
                DateTime localeTime = Data.UniversalDeviceTime.Value.ToLocalTime();

                UniversalEntryTime = localeTime;
                EntryTime = localeTime.ToString(CultureInfo.CurrentCulture);

            }
            else
            {
                EntryTime = MapAssetItem.EmptyData;
            }
        }
    }
}
