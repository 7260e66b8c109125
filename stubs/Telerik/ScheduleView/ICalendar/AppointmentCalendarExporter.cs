// Stands in for Telerik's ScheduleView iCalendar exporter: writes the appointments as one VCALENDAR with a
// VEVENT each (UID, times in UTC or as all-day dates, summary, description, location, category, RRULE and
// EXDATE); WriteAdditionalDataForAppointment lets a derived exporter add or replace properties of a VEVENT.
namespace Telerik.Windows.Controls.ScheduleView.ICalendar
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class AppointmentCalendarExporter
    {
        public void Export(IEnumerable<IAppointment> appointments, TextWriter writer)
        {
            var calendar = new CalObject("VCALENDAR");
            calendar.AddProperty("VERSION", "2.0");
            calendar.AddProperty("PRODID", "-//WellaVo//Schedule//EN");
            foreach (var appointment in appointments)
            {
                var calObject = new CalObject("VEVENT");
                calObject.AddProperty("UID", appointment.UniqueId);
                calObject.AddProperty("DTSTAMP", CalendarValues.FormatUtc(DateTime.UtcNow));
                if (appointment.IsAllDayEvent)
                {
                    calObject.AddProperty("DTSTART", CalendarValues.FormatDate(appointment.Start)).Parameters["VALUE"] = "DATE";
                    calObject.AddProperty("DTEND", CalendarValues.FormatDate(appointment.End)).Parameters["VALUE"] = "DATE";
                }
                else
                {
                    calObject.AddProperty("DTSTART", CalendarValues.FormatUtc(appointment.Start));
                    calObject.AddProperty("DTEND", CalendarValues.FormatUtc(appointment.End));
                }

                AddText(calObject, "SUMMARY", appointment.Subject);
                AddText(calObject, "DESCRIPTION", appointment.Body);
                AddText(calObject, "LOCATION", appointment.Location);
                AddText(calObject, "CATEGORIES", appointment.Category?.CategoryName);
                if (appointment.RecurrenceRule != null)
                {
                    calObject.AddProperty("RRULE", CalendarValues.FormatRule(appointment.RecurrenceRule.Pattern));
                    var rule = appointment.RecurrenceRule as RecurrenceRule;
                    if (rule != null && rule.ExceptionDates.Count > 0)
                    {
                        calObject.AddProperty("EXDATE", string.Join(",", rule.ExceptionDates.Select(CalendarValues.FormatUtc)));
                    }
                }

                this.WriteAdditionalDataForAppointment(appointment, calObject);
                calendar.Children.Add(calObject);
            }

            calendar.Write(writer);
        }

        protected virtual void WriteAdditionalDataForAppointment(IAppointment appointment, CalObject calObject)
        {
        }

        private static void AddText(CalObject calObject, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                calObject.AddProperty(name, value);
            }
        }
    }
}
