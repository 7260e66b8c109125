/*
 * Credit note states; Sent aliases Printed (2), and Archive is 5.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum CreditNoteStatusEnum
    {
        None = 0,
        Draft = 1,
        Printed = 2,
        Booked = 3,
        Cancelled = 4,
        Sent = Printed,
        Archive = 5
    }
}
