/*
 * Overwrites an existing offer or offer line with the values of another, one property at a time,
 * in place.
 */
using WellaVo.Data.Models;

namespace WellaVo.Booking
{
    public static class CopyObjects
    {
        /// <summary>
        /// Copies the offer link, line number, item, unit, quantity, pricing, VAT and amount
        /// fields. The destination's Id is not assigned, so it keeps its own.
        /// </summary>
        public static void CopyOfferLine(OfferLine destination, OfferLine source)
        {
            destination.OfferId = source.OfferId;
            destination.LineNo = source.LineNo;
            destination.ItemId = source.ItemId;
            destination.MeasureUnitId = source.MeasureUnitId;
            destination.MeasureUnit = source.MeasureUnit;
            destination.Quantity = source.Quantity;
            destination.UnitPrice = source.UnitPrice;
            destination.DiscountPct = source.DiscountPct;
            destination.VatAmount = source.VatAmount;
            destination.VatRate = source.VatRate;
            destination.GrossPrice = source.GrossPrice;
            destination.Amount = source.Amount;
            destination.Name = source.Name;
           
        }

        /// <summary>
        /// Copies parties, VAT numbers, payment, currency, notes, creator, status and archive flag.
        /// The destination's Id is not assigned here.
        /// </summary>
        public static void CopyOffer(Offer destination, Offer source)
        {
            destination.BuyerId = source.BuyerId;
            destination.SellerId = source.SellerId;
            destination.BuyerVatNo = source.BuyerVatNo;
            destination.SellerVatNo = source.SellerVatNo;
            destination.PaymentTermsId = source.PaymentTermsId;
            destination.PaymentMethodId = source.PaymentMethodId;
            destination.CurrencyId = source.CurrencyId;
            destination.Notes = source.Notes;
            destination.CreatedById = source.CreatedById;
            destination.OfferStatusId = source.OfferStatusId;
            destination.WasArchivated = source.WasArchivated;
            destination.BuyerName = source.BuyerName;
            destination.SellerName = source.SellerName;
        }
    }
}
