/*
 * Credit note delivery channels; None is 0, the default.
 */
using System.Windows;

namespace WellaVo.Data.Models
{
    public enum CreditNoteDeliveryEnum
    {
        None = 0,
        Post = 1,
        Email = 2,
        Fax = 3
    }
}
