/*
 * Extends the iCalendar exporter so work time appointments also carry a BOOKABLEFROMCUSTOMER
 * property. Other appointments get only the base data.
 */
using Telerik.Windows.Controls.ScheduleView;
using Telerik.Windows.Controls.ScheduleView.ICalendar;

namespace WellaVo.Infrastructure
{
    public class WorkTimeAppointmentCalendarExporter : AppointmentCalendarExporter
    {
        protected override void WriteAdditionalDataForAppointment(IAppointment appointment, CalObject calObject)
        {
            base.WriteAdditionalDataForAppointment(appointment, calObject);
            WorkTimeAppointment workTimeAppointment = appointment as WorkTimeAppointment;
            if (workTimeAppointment != null)
            {
                // bool.ToString writes "True" or "False"; the property name is upper-cased.
                calObject.AddProperty("BookableFromCustomer".ToUpper(), workTimeAppointment.BookableFromCustomer.ToString());
            }
        }

    }
}
