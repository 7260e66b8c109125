/*
 * Kinds of documents that can be sent, with None as 0.
 */
namespace WellaVo.Infrastructure
{
    public enum SendDocumentType
    {
        None = 0,
        Invoice = 1,
        CreditNote = 2,
        Order = 3,
        Offer = 4,
        VehicleDetail = 5
    }
}
