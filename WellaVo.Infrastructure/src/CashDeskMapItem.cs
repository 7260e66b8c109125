/*
 * Places a cash desk on the map from the cash desk fields of the shared Data record. It sets
 * position, speed, heading and online state, stamps the entry time from the cash desk date, and
 * switches the icon to the OldData brush once that date is fifteen minutes old. Otherwise coloring
 * falls back to the speed rule. ChangeColorByDate reads UniversalEntryTime, so SetEntryTime has to
 * have run first for the age check to apply.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    public class CashDeskMapItem : MapAssetItem
    {
        public CashDeskMapItem() : base()
        {
            this.IsCashDesk = true;

        }

        protected override void SetBaseProperties()
        {
            // If either coordinate is missing, Location is not touched and the item keeps whatever
            // position it had before.
            if (Data.CashDeskLatitude != null && Data.CashDeskLongitude != null)
            {
                this.Location = new Location(Data.CashDeskLatitude.Value, Data.CashDeskLongitude.Value);
            }
            Speed = (double?)Data.Speed;
            Heading = (double?)Data.Heading;
            this.Online = Data.Online;
        }

        protected override void SetEntryTime()
        {
            bool isDaylightSavingTime = TimeZone.CurrentTimeZone.IsDaylightSavingTime(DateTime.Now);
            if (Data.CashDeskDate != null)
            {
                EntryTime = Data.CashDeskDate.Value.ToString(CultureInfo.CurrentCulture);
                // The date is stored as is, with no time zone conversion, and ChangeColorByDate
                // compares it with local DateTime.Now.
                UniversalEntryTime = Data.CashDeskDate.Value;
            }
            else
            {
                EntryTime = MapAssetItem.EmptyData;
            }
        }

        public override void ChangeColorByDate()
        {
            TimeSpan? timeSpan = UniversalEntryTime != null ? (DateTime.Now - UniversalEntryTime.Value) : (TimeSpan?) null;
            // An entry at 10:00 checked at 10:15 is 15 minutes old and counts as old. At 10:14 it
            // is not, and with no entry time at all the speed rule applies.
            if (timeSpan != null && timeSpan.Value.TotalMinutes >= 15)
            {
                IconColorBrush = Application.Current.Resources["OldData"] as System.Windows.Media.SolidColorBrush;
                IsOldData = true;
                return;
            }
            ChangeColorBySpeed();
        }

        protected override void SetInfo()
        {
            base.SetInfo();
            // base.SetInfo runs first, so the device number is appended on its own line after the
            // base text.
            Info += string.Format("\n{0}: {1}", MapAssetItem.deviceNo, Data.DeviceNo);
        }
    }
}
