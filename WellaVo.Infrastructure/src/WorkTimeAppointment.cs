/*
 * Scheduler appointment that wraps a WorkTime entity and keeps it in step with the calendar. Start
 * and End can be overridden by child times, which are cleared when ShowChildDates is turned off.
 * Update copies the times in effect back into WorkTime. Changing BookableFromCustomer writes it
 * into WorkTime, then exports this appointment as iCalendar text through
 * WorkTimeAppointmentCalendarExporter and stores that text and the recurrence flag on WorkTime.
 * Assigning a WorkTime refreshes the category brush from its status colour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WellaVo.Data.Models;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using Category = Telerik.Windows.Controls.Category;
using Telerik.Windows.Controls.ScheduleView.ICalendar;

namespace WellaVo.Infrastructure
{
    public class WorkTimeAppointment : Appointment, IChildDate
    {
        private WorkTime workTime;
        private bool showChildDates;
        private bool _isReadOnly;
        private string _onHolidayText;
        /// <summary>
        /// Null means the base Start or End is used.
        /// </summary>
        private DateTime? _childStartTime = null;
        private DateTime? _childEndTime = null;

        public WorkTimeAppointment(WorkTime workTime)
        {
            WorkTime = workTime;
        }

        /// <summary>
        /// Gives a fresh WorkTime so members that read WorkTime have an object to use; the importer
        /// creates appointments this way.
        /// </summary>
        public WorkTimeAppointment()
        {
            WorkTime = new WorkTime();
        }

        /// <summary>
        /// Only the getter is overridden, so assigning Start still sets the base value. Reads
        /// return ChildStartTime while it is non-null.
        /// </summary>
        public override DateTime Start
        {
            get { return _childStartTime == null ? base.Start : _childStartTime.Value; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value)
                {
                    return;
                }
                _isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public override DateTime End
        {
            get { return _childEndTime == null ? base.End : _childEndTime.Value; }
        }

        public override string Body
        {
            get
            {
                return base.Body;
            }
        }

        public override bool IsAllDayEvent => base.IsAllDayEvent;


        public override IRecurrenceRule RecurrenceRule => base.RecurrenceRule;


        /// <summary>
        /// Copied into WorkTime.HasRecurrence on each export.
        /// </summary>
        public bool HasReccurence => RecurrenceRule != null;

        public override string Subject => base.Subject;

        public bool BookableFromCustomer
        {
            get { return WorkTime.BookableFromCustomer; }
            set
            {
                // Compares with the value stored in WorkTime, so nothing is exported when the
                // value is unchanged.
                if (BookableFromCustomer == value)
                {
                    return;
                }
                WorkTime.BookableFromCustomer = value;
                // Exported after the flag is written, because the exporter reads
                // BookableFromCustomer back from WorkTime.
                UpdateFileContent();
                OnPropertyChanged(nameof(BookableFromCustomer));
            }
        }

        public WorkTime WorkTime
        {
            get { return workTime; }
            set
            {
                if (Equals(workTime, value))
                {
                    return;
                }
                workTime = value;
                // BookableFromCustomer reads from WorkTime, so it is announced as changed too.
                OnPropertyChanged(nameof(BookableFromCustomer));
                OnPropertyChanged(nameof(WorkTime));
                SetCategory();
            }
        }

        public override ICategory Category { get => base.Category; }

        public string OnHolidayText
        {
            get { return _onHolidayText; }
            private set
            {
                if (string.Equals(_onHolidayText, value)) return;
                _onHolidayText = value;
                OnPropertyChanged(nameof(OnHolidayText));
            }
        }

        public DateTime? ChildStartTime
        {
            get => _childStartTime;
            set
            {
                if (Nullable<DateTime>.Equals(_childStartTime, value))
                {
                    return;
                }
                _childStartTime = value;
                // Start is announced as well, because its value depends on the child time.
                OnPropertyChanged(nameof(Start));
                OnPropertyChanged(nameof(ChildStartTime));
            }
        }

        public DateTime? ChildEndTime
        {
            get => _childEndTime;
            set
            {
                if (Nullable<DateTime>.Equals(_childEndTime, value))
                {
                    return;
                }
                _childEndTime = value;
                OnPropertyChanged(nameof(End));
                OnPropertyChanged(nameof(ChildEndTime));
            }
        }

        public bool ShowChildDates
        {
            get { return showChildDates; }
            set
            {
                if (showChildDates == value)
                {
                    return;
                }
                showChildDates = value;
                OnPropertyChanged(nameof(ShowChildDates));
                // Turning this off clears both child times, so Start and End fall back to the base
                // values. Turning it on sets no times.
                if (value == false)
                {
                    ChildStartTime = null;
                    ChildEndTime = null;
                }
            }
        }

        /// <summary>
        /// Copies the times in effect into WorkTime: child times if set, otherwise the base times.
        /// </summary>
        public void Update()
        {
            WorkTime.FromDate = this.Start;
            WorkTime.ToDate = this.End;
        }

        /// <summary>
        /// Exports a one-element list containing only this appointment. The exporter adds the
        /// BOOKABLEFROMCUSTOMER property to it.
        /// </summary>
        public void UpdateFileContent()
        {
            StringBuilder sb = new StringBuilder();
            List<WorkTimeAppointment> appointments = new List<WorkTimeAppointment>();
            appointments.Add(this);
            using (TextWriter writer = new StringWriter(sb))
            {
                new WorkTimeAppointmentCalendarExporter().Export(
                    appointments.OfType<Appointment>(), writer);
            }

            WorkTime.HasRecurrence = HasReccurence;
            WorkTime.ICalFileContent = sb.ToString();
        }

        private void SetCategory()
        {
            // Without a status type or colour, the existing category is left as it is.
            if (WorkTime.StatusType == null || string.IsNullOrEmpty(WorkTime.StatusType.Colour))
            {
                return;
            }
            // Reuses the current category or creates one. The colour string must be one that
            // ColorConverter can parse, such as "#FF0000" or "Red", or the conversion throws.
            base.Category = this.Category ?? new Category();
            ((Category)this.Category).CategoryBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(WorkTime.StatusType.Colour));
        }

    }
}
