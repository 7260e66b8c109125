/*
 * Builds an unsaved draft invoice and its lines for one buyer from a list of rendered services,
 * reading the seller, currency, open finance records and setup values through the given context.
 * The invoice and lines are returned in a tuple and are not added to the context; the caller adds
 * and saves them. GetDueDate derives the payment due date from a setup value and a database
 * function.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.SqlClient;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.ServicesDone
{
    public static class InvoiceGenerator
    {
        public static Tuple<Invoice, ObservableCollection<InvoiceLine>>
            Generate(int clientId, WellaVoDbContext wellaVoContext,
                List<ServiceRendered> serviceRenderedDetail)
        {
            // A null or empty list yields null rather than an invoice with no lines.
            if (serviceRenderedDetail == null || serviceRenderedDetail.Count == 0)
                return null;

            var seller = wellaVoContext.GetCurrentCompany();
            var currency = wellaVoContext.GetMasterCompanyCurrency();
            var buyer = wellaVoContext.Company.Find(clientId);

            var sellerFinance = wellaVoContext.CompanyFinance.Where(x => x.CompanyId == seller.Id && x.ThruDate == null).SingleOrDefault();
            // At most one open finance record (no ThruDate) per company, or SingleOrDefault
            // throws. The buyer may have none, and so may the seller; both are
            // null-checked.
            var buyerFinance = wellaVoContext.CompanyFinance.Where(x => x.CompanyId == buyer.Id && x.ThruDate == null).SingleOrDefault();

            var invoiceStatusId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Draft);
            var paymentMethodId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.PaymentMethod, (int)PaymentMethodEnum.BankTransfer);
            // A VAT number is the two parts joined, e.g. "AB" and "123" give "AB123"; if either
            // part is blank, or there is no finance record, it is null.
            var sellerVatRegNo = sellerFinance == null || string.IsNullOrWhiteSpace(sellerFinance.VatRegNo1) || string.IsNullOrWhiteSpace(sellerFinance.VatRegNo2)? null: (sellerFinance.VatRegNo1 + sellerFinance.VatRegNo2);
            var buyerVatRegNo = buyerFinance == null || string.IsNullOrWhiteSpace(buyerFinance.VatRegNo1) || string.IsNullOrWhiteSpace(buyerFinance.VatRegNo2) ? null : (buyerFinance.VatRegNo1 + buyerFinance.VatRegNo2);
            var dueDate = GetDueDate(wellaVoContext, "DueDay.Invoice");

            var invoice = new Invoice
            {
                InvoiceStatusId = invoiceStatusId,
                Date = DateTime.Today,
                PaymentDueDate = dueDate,
                Seller = seller,
                SellerId = seller.Id,
                SellerVatNo = sellerVatRegNo,
                Buyer = buyer,
                BuyerId = buyer.Id,
                BuyerVatNo = buyerVatRegNo,
                CurrencyDetail = currency,
                CurrencyId = currency.Id,
                PaymentMethodId = paymentMethodId,
                PaymentTermsId = buyerFinance != null ? buyerFinance.PaymentTermsId : 0,
                SellerName = seller.Name,
                BuyerName = buyer.Name
            };

            // Lines are numbered from 1 in the order of the input list.
            var lineNumber = 1;
            var invoiceLines = new ObservableCollection<InvoiceLine>();
            foreach (var item in serviceRenderedDetail)
            {
                // Quantity comes from the service's duration as a decimal, Amount from its summed
                // sell price, and each line keeps the id of the service it bills.
                var invLine = new InvoiceLine
                {
                    InvoiceId = invoice.Id,
                    Invoice = invoice,
                    Name = item.Service.Name,
                    ItemId = item.ServiceId,
                    LineNo = lineNumber++,
                    Quantity = item.DurationToDecimal,
                    MeasureUnitId = item.MeasureUnitId,
                    Amount = item.SumSellPrice,
                    UnitPrice = item.SellPrice,
                    VatRate = item.VatRateValue,
                    ServiceRenderedId = item.Id
                };

                // Each line is calculated on its own first; the invoice is then calculated over
                // the whole collection.
                invLine.Calculatable = true;
                invLine.Calculate();

                invoiceLines.Add(invLine);
            }

            invoice.Calculate(invoiceLines);

            return new Tuple<Invoice, ObservableCollection<InvoiceLine>>(invoice, invoiceLines);
        }

        public static DateTime GetDueDate(WellaVoDbContext context, string valueName)
        {
            var date = DateTime.Today;
            // The setup value is cast to int in SQL; a missing row gives 0 through FirstOrDefault.
            var dueDay = context.Database.SqlQuery<Int32>("select cast(value as int) from Setup where name = @name", new SqlParameter("@name", (object)valueName ?? DBNull.Value)).FirstOrDefault();

            // The due day and today's date, as year-month-day text, are passed to the database
            // function GetNextPeriodDate, whose result is the due date.
            return context.Database.SqlQuery<DateTime>($"select dbo.GetNextPeriodDate({dueDay},'{date.Year}-{date.Month}-{date.Day}')").FirstOrDefault();
        }

        private static void UpdateServiceRendered(WellaVoDbContext context,
            ObservableCollection<ServiceRendered> serviceRenderedList, int invoiceId)
        {
            foreach (var item in serviceRenderedList)
            {
                var serviceRendered = context.ServiceRenderedDetail.Find(item.Id);
                serviceRendered.InvoiceId = invoiceId;
            }
        }
    }
}
