/*
 * Custom status kinds; Unkown, Employee and Appointment alias 0, 1 and 2.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum CustomStatusEnum
    {
        None = 0,
        EmployeeStatus = 1,
        AppointmentStatus = 2,
        Unkown = None,
        Employee = EmployeeStatus,
        Appointment = AppointmentStatus
    }
}
