// Stands in for Telerik's ScheduleView iCalendar importer: turns each VEVENT of the text into an appointment
// (times, summary, description, location, category, RRULE and EXDATE), then hands it with its VEVENT to
// ApplyAdditionalData, where a derived importer can replace or complete it. A changed occurrence (a VEVENT
// with RECURRENCE-ID) leaves its series and comes in as an appointment of its own.
namespace Telerik.Windows.Controls.ScheduleView.ICalendar
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class AppointmentCalendarImporter
    {
        public IEnumerable<IAppointment> Import(TextReader reader)
        {
            var events = CalObject.Parse(reader)
                .SelectMany(x => x.Name == "VEVENT" ? new[] { x } : x.Children.Where(c => c.Name == "VEVENT"))
                .ToList();
            var appointments = new List<IAppointment>();
            var series = new Dictionary<string, RecurrenceRule>();
            foreach (var calObject in events)
            {
                var appointment = ReadAppointment(calObject);
                var uid = calObject["UID"]?.Value;
                if (uid != null && appointment.RecurrenceRule is RecurrenceRule)
                {
                    series[uid] = (RecurrenceRule)appointment.RecurrenceRule;
                }

                appointments.Add(this.ApplyAdditionalData(appointment, calObject));
            }

            for (int i = 0; i < events.Count; i++)
            {
                RecurrenceRule rule;
                var changed = events[i]["RECURRENCE-ID"];
                if (changed != null && events[i]["UID"] != null && series.TryGetValue(events[i]["UID"].Value, out rule))
                {
                    rule.ExceptionDates.Add(CalendarValues.ParseDate(changed));
                }
            }

            return appointments;
        }

        protected virtual IAppointment ApplyAdditionalData(IAppointment appointment, CalObject calObject)
        {
            return appointment;
        }

        private static Appointment ReadAppointment(CalObject calObject)
        {
            var appointment = new Appointment();
            var start = calObject["DTSTART"];
            if (start != null)
            {
                appointment.Start = CalendarValues.ParseDate(start);
                appointment.IsAllDayEvent = start.Value.Trim().Length == 8;
            }

            if (calObject.ContainsProperty("DTEND"))
            {
                appointment.End = CalendarValues.ParseDate(calObject["DTEND"]);
            }
            else if (calObject.ContainsProperty("DURATION"))
            {
                appointment.End = appointment.Start + CalendarValues.ParseDuration(calObject["DURATION"].Value);
            }
            else
            {
                appointment.End = appointment.IsAllDayEvent ? appointment.Start.AddDays(1) : appointment.Start;
            }

            appointment.Subject = calObject["SUMMARY"]?.Value;
            appointment.Body = calObject["DESCRIPTION"]?.Value;
            appointment.Location = calObject["LOCATION"]?.Value;
            if (calObject.ContainsProperty("CATEGORIES"))
            {
                appointment.Category = new Category { CategoryName = calObject["CATEGORIES"].Value };
            }

            var pattern = calObject.ContainsProperty("RRULE") ? CalendarValues.ParseRule(calObject["RRULE"].Value) : null;
            if (pattern != null)
            {
                var rule = new RecurrenceRule(pattern);
                foreach (var exception in calObject.Properties.Where(x => x.Name == "EXDATE"))
                {
                    string zone;
                    exception.Parameters.TryGetValue("TZID", out zone);
                    rule.ExceptionDates.AddRange(exception.Value.Split(',').Select(x => CalendarValues.ParseDate(x, zone)));
                }

                appointment.RecurrenceRule = rule;
            }

            return appointment;
        }
    }
}
