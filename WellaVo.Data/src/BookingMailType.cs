/*
 * Booking e-mail kinds; Text and Offer are aliases for values 1 and 2.
 */
namespace WellaVo.Data
{
    public enum BookingMailType
    {
        BookingWithoutOffer = 1,
        BookingWithOffer = 2,
        RemovedAttendee = 3,
        Text = BookingWithoutOffer,
        Offer = BookingWithOffer,
        CanceledBooking = 4
    }
}
