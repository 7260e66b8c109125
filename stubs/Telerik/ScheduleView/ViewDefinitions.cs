// Stands in for Telerik's ScheduleView view definitions: the day, week and month views a schedule view
// switches between, each with its title and the span of days it shows around the current date.
namespace Telerik.Windows.Controls
{
    using System;

    public abstract class ViewDefinitionBase
    {
        public string Title { get; set; }

        /// <summary>
        /// The first day shown for the given current date; the span ends before the returned end.
        /// </summary>
        internal abstract DateTime GetVisibleStart(DateTime currentDate, out DateTime end);
    }

    public class DayViewDefinition : ViewDefinitionBase
    {
        public DayViewDefinition()
        {
            this.Title = "Day";
        }

        internal override DateTime GetVisibleStart(DateTime currentDate, out DateTime end)
        {
            end = currentDate.Date.AddDays(1);
            return currentDate.Date;
        }
    }

    public class WeekViewDefinition : ViewDefinitionBase
    {
        public WeekViewDefinition()
        {
            this.Title = "Week";
        }

        internal override DateTime GetVisibleStart(DateTime currentDate, out DateTime end)
        {
            var firstDay = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            var start = currentDate.Date.AddDays(-(((int)currentDate.DayOfWeek - (int)firstDay + 7) % 7));
            end = start.AddDays(7);
            return start;
        }
    }

    public class MonthViewDefinition : ViewDefinitionBase
    {
        public MonthViewDefinition()
        {
            this.Title = "Month";
        }

        internal override DateTime GetVisibleStart(DateTime currentDate, out DateTime end)
        {
            var start = new DateTime(currentDate.Year, currentDate.Month, 1);
            end = start.AddMonths(1);
            return start;
        }
    }
}
