// Stands in for Telerik's ScheduleView recurrence: the pattern of a repeating appointment (daily, weekly,
// monthly or yearly, every n periods, on given week days or month days, until a date or a count), the
// rule that carries it with its excluded dates, and the occurrences it yields in a time span.
namespace Telerik.Windows.Controls.ScheduleView
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public enum RecurrenceFrequency
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    [Flags]
    public enum RecurrenceDays
    {
        None = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }

    public interface IRecurrenceRule
    {
        RecurrencePattern Pattern { get; }
    }

    public class RecurrenceRule : IRecurrenceRule
    {
        public RecurrenceRule(RecurrencePattern pattern)
        {
            this.Pattern = pattern;
        }

        public RecurrencePattern Pattern { get; }

        /// <summary>
        /// Starts of occurrences left out of the series (EXDATE).
        /// </summary>
        internal List<DateTime> ExceptionDates { get; } = new List<DateTime>();
    }

    public class RecurrencePattern
    {
        public RecurrenceFrequency Frequency { get; set; }

        public int Interval { get; set; } = 1;

        public RecurrenceDays DaysOfWeekMask { get; set; }

        /// <summary>
        /// Which of the matching week days in a month: 1 the first, -1 the last.
        /// </summary>
        public int? DayOrdinal { get; set; }

        public int? DayOfMonth { get; set; }

        public int? MonthOfYear { get; set; }

        public DayOfWeek FirstDayOfWeek { get; set; } = DayOfWeek.Monday;

        public int? MaxOccurrences { get; set; }

        public DateTime? RecursUntil { get; set; }

        /// <summary>
        /// The starts of the series that begins at start, in order, up to before the given end.
        /// </summary>
        internal IEnumerable<DateTime> GetStarts(DateTime start, DateTime before)
        {
            int count = 0;
            int interval = Math.Max(1, this.Interval);
            for (int period = 0; ; period += interval)
            {
                DateTime periodStart;
                var candidates = this.Candidates(start, period, out periodStart);
                if (periodStart >= before)
                {
                    yield break;
                }

                foreach (var candidate in candidates)
                {
                    if (candidate < start)
                    {
                        continue;
                    }

                    if (candidate >= before || (this.RecursUntil != null && candidate > this.LastAllowedStart()))
                    {
                        yield break;
                    }

                    yield return candidate;
                    count++;
                    if (this.MaxOccurrences != null && count >= this.MaxOccurrences.Value)
                    {
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// RecursUntil itself, or the end of that day when it is a date without a time.
        /// </summary>
        private DateTime LastAllowedStart()
        {
            var until = this.RecursUntil.Value;
            return until.TimeOfDay == TimeSpan.Zero ? until.AddDays(1).AddTicks(-1) : until;
        }

        private List<DateTime> Candidates(DateTime start, int period, out DateTime periodStart)
        {
            var days = new List<DateTime>();
            var mask = this.DaysOfWeekMask;
            switch (this.Frequency)
            {
                case RecurrenceFrequency.Daily:
                    periodStart = start.Date.AddDays(period);
                    if (mask == RecurrenceDays.None || HasDay(mask, periodStart.DayOfWeek))
                    {
                        days.Add(periodStart);
                    }

                    break;
                case RecurrenceFrequency.Weekly:
                    int offset = ((int)start.DayOfWeek - (int)this.FirstDayOfWeek + 7) % 7;
                    periodStart = start.Date.AddDays(-offset).AddDays(7 * period);
                    mask = mask == RecurrenceDays.None ? ToDays(start.DayOfWeek) : mask;
                    for (int i = 0; i < 7; i++)
                    {
                        if (HasDay(mask, periodStart.AddDays(i).DayOfWeek))
                        {
                            days.Add(periodStart.AddDays(i));
                        }
                    }

                    break;
                case RecurrenceFrequency.Monthly:
                    periodStart = new DateTime(start.Year, start.Month, 1).AddMonths(period);
                    days.AddRange(this.DaysInMonth(periodStart, start));
                    break;
                default:
                    periodStart = new DateTime(start.Year + period, 1, 1);
                    days.AddRange(this.DaysInMonth(new DateTime(periodStart.Year, this.MonthOfYear ?? start.Month, 1), start));
                    break;
            }

            return days.Select(x => x + start.TimeOfDay).ToList();
        }

        private IEnumerable<DateTime> DaysInMonth(DateTime month, DateTime start)
        {
            int length = DateTime.DaysInMonth(month.Year, month.Month);
            if (this.DaysOfWeekMask == RecurrenceDays.None)
            {
                int day = this.DayOfMonth ?? start.Day;
                day = day < 0 ? length + day + 1 : day;
                return day >= 1 && day <= length ? new[] { month.AddDays(day - 1) } : new DateTime[0];
            }

            var matching = Enumerable.Range(0, length).Select(x => month.AddDays(x)).Where(x => HasDay(this.DaysOfWeekMask, x.DayOfWeek)).ToList();
            if (this.DayOrdinal == null)
            {
                return matching;
            }

            int index = this.DayOrdinal.Value > 0 ? this.DayOrdinal.Value - 1 : matching.Count + this.DayOrdinal.Value;
            return index >= 0 && index < matching.Count ? new[] { matching[index] } : new DateTime[0];
        }

        internal static bool HasDay(RecurrenceDays mask, DayOfWeek day)
        {
            return (mask & ToDays(day)) != 0;
        }

        internal static RecurrenceDays ToDays(DayOfWeek day)
        {
            return (RecurrenceDays)(1 << (int)day);
        }
    }

    /// <summary>
    /// One occurrence of an appointment: the appointment itself, or one repetition of its series.
    /// </summary>
    public class Occurrence : IOccurrence
    {
        internal Occurrence(IAppointment appointment, DateTime start, DateTime end)
        {
            this.Appointment = appointment;
            this.Start = start;
            this.End = end;
        }

        public IAppointment Appointment { get; }

        public DateTime Start { get; }

        public DateTime End { get; }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:g} - {1:g} {2}", this.Start, this.End, this.Appointment.Subject);
        }
    }

    public static class OccurrenceExtensions
    {
        /// <summary>
        /// The occurrences of the appointment that overlap the span from start up to end.
        /// </summary>
        public static IList<Occurrence> GetOccurrences(this IAppointment appointment, DateTime start, DateTime end)
        {
            var duration = appointment.End - appointment.Start;
            var rule = appointment.RecurrenceRule;
            var exceptions = (rule as RecurrenceRule)?.ExceptionDates;
            IEnumerable<DateTime> starts = rule == null
                ? new[] { appointment.Start }
                : rule.Pattern.GetStarts(appointment.Start, end).Where(x => exceptions == null || !exceptions.Contains(x));
            return starts
                .Select(x => new Occurrence(appointment, x, x + duration))
                .Where(x => x.Start < end && (x.End > start || (x.End == x.Start && x.Start >= start)))
                .ToList();
        }

        public static bool IntersectsWith(this IDateSpan span, IDateSpan other)
        {
            return span.Start < other.End && other.Start < span.End;
        }
    }
}
