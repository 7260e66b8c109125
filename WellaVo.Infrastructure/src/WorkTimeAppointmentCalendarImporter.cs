/*
 * Turns each imported appointment into a WorkTimeAppointment after the base data is applied. Its
 * start and end are then pushed into the new WorkTime.
 */
using Telerik.Windows.Controls.ScheduleView;
using Telerik.Windows.Controls.ScheduleView.ICalendar;

namespace WellaVo.Infrastructure
{
    public class WorkTimeAppointmentCalendarImporter : AppointmentCalendarImporter
    {
        protected override IAppointment ApplyAdditionalData(IAppointment appointment, CalObject calObject)
        {
            appointment = base.ApplyAdditionalData(appointment, calObject);
            
               
                WorkTimeAppointment workTime = new WorkTimeAppointment();
                workTime.CopyFrom(appointment);
                // Child times are null on a new appointment, so the base Start and End are what
                // get copied.
                workTime.Update();
                return workTime;

            
        }

    }
}
