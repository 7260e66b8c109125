/*
 * Extension methods on Subscription that move its invoicing window and next invoice date forward,
 * decide whether it has expired or renewed, and build an Invoice from its stored JSON snapshot.
 * SetNextInvoiceDate first calls HasExpired, then updates InvoiceStart, InvoiceEnd and
 * NextInvoiceDate in place. CreateInvoice reads line data from the deserialized
 * SubscriptionInvoicingData snapshot rather than from the live subscription. It applies
 * IsInDiscountPeriod, GetinvoiceNo and CalculateNetAmmount, then lets InvoiceLine.Calculate and
 * Invoice.Calculate produce the totals. Every method compares against DateTime.Today, so results
 * depend on the day they run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Invoice = WellaVo.Data.Models.Invoice;
using InvoiceLine = WellaVo.Data.Models.InvoiceLine;
using Item = WellaVo.Data.Models.Item;
using Subscription = WellaVo.Data.Models.Subscription;
using SubscriptionLine = WellaVo.Data.Models.SubscriptionLine;

namespace WellaVo.Data
{
    public static class SubscriptionInvoiceCalculator
    {
        /// <summary>
        /// Changes the subscription even when it returns false. It returns true only in one case:
        /// an in-advance subscription with no NextInvoiceDate, no fixed day, and a period start of
        /// today.
        /// </summary>
        public static bool SetNextInvoiceDate(this Subscription subscription)
        {
            // HasExpired also covers a null InvoicePeriodStart and a cancelled status, so past
            // this check InvoicePeriodStart has a value.
            if (subscription == null || HasExpired(subscription))
            {
                return false;
            }

            // On the first call the window opens at InvoicePeriodStart and spans InvoicePeriod
            // months. Later calls slide it forward by one period, so a one-month window from the
            // 1st to the 1st of the next month becomes the following month.
            if (subscription.InvoiceStart == null && subscription.InvoiceEnd == null)
            {
                subscription.InvoiceStart = subscription.InvoicePeriodStart;
                subscription.InvoiceEnd = subscription.InvoicePeriodStart.Value.AddMonths(subscription.InvoicePeriod);
            }
            else
            {
                subscription.InvoiceStart = subscription.InvoiceEnd;
                subscription.InvoiceEnd = subscription.InvoiceEnd.Value.AddMonths(subscription.InvoicePeriod);
            }

            // Contract end is the period start plus ContractPeriod months, for example the 15th
            // twelve months after a start on the 15th.
            var eofNextInvoicePeriod = subscription.InvoicePeriodStart.Value.AddMonths(subscription.ContractPeriod);


            if (subscription.InvoiceBeforeService)
            {
                // SUBSCRIPTIONS INVOICED IN ADVANCE

                if (subscription.NextInvoiceDate != null)
                {
                    var nextInvoiceDateAdvance = subscription.NextInvoiceDate.Value.AddMonths(subscription.InvoicePeriod);

                    // This reduces to AutomaticRenewal or end >= advanced date. A non-renewing
                    // subscription keeps its current NextInvoiceDate once the next step would pass
                    // the contract end.
                    if ((eofNextInvoicePeriod >= nextInvoiceDateAdvance && !subscription.AutomaticRenewal) || subscription.AutomaticRenewal)
                    {
                        subscription.NextInvoiceDate = subscription.NextInvoiceDate.Value.AddMonths(subscription.InvoicePeriod);
                    }

                }
                else if(subscription.FixedDate)
                {
                    // Together with the next check, this takes the smaller of the month length and
                    // DayOfMonth, so DayOfMonth 31 in a 30-day month yields the 30th.
                    var daysInMonth = DateTime.DaysInMonth(subscription.InvoicePeriodStart.Value.Year,
                        subscription.InvoicePeriodStart.Value.Month);

                    if (daysInMonth > subscription.DayOfMonth.Value)
                    {
                        daysInMonth = subscription.DayOfMonth.Value;
                    }

                    var fixedDay = new DateTime(subscription.InvoicePeriodStart.Value.Year,
                        subscription.InvoicePeriodStart.Value.Month, daysInMonth);

                    // With a start on the 10th, DayOfMonth 5 bills on the 5th of the start month,
                    // while DayOfMonth 20 bills on the 20th of the following month.
                    if (subscription.DayOfMonth <= subscription.InvoicePeriodStart.Value.Day)
                    {
                        subscription.NextInvoiceDate = fixedDay;
                    }
                    else
                    {
                        subscription.NextInvoiceDate = fixedDay.AddMonths(1);
                    }
                }
                else if (!subscription.FixedDate)
                {
                    subscription.NextInvoiceDate = subscription.InvoicePeriodStart.Value;

                // Billing that starts today is treated as already due. The date moves one period
                // ahead and true tells the caller to invoice now.
                if (subscription.InvoicePeriodStart.Value == DateTime.Today)
                    {
                        subscription.NextInvoiceDate = subscription.NextInvoiceDate.Value.AddMonths(subscription.InvoicePeriod);
                        return true;
                    }
                }
            }
            else
            {
                // SUBSCRIPTIONS INVOICED IN ARREARS

                if (subscription.NextInvoiceDate != null)
                {
                    var terminatationTerm = subscription.InvoicePeriodStart.Value.AddMonths(subscription.ContractPeriod);

                    // In arrears, a non-renewing subscription stops advancing once NextInvoiceDate
                    // reaches the contract end. InvoiceStart and InvoiceEnd have already moved by
                    // this point.
                    if (subscription.NextInvoiceDate.Value >= terminatationTerm && !subscription.AutomaticRenewal)
                    {
                        return false;
                    }

                    subscription.NextInvoiceDate = subscription.NextInvoiceDate.Value.AddMonths(subscription.InvoicePeriod);

                }
                else if (subscription.FixedDate)
                {
                    var daysInMonth = DateTime.DaysInMonth(subscription.InvoicePeriodStart.Value.Year,
                        subscription.InvoicePeriodStart.Value.Month);

                    if (daysInMonth > subscription.DayOfMonth.Value)
                    {
                        daysInMonth = subscription.DayOfMonth.Value;
                    }

                    var fixedDay = new DateTime(subscription.InvoicePeriodStart.Value.Year,
                        subscription.InvoicePeriodStart.Value.Month, daysInMonth);

                    // Arrears bills after the first period. With a start on the 10th and a
                    // one-month period, DayOfMonth 20 gives the 20th of the next month, and
                    // DayOfMonth 5 gives the 5th two months after the start month.
                    fixedDay = fixedDay.AddMonths(subscription.InvoicePeriod);

                    if (subscription.DayOfMonth > subscription.InvoicePeriodStart.Value.Day)
                    {
                        subscription.NextInvoiceDate = fixedDay;
                    }
                    else
                    {
                        subscription.NextInvoiceDate = fixedDay.AddMonths(1);
                    }
                }
                else
                {
                    // A start on the 1st with a three-month period gives the 2nd, three months
                    // later.
                    subscription.NextInvoiceDate = subscription.InvoicePeriodStart.Value.AddMonths(subscription.InvoicePeriod);
                    subscription.NextInvoiceDate = subscription.NextInvoiceDate.Value.AddDays(1);
                }
            }

            return false;
        }

        /// <summary>
        /// Null subscriptions, a missing start and a cancelled status all count as expired.
        /// Otherwise only a non-renewing subscription whose contract end falls before today is
        /// expired; ending today is not expired.
        /// </summary>
        public static bool HasExpired(this Subscription subscription)
        {
            if (!(subscription != null && subscription.InvoicePeriodStart != null && subscription.Status != Data.Models.EventStatusEnum.Cancelled))
            {
                return true;
            }

            if (subscription.InvoicePeriodStart.Value.AddMonths(subscription.ContractPeriod) < DateTime.Today && !subscription.AutomaticRenewal)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for active, auto-renewing subscriptions whose first contract term ended before
        /// today.
        /// </summary>
        public static bool IsInRenewalPeriod(this Subscription subscription)
        {
            if (!(subscription != null && subscription.InvoicePeriodStart != null && subscription.AutomaticRenewal && subscription.Status != Data.Models.EventStatusEnum.Cancelled))
            {
                return false;
            }

            if (subscription.InvoicePeriodStart.Value.AddMonths(subscription.ContractPeriod) < DateTime.Today)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when the subscription is null or its snapshot deserializes to null. Buyer,
        /// draft flag, name and customer come from the live subscription; payment method, period
        /// and lines come from the snapshot.
        /// </summary>
        public static Invoice CreateInvoice(this Subscription subscription, Models.WellaVoDbContext dbContext)
        {
            if (subscription == null) return null;
            var json = subscription.SubscriptionInvoicingData;

            var currentEmployee = dbContext.GetCurrentEmployee();
            // Falls back to the employee flagged IsDefault. CreatedById later dereferences this
            // value.
            if (currentEmployee == null)
                currentEmployee = dbContext.Employee.SingleOrDefault(x => x.IsDefault);

            var result = JsonConvert.DeserializeObject<Subscription>(json);
            if (result == null) return null;
            var master = dbContext.GetCurrentCompany();
            var client = dbContext.Company.Find(subscription.CustomerId);

            // Treated as percentage points and added to each line's own DiscountPct below, so a 5
            // line discount plus a 10 subscription discount gives 15.
            decimal discount = result.IsInDiscountPeriod()
                ? (decimal)result.DiscountValue.Value
                : 0m;

            var dateTime = DateTime.Today;

            // Active finance rows are those with no ThruDate. SingleOrDefault throws if a company
            // has more than one.
            var sellerFinance = dbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == master.Id && x.ThruDate == null);
            var buyerFinance = dbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == client.Id && x.ThruDate == null);

            var invoiceNo = GetinvoiceNo(result.PaymentMethodId, subscription.CreateDraftInvoice, dbContext);

            // Draft invoices get the Concept status and every other invoice gets Issued, matching
            // the number series picked just above.
            var invoiceStatusId = 0;
            if (!subscription.CreateDraftInvoice)
                invoiceStatusId = Models.CategoryEnums.GetCategory(dbContext, Models.CategoryTypeEnum.InvoiceStatus, (int)Data.Models.InvoiceStatusEnum.Issued).Id;
            else
                invoiceStatusId = Models.CategoryEnums.GetCategory(dbContext, Models.CategoryTypeEnum.InvoiceStatus, (int)Data.Models.InvoiceStatusEnum.Concept).Id;

            var invoice = new Invoice
            {
                No = invoiceNo,
                BuyerId = client.Id,
                BuyerName = client.Name,
                BuyerVatNo = buyerFinance.HasVatRegistration ? buyerFinance.VatRegNo1 + buyerFinance.VatRegNo2 : null,
                Buyer = client,
                Seller = master,
                SellerName = master.Name,
                SellerId = master.Id,
                SellerVatNo = sellerFinance.HasVatRegistration ? sellerFinance.VatRegNo1 + sellerFinance.VatRegNo2 : null,
                DateOfPayment = DateTime.Today,
                Date = DateTime.Today,
                PaymentDueDate = DateTime.Today,
                CurrencyId = sellerFinance.CurrencyId,
                PaymentMethod = result.PaymentMethod,
                PaymentMethodId = result.PaymentMethodId,
                CreatedBy = currentEmployee,
                CreatedById = currentEmployee.Id,
                Notes = string.Format("{0} - {1}.", subscription.Name, DateTime.Today),
                InvoiceStatusId = invoiceStatusId
            };

            var invoiceLines = new ObservableCollection<InvoiceLine>();
            string periodNotes = null;
            // The same period text is written into every line's Notes.
            if (result.InvoiceStart != null && result.InvoiceEnd != null)
            {
                periodNotes = string.Format("{0}-{1}", result.InvoiceStart.Value.ToShortDateString(), result.InvoiceEnd.Value.ToShortDateString());
            }

            int lineNo = 1;
            // Lines whose item no longer exists are skipped. lineNo only counts added lines, so
            // numbering stays contiguous.
            foreach (SubscriptionLine subscriptionLine in result.SubscriptionLines)
            {
                var articol = dbContext.Item.Find(subscriptionLine.ItemId);
                if (articol == null)
                    continue;
                // GrossPrice is taken as VAT-inclusive. Item1 becomes the net unit price and Item2
                // the VAT part.
                var tuple = CalculateNetAmmount(subscriptionLine.ItemId, subscriptionLine.GrossPrice, articol);

                var invoiceLine = new InvoiceLine
                {
                    LineNo = lineNo,
                    Name = articol.Name,
                    ItemId = subscriptionLine.ItemId,
                    SellItem = articol,
                    Quantity = (decimal)subscriptionLine.Amount,
                    DiscountPct = (decimal)(subscriptionLine.Discount != null ? subscriptionLine.Discount : 0),
                    MeasureUnit = articol.MeasureUnit,
                    MeasureUnitId = articol.MeasureUnitId,
                    VatRate = articol.VatRate.Value,
                    VatAmount = tuple.Item2,
                    Invoice = invoice,
                    InvoiceId = invoice.Id,
                    UnitPrice = tuple.Item1,
                    Notes = periodNotes,
                    GrossPrice = subscriptionLine.GrossPrice
                };
                invoiceLine.DiscountPct += discount;
                invoiceLine.Calculate();
                invoiceLines.Add(invoiceLine);
                lineNo++;
            }

            invoice.InvoiceLines = invoiceLines;
            invoice.Calculate(invoiceLines);
            // Marks the invoice fully paid: AmountPaid must copy the computed AmountDue before
            // AmountDue is zeroed.
            invoice.AmountPaid = invoice.AmountDue;
            invoice.AmountDue = 0;

            return invoice;
        }

        /// <summary>
        /// The discount lasts DiscountPeriod days from InvoicePeriodStart, including the last day,
        /// and only while DiscountValue is positive.
        /// </summary>
        public static bool IsInDiscountPeriod(this Subscription subscription)
        {
            if (subscription.DiscountValue == null || subscription.DiscountValue <= 0)
            {
                return false;
            }

            return subscription.InvoicePeriodStart.Value.AddDays(subscription.DiscountPeriod.Value) >= DateTime.Today;
        }

        /// <summary>
        /// Payment categories named Cash or Credit Card, compared case-insensitively, use the cash
        /// series. A draft overrides both and uses the draft series.
        /// </summary>
        public static string GetinvoiceNo(int paymentId, bool isDraft, Models.WellaVoDbContext dbContext)
        {
            var cashpayment = dbContext.Category.Find(paymentId);
            var invoiceSerie = "Invoice";
            if (string.Compare("Cash", cashpayment.Name, true) == 0 || string.Compare("Credit Card", cashpayment.Name, true) == 0)
                invoiceSerie = "InvoiceCashPayment";
            if (isDraft)
                invoiceSerie = "InvoiceDraftNo";
            return NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, false, dbContext, invoiceSerie, true);
        }

        /// <summary>
        /// Removes VAT from a gross price: gross 121 at a rate of 21 gives net 100 and VAT 21. A
        /// rate of 0 leaves the whole price as net.
        /// </summary>
        private static Tuple<decimal, decimal> CalculateNetAmmount(int itemId, decimal grossPrice, Item item)
        {
            var vr = item.VatRate.Value != null ? (decimal)item.VatRate.Value : 0;
            var netAggmount = grossPrice / (1 + (vr / 100));
            var vtValue = grossPrice - netAggmount;
            return Tuple.Create(netAggmount, vtValue);
        }
    }
}
