namespace WellaVo.Data.Enums
{
    /// <summary>
    /// The custom status list that a booking's status (its type) comes from: the Category row of
    /// type CustomStatus with this number.
    /// </summary>
    public enum BookingStatusEnum
    {
        Booked = WellaVo.Data.Models.CustomStatusEnum.AppointmentStatus
    }
}
