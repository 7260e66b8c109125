/*
 * Turns a stored offer into a draft order, and a stored order into a draft invoice. Each extension
 * method loads the source header and its lines sorted by LineNo, then looks up the seller, buyer,
 * payment terms, currency, creator and the buyer's open finance record, and copies the header
 * fields onto the caller's target. It then builds one calculated line per copied source line and
 * totals the header from them. The target and its line collection come from the caller and are
 * filled in place; nothing here saves to the context. When the source header or its lines are
 * missing, both methods return before changing anything.
 */
using System.Collections.ObjectModel;
using System.Linq;
using WellaVo.Data.Models;

namespace WellaVo.Sales
{
    public static class GenerateDocuments
    {
        /// <summary>
        /// Overwrites the order's header fields but appends to orderLines without clearing it, so
        /// any lines already in the collection are also counted by the final order.Calculate.
        /// </summary>
        public static void OfferToOrder(this Order order, ObservableCollection<OrderLine> orderLines, WellaVoDbContext context, int offerId)
        {
            var offer = context.Offer.FirstOrDefault(x => x.Id == offerId);
            // Sorting by LineNo keeps the generated lines in the offer's sequence; an offer with
            // no lines makes the method return early.
            var offerLines = context.OfferLine.Where(x => x.OfferId == offerId).OrderBy(x => x.LineNo).ToList();

            if (offer == null || offerLines == null || offerLines.Count == 0)
                return;

            var orderStatus = CategoryEnums.GetCategory(CategoryTypeEnum.OrderStatus, (int)OrderStatusEnum.Draft);
            var paymentMethod = CategoryEnums.GetCategoryById(offer.PaymentMethodId);
            var seller = context.Company.Where(x => x.Id == offer.SellerId).FirstOrDefault();
            var buyer = context.Company.Where(x => x.Id == offer.BuyerId).FirstOrDefault();
            var paymentTerms = context.PaymentTerms.Where(x => x.Id == offer.PaymentTermsId).FirstOrDefault();
            var currency = context.Currency.Where(x => x.Id == offer.CurrencyId).FirstOrDefault();
            var createdBy = context.Employee.Where(x => x.Id == offer.CreatedById).FirstOrDefault();
            // The buyer's current finance record is the one with no ThruDate; if several match,
            // the first returned is used. It drives both the bottom-up flag and each line's
            // calculation.
            var finance = context.CompanyFinance.Where(x => x.CompanyId == buyer.Id && x.ThruDate == null).FirstOrDefault();
            var isBottomUp = false;

            // isBottomUp stays false when there is no finance record or it has no discount type;
            // it becomes true only when the type matches the bottom-up discount constant.
            if (finance != null && finance.DiscountTypeId != null)
                if (finance.DiscountTypeId == EnumConstants.ButtomUpDiscountType.Id)
                    isBottomUp = true;

            order.OrderStatusId = orderStatus.Id;
            order.PaymentMethodId = paymentMethod.Id;
            order.PaymentTermsId = offer.PaymentTermsId;
            order.PaymentTerms = paymentTerms;
            order.BuyerId = offer.BuyerId;
            order.Buyer = buyer;
            order.SellerId = offer.SellerId;
            order.Seller = seller;
            order.BuyerVatNo = offer.BuyerVatNo;
            order.SellerVatNo = offer.SellerVatNo;
            order.CurrencyId = offer.CurrencyId;
            order.CurrencyDetail = currency;
            order.Notes = offer.Notes;
            order.CreatedById = offer.CreatedById;
            order.CreatedBy = createdBy;
            // The order is dated at the moment of conversion in local time, not with the offer's
            // date.
            order.Date = System.DateTime.Now;
            order.OfferId = offer.Id;
            // The buyer name comes through the offer's Buyer reference, while the seller name
            // comes from the company loaded above.
            order.BuyerName = offer.Buyer.Name;
            order.SellerName = seller.Name;
            order.IsBottomUp = isBottomUp;

            foreach (var offerLine in offerLines)
            {
                // Optional offer lines are left out of the order; the rest keep their original
                // LineNo, so gaps can appear.
                if (!offerLine.IsOptional)
                {
                    // Both the Order reference and the order's current Id are set; the Id is read
                    // now, so it is whatever the order holds at call time.
                    var line = new OrderLine()
                    {
                        Order = order,
                        OrderId = order.Id,
                        Calculatable = true,
                        ItemId = offerLine.ItemId,
                        MeasureUnitId = offerLine.MeasureUnitId,
                        LineNo = offerLine.LineNo,
                        Quantity = offerLine.Quantity,
                        Name = offerLine.Name,
                        UnitPrice = offerLine.UnitPrice,
                        DiscountPct = offerLine.DiscountPct,
                        VatRate = offerLine.VatRate,
                        Notes = offerLine.Notes
                    };

                    // Each line is computed with the buyer's discount data before it is added, so
                    // the header totals below see finished line values.
                    line.Calculate(buyer.Id, finance, context);
                    orderLines.Add(line);
                }
            }

            // Must run after the loop because it totals the whole collection.
            order.Calculate(orderLines);
        }
        /// <summary>
        /// Follows the same steps as OfferToOrder, except that every order line is copied (orders
        /// have no optional filter) and BuyerName comes from the loaded buyer.
        /// </summary>
        public static void OrderToInvoice(this Invoice invoice, ObservableCollection<InvoiceLine> invoiceLines, WellaVoDbContext context, int orderId)
        {
            var order = context.Order.FirstOrDefault(x => x.Id == orderId);
            var orderLines = context.OrderLine.Where(x => x.OrderId == orderId).OrderBy(x => x.LineNo).ToList();

            if (order == null || orderLines == null || orderLines.Count == 0)
                return;

            var invoiceStatus = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Draft);
            var paymentMethod = CategoryEnums.GetCategoryById(order.PaymentMethodId);
            var seller = context.Company.Where(x => x.Id == order.SellerId).FirstOrDefault();
            var buyer = context.Company.Where(x => x.Id == order.BuyerId).FirstOrDefault();
            var paymentTerms = context.PaymentTerms.Where(x => x.Id == order.PaymentTermsId).FirstOrDefault();
            var currency = context.Currency.Where(x => x.Id == order.CurrencyId).FirstOrDefault();
            var createdBy = context.Employee.Where(x => x.Id == order.CreatedById).FirstOrDefault();
            var finance = context.CompanyFinance.Where(x => x.CompanyId == buyer.Id && x.ThruDate == null).FirstOrDefault();
            var isBottomUp = false;

