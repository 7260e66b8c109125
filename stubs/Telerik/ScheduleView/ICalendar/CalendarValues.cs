// Stands in for Telerik's ScheduleView iCalendar value handling: date-times (UTC, floating, TZID, all-day
// dates), durations and RRULE recurrence patterns in their RFC 5545 text form.
namespace Telerik.Windows.Controls.ScheduleView.ICalendar
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    internal static class CalendarValues
    {
        private static readonly string[] DayCodes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        /// <summary>
        /// Reads a date or date-time into local time: "Z" values are UTC, values with a TZID are in
        /// that zone where this system knows it, others are taken as local.
        /// </summary>
        public static DateTime ParseDate(CalProperty property)
        {
            return ParseDate(property.Value, property.Parameters.ContainsKey("TZID") ? property.Parameters["TZID"] : null);
        }

        public static DateTime ParseDate(string value, string timeZoneId)
        {
            value = value.Trim();
            if (value.Length == 8)
            {
                return DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
            }

            if (value.EndsWith("Z", StringComparison.OrdinalIgnoreCase))
            {
                var utc = DateTime.ParseExact(value.Substring(0, value.Length - 1), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
                return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
            }

            var time = DateTime.ParseExact(value, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            if (timeZoneId != null)
            {
                try
                {
                    var zone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
                    return TimeZoneInfo.ConvertTime(time, zone, TimeZoneInfo.Local);
                }
                catch (TimeZoneNotFoundException)
                {
                }
                catch (InvalidTimeZoneException)
                {
                }
            }

            return time;
        }

        public static string FormatUtc(DateTime time)
        {
            var utc = time.Kind == DateTimeKind.Utc ? time : DateTime.SpecifyKind(time, DateTimeKind.Local).ToUniversalTime();
            return utc.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        public static string FormatDate(DateTime time)
        {
            return time.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a duration such as "PT1H30M", "P1D" or "-P1W".
        /// </summary>
        public static TimeSpan ParseDuration(string value)
        {
            var match = Regex.Match(value.Trim(), @"^([+-])?P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$");
            if (!match.Success)
            {
                throw new FormatException("Not an iCalendar duration: " + value);
            }

            Func<int, int> part = i => match.Groups[i].Success ? int.Parse(match.Groups[i].Value, CultureInfo.InvariantCulture) : 0;
            var duration = new TimeSpan((part(2) * 7) + part(3), part(4), part(5), part(6));
            return match.Groups[1].Value == "-" ? duration.Negate() : duration;
        }

        /// <summary>
        /// Reads an RRULE value; null when its frequency is not one a pattern can hold.
        /// </summary>
        public static RecurrencePattern ParseRule(string value)
        {
            var parts = value.Split(';')
                .Select(x => x.Split(new[] { '=' }, 2))
                .Where(x => x.Length == 2)
                .ToDictionary(x => x[0].Trim().ToUpperInvariant(), x => x[1].Trim(), StringComparer.OrdinalIgnoreCase);
            RecurrenceFrequency frequency;
            string text;
            if (!parts.TryGetValue("FREQ", out text) || !Enum.TryParse(text, true, out frequency))
            {
                return null;
            }

            var pattern = new RecurrencePattern { Frequency = frequency };
            if (parts.TryGetValue("INTERVAL", out text))
            {
                pattern.Interval = int.Parse(text, CultureInfo.InvariantCulture);
            }

            if (parts.TryGetValue("COUNT", out text))
            {
                pattern.MaxOccurrences = int.Parse(text, CultureInfo.InvariantCulture);
            }

            if (parts.TryGetValue("UNTIL", out text))
            {
                pattern.RecursUntil = ParseDate(text, null);
            }

            if (parts.TryGetValue("BYMONTHDAY", out text))
            {
                pattern.DayOfMonth = int.Parse(text.Split(',')[0], CultureInfo.InvariantCulture);
            }

            if (parts.TryGetValue("BYMONTH", out text))
            {
                pattern.MonthOfYear = int.Parse(text.Split(',')[0], CultureInfo.InvariantCulture);
            }

            if (parts.TryGetValue("WKST", out text) && Array.IndexOf(DayCodes, text.ToUpperInvariant()) >= 0)
            {
                pattern.FirstDayOfWeek = (DayOfWeek)Array.IndexOf(DayCodes, text.ToUpperInvariant());
            }

            if (parts.TryGetValue("BYDAY", out text))
            {
                foreach (var day in text.Split(','))
                {
                    var match = Regex.Match(day.Trim().ToUpperInvariant(), @"^([+-]?\d+)?(SU|MO|TU|WE|TH|FR|SA)$");
                    if (match.Success)
                    {
                        pattern.DaysOfWeekMask |= RecurrencePattern.ToDays((DayOfWeek)Array.IndexOf(DayCodes, match.Groups[2].Value));
                        if (match.Groups[1].Success)
                        {
                            pattern.DayOrdinal = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            if (parts.TryGetValue("BYSETPOS", out text))
            {
                pattern.DayOrdinal = int.Parse(text.Split(',')[0], CultureInfo.InvariantCulture);
            }

            return pattern;
        }

        public static string FormatRule(RecurrencePattern pattern)
        {
            var rule = new StringBuilder("FREQ=" + pattern.Frequency.ToString().ToUpperInvariant());
            if (pattern.Interval > 1)
            {
                rule.Append(";INTERVAL=").Append(pattern.Interval.ToString(CultureInfo.InvariantCulture));
            }

            if (pattern.MaxOccurrences != null)
            {
                rule.Append(";COUNT=").Append(pattern.MaxOccurrences.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (pattern.RecursUntil != null)
            {
                rule.Append(";UNTIL=").Append(FormatUtc(pattern.RecursUntil.Value));
            }

            if (pattern.DaysOfWeekMask != RecurrenceDays.None)
            {
                var days = new List<string>();
                for (int i = 0; i < 7; i++)
                {
                    if (RecurrencePattern.HasDay(pattern.DaysOfWeekMask, (DayOfWeek)i))
                    {
                        days.Add(DayCodes[i]);
                    }
                }

                rule.Append(";BYDAY=").Append(string.Join(",", days));
                if (pattern.DayOrdinal != null)
                {
                    rule.Append(";BYSETPOS=").Append(pattern.DayOrdinal.Value.ToString(CultureInfo.InvariantCulture));
                }
            }

            if (pattern.DayOfMonth != null)
            {
                rule.Append(";BYMONTHDAY=").Append(pattern.DayOfMonth.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (pattern.MonthOfYear != null)
            {
                rule.Append(";BYMONTH=").Append(pattern.MonthOfYear.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (pattern.FirstDayOfWeek != DayOfWeek.Monday)
            {
                rule.Append(";WKST=").Append(DayCodes[(int)pattern.FirstDayOfWeek]);
            }

            return rule.ToString();
        }
    }
}
