/*
 * Turns iCalendar text into CustomBooking appointments through the Telerik importer.
 * ParseUtcDateFromString reads compact UTC timestamps, and it also accepts date-only values by
 * treating them as midnight. ApplyAdditionalData wraps each imported appointment in a
 * CustomBooking and fills UniqueId and DateCreate from the UID and DTSTAMP properties.
 */
namespace WellaVo.Infrastructure
{
    using Telerik.Windows.Controls.ScheduleView;
    using Telerik.Windows.Controls.ScheduleView.ICalendar;
    using System;

    public class CustomAppointmentCalendarImporter : AppointmentCalendarImporter
    {
        /// <summary>
        /// Tries the full "yyyyMMddTHHmmssZ" form first. If that fails, it appends "T000000Z" and
        /// retries, so an eight-digit date-only value becomes 00:00:00 UTC on that day. If the
        /// retry also fails, its FormatException reaches the caller. The result is always marked as
        /// DateTimeKind.Utc.
        /// </summary>
        public static DateTime ParseUtcDateFromString(string date)
        {
            try
            {
                return DateTime.SpecifyKind(DateTime.ParseExact(date, "yyyyMMdd\\THHmmss\\Z", (IFormatProvider)null), DateTimeKind.Utc);
            }
            catch (FormatException)
            {
                return DateTime.SpecifyKind(DateTime.ParseExact(date + "T000000Z", "yyyyMMdd\\THHmmss\\Z", (IFormatProvider)null), DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Replaces the base appointment with a new CustomBooking, so every imported item can be
        /// cast to CustomBooking. DateCreate falls back to the current UTC time when DTSTAMP is
        /// absent.
        /// </summary>
        protected override IAppointment ApplyAdditionalData(IAppointment appointment, CalObject calObject)
        {
            appointment = base.ApplyAdditionalData(appointment, calObject);
            CustomBooking customBooking = new CustomBooking();
            customBooking.CopyFrom(appointment);
            if (calObject.ContainsProperty("UID"))
                customBooking.UniqueId = calObject["UID"].Value;
            if (calObject.ContainsProperty("DTSTAMP"))
            {
                customBooking.DateCreate = CustomAppointmentCalendarImporter.ParseUtcDateFromString(calObject["DTSTAMP"].Value);
            }
            else
                customBooking.DateCreate = DateTime.UtcNow;
            return (IAppointment)customBooking;
        }
    }
}
