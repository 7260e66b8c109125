/*
 * Extends the Telerik iCalendar exporter so each CustomBooking event carries booking fields:
 * organizer, UID, sequence, status, timestamp and company name. AddCalProperty replaces a property
 * in place or adds it, so repeated exports never duplicate a name.
 */
namespace WellaVo.Infrastructure
{
    using WellaVo.Data.Models;
    using Telerik.Windows.Controls.ScheduleView;
    using Telerik.Windows.Controls.ScheduleView.ICalendar;
    using System;
    using System.Globalization;
    using System.Data.Entity;

    public class CutstomAppointmentCalendarExporter : AppointmentCalendarExporter
    {
        /// <summary>
        /// When a property with this name exists, the new one takes its slot. For example, an
        /// existing UID at index 2 is removed and the replacement is inserted at index 2, so
        /// property order is kept. Otherwise the new property is appended.
        /// </summary>
        public CalProperty AddCalProperty(CalObject calObject, string name, string value)
        {
            CalProperty calProperty = new CalProperty(name, value);
            int index = -1;
            if (calObject.ContainsProperty(name))
                index = calObject.Properties.IndexOf(calObject[name]);
            if (index > -1)
            {
                calObject.Properties.RemoveAt(index);
                calObject.Properties.Insert(index, calProperty);
            }
            else
                calObject.Properties.Add(calProperty);
            return calProperty;
        }

        protected override void WriteAdditionalDataForAppointment(IAppointment appointment, CalObject calObject)
        {
            base.WriteAdditionalDataForAppointment(appointment, calObject);
            CustomBooking customBooking = appointment as CustomBooking;
            if (customBooking == null)
                return;
            // ORGANIZER is created with no value. Its CN and MAILTO parameters are added to the
            // returned property afterwards.
            CalProperty calProperty = AddCalProperty(calObject, "ORGANIZER", value: (string)null);
            AddCalProperty(calObject, "UID", customBooking.Booking.Guid);
            calProperty.Parameters.Add("CN", customBooking.OrganizerName);
            calProperty.Parameters.Add("MAILTO", customBooking.OrganizerEmail);
            AddCalProperty(calObject, "SEQUENCE", customBooking.Booking.Sequence.ToString());
            AddCalProperty(calObject, "STATUS", customBooking.Booking.IsCancel ? "CANCELLED" : "CONFIRMED");
            // Uses the same pattern that ParseUtcDateFromString reads, with the invariant culture,
            // so the timestamp survives an export and re-import.
            AddCalProperty(calObject, "DTSTAMP", customBooking.DateCreate.ToString("yyyyMMdd\\THHmmss\\Z", (IFormatProvider)CultureInfo.InvariantCulture));
            AddCalProperty(calObject, "NAME", customBooking.MainCompanyName);
        }
    }
}
