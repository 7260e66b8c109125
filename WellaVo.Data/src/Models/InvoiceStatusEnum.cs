/*
 * Invoice states 0 to 8. Concept aliases Draft, Issued and Sent alias Printed, and Closed aliases
 * Booked.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum InvoiceStatusEnum
    {
        None = 0,
        Draft = 1,
        Printed = 2,
        Booked = 3,
        Cancelled = 4,
        Concept = Draft,
        Issued = Printed,
        Sent = Printed,
        Closed = Booked,
        Open = 5,
        Not_Paid = 6,
        DirectlyCollected = 7,
        Archive = 8
    }
}
