/*
 * Document kinds numbered 0 to 5, with None as the default.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum DocumentType
    {
        None = 0,
        Invoice = 1,
        CreditNote = 2,
        Offer = 3,
        Order = 4,
        Receipt = 5,
    }
}
