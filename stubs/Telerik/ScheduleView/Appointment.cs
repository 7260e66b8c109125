// Stands in for Telerik's ScheduleView appointment model: IAppointment and the Appointment class that the
// project's bookings and work times derive from, with change notification, Copy and CopyFrom.
namespace Telerik.Windows.Controls.ScheduleView
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;

    public interface IDateSpan
    {
        DateTime Start { get; }

        DateTime End { get; }
    }

    public interface IOccurrence : IDateSpan
    {
    }

    public interface IAppointment : IOccurrence, INotifyPropertyChanged
    {
        new DateTime Start { get; set; }

        new DateTime End { get; set; }

        string Subject { get; set; }

        string Body { get; set; }

        string Location { get; set; }

        bool IsAllDayEvent { get; set; }

        string UniqueId { get; set; }

        ICategory Category { get; set; }

        IRecurrenceRule RecurrenceRule { get; set; }

        IAppointment Copy();

        void CopyFrom(IAppointment other);
    }

    public class Appointment : IAppointment
    {
        private DateTime start;
        private DateTime end;
        private string subject;
        private string body;
        private string location;
        private bool isAllDayEvent;
        private string uniqueId = Guid.NewGuid().ToString();
        private ICategory category;
        private IRecurrenceRule recurrenceRule;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual DateTime Start
        {
            get { return this.start; }
            set { this.Set(ref this.start, value, nameof(this.Start)); }
        }

        public virtual DateTime End
        {
            get { return this.end; }
            set { this.Set(ref this.end, value, nameof(this.End)); }
        }

        public virtual string Subject
        {
            get { return this.subject; }
            set { this.Set(ref this.subject, value, nameof(this.Subject)); }
        }

        public virtual string Body
        {
            get { return this.body; }
            set { this.Set(ref this.body, value, nameof(this.Body)); }
        }

        public string Location
        {
            get { return this.location; }
            set { this.Set(ref this.location, value, nameof(this.Location)); }
        }

        public virtual bool IsAllDayEvent
        {
            get { return this.isAllDayEvent; }
            set { this.Set(ref this.isAllDayEvent, value, nameof(this.IsAllDayEvent)); }
        }

        public string UniqueId
        {
            get { return this.uniqueId; }
            set { this.Set(ref this.uniqueId, value, nameof(this.UniqueId)); }
        }

        public virtual ICategory Category
        {
            get { return this.category; }
            set { this.Set(ref this.category, value, nameof(this.Category)); }
        }

        public virtual IRecurrenceRule RecurrenceRule
        {
            get { return this.recurrenceRule; }
            set { this.Set(ref this.recurrenceRule, value, nameof(this.RecurrenceRule)); }
        }

        public virtual IAppointment Copy()
        {
            var copy = new Appointment();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Copies only the nine properties this stub declares; Telerik's Appointment also has
        /// resources, an importance and a time zone, which this stub lacks.
        /// </summary>
        public virtual void CopyFrom(IAppointment other)
        {
            this.Start = other.Start;
            this.End = other.End;
            this.Subject = other.Subject;
            this.Body = other.Body;
            this.Location = other.Location;
            this.IsAllDayEvent = other.IsAllDayEvent;
            this.UniqueId = other.UniqueId;
            this.Category = other.Category;
            this.RecurrenceRule = other.RecurrenceRule;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            this.OnPropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            this.OnPropertyChanged(propertyName);
        }
    }
}
