// Stands in for Telerik's ScheduleView dialog view models: the appointment dialog (times, category list,
// read-only and recurrence state), the recurrence dialog (the pattern being edited) and the choice between
// editing one occurrence or the whole series. Confirm and Cancel close the dialog with their result.
namespace Telerik.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Telerik.Windows.Controls.ScheduleView;

    public abstract class SchedulerDialogViewModel : INotifyPropertyChanged
    {
        private object additionalData;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whatever the application keeps with the open dialog.
        /// </summary>
        public object AdditionalData
        {
            get { return this.additionalData; }
            set
            {
                if (Equals(this.additionalData, value))
                {
                    return;
                }

                this.additionalData = value;
                this.OnPropertyChanged(nameof(this.AdditionalData));
            }
        }

        /// <summary>
        /// Set by the schedule view that shows the dialog: asks to close it with a result.
        /// </summary>
        internal Action<bool?> CloseRequested { get; set; }

        public void Confirm()
        {
            this.CloseRequested?.Invoke(true);
        }

        public void Cancel()
        {
            this.CloseRequested?.Invoke(false);
        }

        /// <summary>
        /// Hands what the dialog edited on to the appointment; the schedule view calls it when the
        /// dialog is confirmed, before DialogClosing is raised.
        /// </summary>
        internal virtual void Apply()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class AppointmentDialogViewModel : SchedulerDialogViewModel
    {
        private DateTime actualStart;
        private DateTime actualEnd;

        internal AppointmentDialogViewModel(Occurrence occurrence, IEnumerable<ICategory> categories, bool isReadOnly)
        {
            this.Occurrence = occurrence;
            this.Categories = categories;
            this.IsReadOnly = isReadOnly;
            this.actualStart = occurrence.Start;
            this.actualEnd = occurrence.End;
        }

        public Occurrence Occurrence { get; }

        public IEnumerable<ICategory> Categories { get; }

        public bool IsReadOnly { get; }

        public bool IsNotRecurrent
        {
            get { return this.Occurrence.Appointment.RecurrenceRule == null; }
        }

        public DateTime ActualStart
        {
            get { return this.actualStart; }
            set
            {
                if (this.actualStart == value)
                {
                    return;
                }

                this.actualStart = value;
                this.OnPropertyChanged(nameof(this.ActualStart));
            }
        }

        public DateTime ActualEnd
        {
            get { return this.actualEnd; }
            set
            {
                if (this.actualEnd == value)
                {
                    return;
                }

                this.actualEnd = value;
                this.OnPropertyChanged(nameof(this.ActualEnd));
            }
        }

        internal void RaiseRecurrenceChanged()
        {
            this.OnPropertyChanged(nameof(this.IsNotRecurrent));
        }

        internal override void Apply()
        {
            this.Occurrence.Appointment.Start = this.ActualStart;
            this.Occurrence.Appointment.End = this.ActualEnd;
        }
    }

    public class RecurrenceDialogViewModel : SchedulerDialogViewModel
    {
        internal RecurrenceDialogViewModel(IAppointment appointment)
        {
            this.Appointment = appointment;
            this.Pattern = Copy(appointment.RecurrenceRule?.Pattern ?? new RecurrencePattern { Frequency = RecurrenceFrequency.Weekly });
        }

        /// <summary>
        /// The pattern being edited; the appointment takes it when the dialog is confirmed.
        /// </summary>
        public RecurrencePattern Pattern { get; }

        internal IAppointment Appointment { get; }

        /// <summary>
        /// Set when the dialog closes asking to make the appointment a single one again.
        /// </summary>
        internal bool RemoveRecurrence { get; set; }

        internal override void Apply()
        {
            this.Appointment.RecurrenceRule = this.RemoveRecurrence ? null : new RecurrenceRule(Copy(this.Pattern));
        }

        private static RecurrencePattern Copy(RecurrencePattern pattern)
        {
            return new RecurrencePattern
            {
                Frequency = pattern.Frequency,
                Interval = pattern.Interval,
                DaysOfWeekMask = pattern.DaysOfWeekMask,
                DayOrdinal = pattern.DayOrdinal,
                DayOfMonth = pattern.DayOfMonth,
                MonthOfYear = pattern.MonthOfYear,
                FirstDayOfWeek = pattern.FirstDayOfWeek,
                MaxOccurrences = pattern.MaxOccurrences,
                RecursUntil = pattern.RecursUntil
            };
        }
    }

    public class RecurrenceChoiceDialogViewModel : SchedulerDialogViewModel
    {
        private bool isSeriesModeSelected;

        public bool IsSeriesModeSelected
        {
            get { return this.isSeriesModeSelected; }
            set
            {
                if (this.isSeriesModeSelected == value)
                {
                    return;
                }

                this.isSeriesModeSelected = value;
                this.OnPropertyChanged(nameof(this.IsSeriesModeSelected));
            }
        }
    }
}
