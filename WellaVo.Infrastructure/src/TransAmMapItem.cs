/*
 * Map marker for a TransAM record: takes position, speed, heading and online state from the
 * TransAm fields, shows the entry time in local time, and lights GPS signal icons according to the
 * used satellite count.
 */
using Telerik.Windows.Controls.Map;
using System;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace WellaVo.Infrastructure
{
    public class TransAmMapItem : MapAssetItem
    {
        protected override void SetBaseProperties()
        {
            // Location is set only when both coordinates are present; otherwise it keeps its
            // earlier value.
            if (Data.TransAmLatitude != null && Data.TransAmLongitude != null)
                Location = new Location((double)Data.TransAmLatitude, (double)Data.TransAmLongitude);
            Speed = Data.TransAmSpeed;
            Heading = (double?)(int?)Data.TransAmDirection;
            // A null status leaves Online null, 0 means offline and any other value means online.
            Online = Data.TransAmStatus == null ? (bool?)null : (Data.TransAmStatus == 0 ? false : true);
        }


        /// <summary>
        /// Shows the entry time in local time.
        /// </summary>
        protected override void SetEntryTime()
        {
            if (Data.TransAMEntryTime.HasValue)
            {
                // Both EntryTime and UniversalEntryTime get this converted local time.
                var universalEntryTime = Data.TransAMEntryTime.Value.ToLocalTime();

                EntryTime = universalEntryTime.ToString(CultureInfo.CurrentCulture);
                UniversalEntryTime = universalEntryTime;
            }
            else
            {
                // Without an entry time the text shows the EmptyData placeholder, and
                // UniversalEntryTime is left unchanged.
                EntryTime = EmptyData;
            }
        }

        public override void ChangeGpsSatellites()
        {
            // Runs synchronously on the UI thread, because it replaces brushes in GpsIconColors.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var standByBrush = Application.Current.Resources["StandByBrush"] as SolidColorBrush;
                // Lights ceil(satellites / 2) icons from the start. Example: 5 satellites gives
                // ceil(2.5) = 3, so indices 0–2 are lit and the rest are empty; 0 satellites
                // lights none.
                for (int i = 0; i < GpsIconColors.Count; i++)
                {
                    if (Data.TransAmUsedSatellites == null)
                    {
                        GpsIconColors[i] = EmptySignalBrush;
                    }
                    else if ((int)Math.Ceiling((double)Data.TransAmUsedSatellites / 2) >= i + 1)
                    {
                        // The brushes are compared by reference, so a lit icon turns red only when
                        // IconColorBrush is the exact StandByBrush resource object; otherwise it
                        // takes the icon color.
                        if (IconColorBrush == standByBrush)
                            GpsIconColors[i] = Application.Current.Resources["ErrorBrush"] as SolidColorBrush;
                        else
                            GpsIconColors[i] = IconColorBrush;
                    }
                    else
                    {
                        GpsIconColors[i] = EmptySignalBrush;
                    }
                }
            });
        }
    }
}
