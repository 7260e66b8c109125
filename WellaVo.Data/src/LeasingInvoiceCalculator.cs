/*
 * Moves an employee leasing's billing schedule forward or back, and turns leasings into invoices.
 * SetNextInvoiceDate picks the next invoice date, based on monthly or period delivery and on
 * invoicing before or after the service. ReplaceLineMessage then writes the service-period text,
 * SetQuantity sets the pro-rata quantity, and the leasing is flagged as monthly or periodic.
 * CreateInvoiceForClient later reads those fields: each periodic leasing becomes its own invoice,
 * while all monthly leasings share one. The schedule must be set before invoicing, because line
 * notes and quantities come from it.
 */
using WellaVo.Data.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace WellaVo.Data
{
    public static class LeasingInvoiceCalculator
    {
        /// <summary>
        /// Text for a whole calendar month: {0} is the month as MMM-yyyy in the leasing's culture,
        /// and {1} is the employee name.
        /// </summary>
        private const string MonthlyMessage = "Leistungszeitraum: {0}, {1}";

        /// <summary>
        /// Text for a dated span: {0} and {1} are the start and end in the culture's short date
        /// pattern, and {2} is the employee name.
        /// </summary>
        private const string PeriodMessage = "Leistungszeitraum: {0}-{1}, {2}";

        /// <summary>
        /// Moves the schedule one step. moveForward true advances past the period just invoiced;
        /// false recomputes the current period without completing the leasing. Completed leasings
        /// are left untouched.
        /// </summary>
        public static void SetNextInvoiceDate(this EmployeeLeasing leasing, bool moveForward)
        {
            // Because && binds tighter than ||, SetNullNextInvoiceDate runs only when rewinding a
            // leasing that is not completed, so its clearing of NextInvoiceDate happens only then.
            if (leasing.Completed || !moveForward && SetNullNextInvoiceDate(leasing))
            {
                return;
            }

            // A rewind while the leasing still runs past today drops any forced date.
            if (!moveForward && leasing.ThruDate > DateTime.Today && leasing.ForcedInvoiceDate != null)
            {
                leasing.ForcedInvoiceDate = null;
            }

            // Every forward step discards ForcedInvoiceDate, so a forced date set during a rewind
            // does not outlive the next advance.
            if (moveForward && leasing.ForcedInvoiceDate != null)
            {
                leasing.ForcedInvoiceDate = null;
            }
            // Rewinding a leasing that ended today or earlier, with no forced date yet, forces
            // today and clears NextInvoiceDate. GetNextInvoiceDate then rebuilds the start from
            // InvoiceDate, or the helpers start from FromDate when there is none.
            if (!moveForward && leasing.ThruDate <= DateTime.Today)
            {
                if (leasing.ForcedInvoiceDate == null)
                {
                    leasing.NextInvoiceDate = null;
                    leasing.ForcedInvoiceDate = DateTime.Today;
                }
            }
            // MonthlyDelivery bills calendar months. Otherwise each period runs one month from its
            // start date, e.g. from the 10th to the 9th of the next month.
            if (leasing.MonthlyDelivery)
            {
                SetInvoiceDateMonthly(leasing, moveForward);
            }
            else
            {
                SetInvoiceDatePeriod(leasing, moveForward);
            }
        }

        /// <summary>
        /// Returns true and clears NextInvoiceDate when the last invoice already covered the end.
        /// With InvoiceBefore that means an InvoiceDate in ThruDate's month and year; otherwise an
        /// InvoiceDate equal to ThruDate. Returns false and changes nothing when InvoiceDate is
        /// null or the end is not reached.
        /// </summary>
        public static bool SetNullNextInvoiceDate(EmployeeLeasing leasing)
        {
            if (!leasing.InvoiceDate.HasValue)
            {
                return false;
            }
            if ((leasing.InvoiceBefore && leasing.InvoiceDate.Value.Month == leasing.ThruDate.Month && leasing.InvoiceDate.Value.Year == leasing.ThruDate.Year)
                || (!leasing.InvoiceBefore && leasing.InvoiceDate.HasValue && leasing.InvoiceDate.Value == leasing.ThruDate))
            {
                leasing.NextInvoiceDate = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles calendar-month delivery. With InvoiceBefore the invoice date is the 1st of the
        /// month billed; otherwise it is the month's last day. A first month starting after day 1,
        /// or a last month ending before month end, gets a dated span and a fractional quantity;
        /// other months get the MMM-yyyy text and quantity 1.
        /// </summary>
        private static void SetInvoiceDateMonthly(EmployeeLeasing leasing, bool moveForward)
        {
            // The company's language code, when set, selects the culture for month names and the
            // short date pattern; otherwise the invariant culture is used.
            var cInfo = CultureInfo.InvariantCulture;
            var languageCode = leasing.Company?.Language?.Code;
            if (!string.IsNullOrWhiteSpace(languageCode))
            {
                cInfo = new CultureInfo(languageCode);
            }
            DateTime? nextInvoiceDate = null;
            DateTime? nextDate = GetNextInvoiceDate(leasing, moveForward);
            if (leasing.InvoiceBefore)
            {
                if (nextDate != null)
                {
                    // A month from nextDate would run past ThruDate, so this is the last period.
                    if (nextDate.Value.AddMonths(1) > leasing.ThruDate)
                    {
                        // nextDate equal to InvoiceDate means the final period was already
                        // invoiced: a forward step completes the leasing, while a rewind only
                        // clears NextInvoiceDate.
                        if (nextDate == leasing.InvoiceDate)
                        {
                            leasing.Completed = moveForward;
                            leasing.NextInvoiceDate = null;
                            return;
                        }
                        // The last span ends at ThruDate and starts at the unchanged
                        // NextInvoiceDate.
                        nextInvoiceDate = leasing.ThruDate;
                    }
                    else
                    {
                        // A forward step moves to the following month and a rewind keeps
                        // nextDate's month; either way the result is snapped to day 1. For
                        // example, a nextDate on the 15th moving forward gives the 1st of the next
                        // month.
                        var dt = !moveForward ? nextDate.Value : nextDate.Value.AddMonths(1);
                        leasing.NextInvoiceDate = new DateTime(dt.Year, dt.Month, 1);
                    }
                    ReplaceLineMessage(leasing, cInfo, leasing.NextInvoiceDate.Value, nextInvoiceDate);
                }
                else
                {
                    // First invoice: billing starts at FromDate. A start after day 1 bills
                    // FromDate to the month's last day as a partial span.
                    var lastDayOfMonth = DateTime.DaysInMonth(leasing.FromDate.Year, leasing.FromDate.Month);
                    leasing.NextInvoiceDate = leasing.FromDate;
                    if (leasing.FromDate.Day > 1)
                    {
                        nextInvoiceDate = new DateTime(leasing.FromDate.Year, leasing.FromDate.Month, lastDayOfMonth);
                    }
                    ReplaceLineMessage(leasing, cInfo, leasing.FromDate, nextInvoiceDate);
                }
            }
            else
            {
                if (nextDate != null)
                {
                    // Steps day by day to the 1st of the next month, then jumps to that month's
                    // last day. For example, a nextDate at the end of January gives the last day
                    // of February.
                    var lastNextDayOfMonth = nextDate.Value;
                    var month = lastNextDayOfMonth.Month;
                    while (lastNextDayOfMonth.Month == month)
                    {
                        lastNextDayOfMonth = lastNextDayOfMonth.AddDays(1);
                    }
                    lastNextDayOfMonth = new DateTime(lastNextDayOfMonth.Year, lastNextDayOfMonth.Month,
                                                      DateTime.DaysInMonth(lastNextDayOfMonth.Year, lastNextDayOfMonth.Month));
                    // The next month end reaches or passes ThruDate, so the final span runs from
                    // the 1st of ThruDate's month to ThruDate.
                    if (lastNextDayOfMonth >= leasing.ThruDate)
                    {
                        // nextDate already at ThruDate means the last period was invoiced.
                        if (nextDate == leasing.ThruDate)
                        {
                            leasing.Completed = moveForward;
                            leasing.NextInvoiceDate = null;
                            return;
                        }
                        var firstDateOfMonth = new DateTime(leasing.ThruDate.Year, leasing.ThruDate.Month, 1);
                        leasing.NextInvoiceDate = leasing.ThruDate;
                        ReplaceLineMessage(leasing, cInfo, firstDateOfMonth, leasing.ThruDate);
                    }
                    else
                    {
                        leasing.NextInvoiceDate = lastNextDayOfMonth;
                        ReplaceLineMessage(leasing, cInfo, leasing.NextInvoiceDate.Value);
                    }
                }
                else if (leasing.FromDate.Day == 1)
                {
                    // First invoice with FromDate on day 1: a whole month, dated its last day.
                    var lastDayOfMonth = DateTime.DaysInMonth(leasing.FromDate.Year, leasing.FromDate.Month);
                    leasing.NextInvoiceDate = new DateTime(leasing.FromDate.Year, leasing.FromDate.Month, lastDayOfMonth);
                    ReplaceLineMessage(leasing, cInfo, leasing.FromDate);
                }
                else
                {
                    // First invoice starting mid-month: a partial span from FromDate to month end,
                    // dated month end.
                    var lastDayOfMonth = DateTime.DaysInMonth(leasing.FromDate.Year, leasing.FromDate.Month);
                    leasing.NextInvoiceDate = new DateTime(leasing.FromDate.Year, leasing.FromDate.Month, lastDayOfMonth);
                    nextInvoiceDate = new DateTime(leasing.FromDate.Year, leasing.FromDate.Month, lastDayOfMonth);
                    ReplaceLineMessage(leasing, cInfo, leasing.FromDate, nextInvoiceDate);
                }
            }
        }

        /// <summary>
        /// Handles non-calendar delivery. Each period spans one month from its start and ends the
        /// day before the same day of the next month, capped at ThruDate. With InvoiceBefore,
        /// invoice dates are period starts; otherwise each is the start of the following period, or
        /// ThruDate for the last. Every period is written as a dated span.
        /// </summary>
        private static void SetInvoiceDatePeriod(EmployeeLeasing leasing, bool moveForward)
        {
            var cInfo = CultureInfo.InvariantCulture;
            var languageCode = leasing.Company?.Language?.Code;

            if (!string.IsNullOrWhiteSpace(languageCode))
            {
                cInfo = new CultureInfo(languageCode);
            }
            var nextDate = GetNextInvoiceDate(leasing, moveForward);
            if (leasing.InvoiceBefore)
            {
                if (nextDate != null)
                {
                    // Candidate period end: one month after nextDate, e.g. the 10th gives the 10th
                    // of the next month, then shortened by a day below.
                    var next = nextDate.Value.AddMonths(1);
                    // Reaching ThruDate ends the span at ThruDate; only a forward step completes
                    // the leasing and clears NextInvoiceDate.
                    if (next >= leasing.ThruDate)
                    {
                        next = leasing.ThruDate;
                        if (moveForward)
                        {
                            leasing.NextInvoiceDate = null;
                            leasing.Completed = moveForward;
                        }
                    }
                    else
                    {
                        // A rewind leaves NextInvoiceDate alone and only rewrites the text and
                        // quantity.
                        if (moveForward)
                        {
                            leasing.NextInvoiceDate = next;
                        }
                        next = next.AddDays(-1);
                    }
                    ReplaceLineMessage(leasing, cInfo, nextDate.Value, next);
                }
                else
                {
                    // First invoice: the span runs from FromDate to the day before the same day
                    // next month, or to ThruDate when that comes first.
                    leasing.NextInvoiceDate = leasing.FromDate;
                    var next = leasing.ThruDate;
                    if (leasing.FromDate.AddMonths(1) < leasing.ThruDate)
                    {
                        next = leasing.FromDate.AddMonths(1).AddDays(-1);
                    }
                    ReplaceLineMessage(leasing, cInfo, leasing.FromDate, next);
                }
            }
            else
            {
                if (nextDate != null)
                {
                    // nextDate at ThruDate means the last period was invoiced; a forward step
                    // completes the leasing.
                    if (nextDate == leasing.ThruDate)
                    {
                        leasing.Completed = moveForward;
                        leasing.NextInvoiceDate = null;
                        return;
                    }
                    // NextInvoiceDate moves a month ahead, capped at ThruDate. The span shown ends
                    // a day earlier, except at ThruDate, which is included.
                    var next = nextDate.Value.AddMonths(1);
                    if (next > leasing.ThruDate)
                    {
                        next = leasing.ThruDate;
                    }
                    leasing.NextInvoiceDate = next;
                    if (next == leasing.ThruDate)
                    {
                        ReplaceLineMessage(leasing, cInfo, nextDate.Value, leasing.ThruDate);
                    }
                    else
                    {
                        ReplaceLineMessage(leasing, cInfo, nextDate.Value, next.AddDays(-1));
                    }
                }
                else
                {
                    // First invoice: when a month from FromDate reaches ThruDate, the single span
                    // FromDate to ThruDate is billed and dated ThruDate.
                    var next = leasing.FromDate.AddMonths(1);
                    if (next >= leasing.ThruDate)
                    {
                        leasing.NextInvoiceDate = leasing.ThruDate;
                        ReplaceLineMessage(leasing, cInfo, leasing.FromDate, leasing.ThruDate);
                        return;
                    }
                    leasing.NextInvoiceDate = next;
                    ReplaceLineMessage(leasing, cInfo, leasing.FromDate, next.AddDays(-1));
                }
            }
        }

        /// <summary>
        /// Picks the date the new period is computed from. It returns NextInvoiceDate when
        /// advancing, or when rewinding an InvoiceBefore leasing that has both dates; other rewinds
        /// return InvoiceDate. A null result makes the callers start from FromDate.
        /// </summary>
        public static DateTime? GetNextInvoiceDate(EmployeeLeasing leasing, bool moveForward)
        {
            if (moveForward || (leasing.InvoiceBefore == true && leasing.InvoiceDate != null && leasing.NextInvoiceDate != null))
            {
                return leasing.NextInvoiceDate;
            }
            // Rewinding an invoiced InvoiceBefore leasing with no NextInvoiceDate: steps from
            // InvoiceDate to the 1st of the following month and stores it. For example, an
            // InvoiceDate on the 20th gives the 1st of the next month.
            if (!moveForward && leasing.InvoiceBefore && leasing.NextInvoiceDate == null && leasing.InvoiceDate != null)
            {
                var firstNextDayOfMonth = leasing.InvoiceDate.Value;
                var month = leasing.InvoiceDate.Value.Month;
                while (firstNextDayOfMonth.Month == month)
                {
                    firstNextDayOfMonth = firstNextDayOfMonth.AddDays(1);
                }
                leasing.NextInvoiceDate = firstNextDayOfMonth;
                return leasing.NextInvoiceDate;
            }
            return leasing.InvoiceDate;
        }

        /// <summary>
        /// Writes LineTextMessage: an end date produces a dated span, no end date the MMM-yyyy
        /// month text; Employee is dereferenced, so it must be set. It then sets Quantity and sets
        /// IsMonthlyInvoice true only for the month text. That flag decides in
        /// CreateInvoiceForClient whether the leasing joins the combined monthly invoice.
        /// </summary>
        private static void ReplaceLineMessage(EmployeeLeasing leasing, CultureInfo cInfo, DateTime from, DateTime? to = null)
        {
            if (to != null)
            {
                leasing.LineTextMessage = string.Format(PeriodMessage, from.ToString(cInfo.DateTimeFormat.ShortDatePattern),
                                                        to.Value.ToString(cInfo.DateTimeFormat.ShortDatePattern), leasing.Employee.FirstLastName);
            }
            else
            {
                leasing.LineTextMessage = string.Format(MonthlyMessage, from.ToString("MMM-yyyy", cInfo), leasing.Employee.FirstLastName);
            }
            SetQuantity(leasing, from, to);
            leasing.IsMonthlyInvoice = to == null;
        }

        /// <summary>
        /// Quantity is the share of a month billed. No end date, or an end the day before the same
        /// day one month later, counts as 1.
        /// </summary>
        private static void SetQuantity(EmployeeLeasing leasing, DateTime from, DateTime? to)
        {
            if (to == null || from.AddMonths(1).AddDays(-1) == to.Value)
            {
                leasing.Quantity = 1;
                return;
            }
            var daysInFromMonth = DateTime.DaysInMonth(from.Year, from.Month);
            var daysInToMonth = DateTime.DaysInMonth(to.Value.Year, to.Value.Month);
            // Within one month: covered days over that month's length, e.g. the 11th to the 30th
            // of a 30-day month gives 20/30 ≈ 0.667.
            if (to.Value.Month == from.Month && to.Value.Year == from.Year)
            {
                var daysCovered = to.Value.Day - from.Day + 1;
                leasing.Quantity = daysCovered / (double)daysInFromMonth;
            }
            else
            {
                // Across two months: the remaining share of the first month plus the elapsed share
                // of the second, capped at 1. For example, the 16th of a 31-day month to the 10th
                // of a 30-day month gives 16/31 + 10/30 ≈ 0.849.
                var daysLeftInFromMonth = daysInFromMonth - from.Day + 1;
                var daysIntoToMonth = to.Value.Day;
                var number = daysLeftInFromMonth / (double)daysInFromMonth + daysIntoToMonth / (double)daysInToMonth;
                leasing.Quantity = (number > 1) ? 1 : number;
            }
        }

        /// <summary>
        /// Builds invoices for one client from leasings whose schedules are already set, and
        /// returns null for a null or empty list. Every invoice, line and link is added to the
        /// context, which this method does not save. The seller is the current company, and every
        /// invoice is addressed to the first leasing's company.
        /// </summary>
        public static List<Invoice> CreateInvoiceForClient(List<EmployeeLeasing> leasings, WellaVoDbContext context)
        {
            if (leasings == null || leasings.Count == 0)
            {
                return null;
            }
            var defaultInvoiceLines = new ObservableCollection<InvoiceLine>();
            var invoices = new List<Invoice>();
            var seller = context.GetCurrentCompany();
            var buyer = leasings[0].Company;
            // SingleOrDefault on the open finance record (ThruDate null) throws if a company has
            // more than one.
            var sellerSubscriptionFinance = context.CompanyFinance.SingleOrDefault(x => x.CompanyId == seller.Id && x.ThruDate == null);
            var buyerSubscriptionFinance = context.CompanyFinance.SingleOrDefault(x => x.CompanyId == buyer.Id && x.ThruDate == null);

            var leasingCurrency = context.GetMasterCompanyCurrency();
            // The directly collected status is compared with each leasing's status when requesting
            // an invoice number. It is also forced onto the combined monthly invoice when statuses
            // differ.
            var invoiceStatus = context.Category.SingleOrDefault(x => x.CategoryTypeId.Value == (int)CategoryTypeEnum.InvoiceStatus && x.No == (int)InvoiceStatusEnum.DirectlyCollected);
            // IsMonthlyInvoice was set by ReplaceLineMessage: periodic leasings each get their own
            // invoice, while monthly ones share one.
            var periodicLeasings = leasings.Where(x => x.IsMonthlyInvoice == false).ToList();
            var monthlyLeasings = leasings.Where(x => x.IsMonthlyInvoice).ToList();
            string buyerVatNo = null, sellerVatNo = null;
            // A VAT number is the two registration parts joined; it stays null without a
            // registration.
            if (buyerSubscriptionFinance != null && buyerSubscriptionFinance.HasVatRegistration)
            {
                buyerVatNo = $"{buyerSubscriptionFinance.VatRegNo1}{buyerSubscriptionFinance.VatRegNo2}";
            }
            if (sellerSubscriptionFinance != null && sellerSubscriptionFinance.HasVatRegistration)
            {
                sellerVatNo = $"{sellerSubscriptionFinance.VatRegNo1}{sellerSubscriptionFinance.VatRegNo2}";
            }

            foreach (var periodicLeasing in periodicLeasings)
            {
                // This InvoiceDate is what SetNullNextInvoiceDate and GetNextInvoiceDate later
                // compare against.
                periodicLeasing.InvoiceDate = DateTime.Today;
                var invoiceHeader = new Invoice
                {
                    No = SubscriptionInvoiceCalculator.GetinvoiceNo(periodicLeasing.PaymentMethodId, periodicLeasing.InvoiceStatusId == invoiceStatus.Id, context),
                    Buyer = buyer,
                    BuyerId = buyer.Id,
                    Seller = seller,
                    SellerId = seller.Id,
                    BuyerVatNo = buyerVatNo,
                    SellerVatNo = sellerVatNo,
                    BuyerName = buyer.Name,
                    SellerName = seller.Name,
                    Date = DateTime.Today,
                    CurrencyDetail = leasingCurrency,
                    CurrencyId = leasingCurrency.Id,
                    PaymentMethodId = periodicLeasing.PaymentMethodId,
                    InvoiceStatusId = periodicLeasing.InvoiceStatusId,
                    InvoiceLines = new ObservableCollection<InvoiceLine>()
                };

                var lineItems = new ObservableCollection<InvoiceLine>();
                // Line numbers restart at 1 for each periodic invoice.
                int lineNo = 0;
                foreach (var line in periodicLeasing.EmployeeLeasingLine)
                {
                    //Dublicate invoicing
                    if (line.IsAdditionalCost && line.IsAlreadyInvoiced)
                    {
                        continue;
                    }
                    // An additional cost uses its own quantity when above 1, else 1. A regular
                    // line uses the leasing's pro-rata Quantity (e.g. 0.849 for a partial span),
                    // else 1.
                    decimal quantity = 1;
                    if (line.IsAdditionalCost && line.Quantity != null && line.Quantity > 1)
                    {
                        quantity = line.Quantity.Value;
                    }
                    else if (!line.IsAdditionalCost)
                    {
                        if (periodicLeasing.Quantity != null)
                        {
                            quantity = (decimal)periodicLeasing.Quantity.Value;
                        }
                    }

                    var invoiceLine = new InvoiceLine
                    {
                        LineNo = ++lineNo,
                        Calculatable = true,
                        DiscountPct = (decimal)line.Discount,
                        UnitPrice = line.NetPrice,
                        VatRate = line.VatRateValue != null ? (decimal)line.VatRateValue.Value : decimal.Zero,
                        InvoiceId = invoiceHeader.Id,
                        Invoice = invoiceHeader,
                        MeasureUnit = line.Service?.MeasureUnit,
                        MeasureUnitId = line.Service?.MeasureUnitId,
                        Name = line.ItemName,
                        Quantity = quantity,
                        ItemId = line.ItemId,
                        Notes = periodicLeasing.LineTextMessage,
                        IsLeasingAdditionalCost = line.IsAdditionalCost
                    };

                    // Every line is calculated before the header's Calculate receives lineItems.
                    invoiceLine.Calculate();
                    if (line.IsAdditionalCost)
                    {
                        // Marking an additional cost invoiced makes the skip above drop it in
                        // later runs.
                        line.IsAlreadyInvoiced = true;
                    }
                    lineItems.Add(invoiceLine);
                    context.InvoiceLine.Add(invoiceLine);
                }
                invoiceHeader.Calculate(lineItems);

                invoiceHeader.InvoiceLines = lineItems;
                context.Invoice.Add(invoiceHeader);
                invoices.Add(invoiceHeader);
                // The link records which leasing produced this invoice and on which day.
                var linkTable = new EmployeeLeasingInvoiceLink
                {
                    Invoice = invoiceHeader,
                    InvoiceId = invoiceHeader.Id,
                    EmployeeLeasing = periodicLeasing,
                    EmployeeLeasingId = periodicLeasing.Id,
                    InvoiceDate = DateTime.Today
                };
                context.EmployeeLeasingInvoiceLink.Add(linkTable);
            }
            if (monthlyLeasings == null || monthlyLeasings.Count == 0)
            {
                return invoices;
            }
            // The combined monthly invoice takes its number, payment method and initial status
            // from the first monthly leasing.
            var leasing = monthlyLeasings[0];
            var monthlyInvoiceHeader = new Invoice
            {
                No = SubscriptionInvoiceCalculator.GetinvoiceNo(leasing.PaymentMethodId, leasing.InvoiceStatusId == invoiceStatus.Id, context),
                Buyer = buyer,
                BuyerId = buyer.Id,
                Seller = seller,
                SellerId = seller.Id,
                BuyerVatNo = buyerVatNo,
                SellerVatNo = sellerVatNo,
                BuyerName = buyer.Name,
                SellerName = seller.Name,
                Date = DateTime.Today,
                CurrencyDetail = leasingCurrency,
                CurrencyId = leasingCurrency.Id,
                PaymentMethodId = leasing.PaymentMethodId,
                InvoiceStatusId = leasing.InvoiceStatusId,
                InvoiceLines = new ObservableCollection<InvoiceLine>()
            };
            bool changeStatus = false;
            // Line numbers run on across all monthly leasings sharing the one invoice.
            int no = 0;
            foreach (var monthlyLeasing in monthlyLeasings)
            {
                monthlyLeasing.InvoiceDate = DateTime.Today;
                // Any leasing whose status differs from the first one's switches the status.
                changeStatus |= !(leasing.InvoiceStatusId == monthlyLeasing.InvoiceStatusId);
                foreach (var line in monthlyLeasing.EmployeeLeasingLine)
                {
                    //Dublicate invoicing
                    if (line.IsAdditionalCost && line.IsAlreadyInvoiced)
                    {
                        continue;
                    }

                    decimal quantity = 1;
                    if (line.IsAdditionalCost && line.Quantity != null && line.Quantity > 1)
                    {
                        quantity = line.Quantity.Value;
                    }
                    else if (!line.IsAdditionalCost)
                    {
                        if (monthlyLeasing.Quantity != null)
                        {
                            quantity = (decimal)monthlyLeasing.Quantity.Value;
                        }
                    }
                    var invoiceLine = new InvoiceLine
                    {
                        LineNo = ++no,
                        Calculatable = true,
                        DiscountPct = (decimal)line.Discount,
                        UnitPrice = line.NetPrice,
                        InvoiceId = monthlyInvoiceHeader.Id,
                        Invoice = monthlyInvoiceHeader,
                        MeasureUnit = line.Service?.MeasureUnit,
                        MeasureUnitId = line.Service?.MeasureUnitId,
                        Name = line.ItemName,
                        Quantity = quantity,
                        ItemId = line.ItemId,
                        Notes = monthlyLeasing.LineTextMessage,
                        IsLeasingAdditionalCost=line.IsAdditionalCost
                    };

                    // Unlike periodic lines, a missing VAT rate stays null here instead of zero.
                    if (line.VatRateValue != null)
                    {
                        invoiceLine.VatRate = (decimal)line.VatRateValue.Value;
                    }
                    else
                    {
                        invoiceLine.VatRate = null;
                    }
                    invoiceLine.Calculate();
                    if (line.IsAdditionalCost)
                    {
                        line.IsAlreadyInvoiced = true;
                    }
                    monthlyInvoiceHeader.InvoiceLines.Add(invoiceLine);
                    // defaultInvoiceLines gathers the same lines for the header calculation after
                    // the loop.
                    defaultInvoiceLines.Add(invoiceLine);
                    context.InvoiceLine.Add(invoiceLine);
                }
                var linkTable = new EmployeeLeasingInvoiceLink
                {
                    InvoiceId = monthlyInvoiceHeader.Id,
                    Invoice = monthlyInvoiceHeader,
                    EmployeeLeasing = monthlyLeasing,
                    EmployeeLeasingId = monthlyLeasing.Id,
                    InvoiceDate = DateTime.Today
                };
                context.EmployeeLeasingInvoiceLink.Add(linkTable);
            }

            // Totals are calculated once, after lines from every monthly leasing have been added.
            monthlyInvoiceHeader.Calculate(defaultInvoiceLines);
            invoices.Add(monthlyInvoiceHeader);
            context.Invoice.Add(monthlyInvoiceHeader);
            // The status switch happens after the invoice number was generated from the first
            // leasing's status.
            if (changeStatus)
            {
                monthlyInvoiceHeader.InvoiceStatus = invoiceStatus;
                monthlyInvoiceHeader.InvoiceStatusId = invoiceStatus.Id;
            }

            return invoices;
        }
    }
}