            if (finance != null && finance.DiscountTypeId != null)
                if (finance.DiscountTypeId == EnumConstants.ButtomUpDiscountType.Id)
                    isBottomUp = true;

            invoice.InvoiceStatusId = invoiceStatus.Id;
            invoice.PaymentMethodId = paymentMethod.Id;
            invoice.PaymentTermsId = order.PaymentTermsId;
            invoice.PaymentTerms = paymentTerms;
            invoice.BuyerId = order.BuyerId;
            invoice.Buyer = buyer;
            invoice.SellerId = order.SellerId;
            invoice.Seller = seller;
            invoice.BuyerVatNo = order.BuyerVatNo;
            invoice.SellerVatNo = order.SellerVatNo;
            invoice.CurrencyId = order.CurrencyId;
            invoice.CurrencyDetail = currency;
            invoice.Notes = order.Notes;
            invoice.CreatedById = order.CreatedById;
            invoice.CreatedBy = createdBy;
            // Both the payment date and the invoice date are set to the moment of conversion.
            invoice.DateOfPayment = System.DateTime.Now;
            invoice.Date = System.DateTime.Now;
            invoice.OrderId = order.Id;
            invoice.SellerName = seller.Name;
            invoice.BuyerName = buyer.Name;
            invoice.IsBottomUp = isBottomUp;

            foreach (var orderLine in orderLines)
            {
                var line = new InvoiceLine()
                {
                    Invoice = invoice,
                    InvoiceId = invoice.Id,
                    Calculatable = true,
                    ItemId = orderLine.ItemId,
                    MeasureUnitId = orderLine.MeasureUnitId,
                    LineNo = orderLine.LineNo,
                    Quantity = orderLine.Quantity,
                    Name = orderLine.Name,
                    UnitPrice = orderLine.UnitPrice,
                    DiscountPct = orderLine.DiscountPct,
                    VatRate = orderLine.VatRate,
                    Notes = orderLine.Notes
                };

                line.Calculate(buyer.Id, finance, context);
                invoiceLines.Add(line);
            }

            // Totals the invoice from all lines in invoiceLines, including any the caller had
            // already placed there.
            invoice.Calculate(invoiceLines);
        }
    }
}
