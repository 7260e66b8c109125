/*
 * Parses invoice payment-terms codes such as "2/10 net 30", which may also carry an "N extra" day
 * count and an "eom" flag, and turns them into discount dates and a payment date. ValidateTerms
 * checks a code against two regular expressions. GetPaymentDate, GetDiscount and GetDiscounts each
 * re-parse the code through private helpers that read discount pairs, net days, extra days and the
 * eom flag. Discount dates and the payment date share one anchoring rule: an invoice dated after
 * day 25, or any eom code, is first moved to a month end, and then days are added. No state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace WellaVo.Data
{
    public class DocumentLineInfo
    {
        public int LineNo { get; set; }
        public int? ItemId { get; set; }
        public string Name { get; set; }
        public int? MeasureUnitId { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal DiscountPct { get; set; }
        public decimal VatRate { get; set; }
        public decimal VatAmount { get; set; }
        public int ServiceRenderedId { get; set; }
    }
    /// <summary>
    /// One parsed discount pair: Discount is the percentage, Days is the day count from the code,
    /// and Date is the last calendar day on which the discount applies.
    /// </summary>
    public class DiscountDays
    {
        public DiscountDays() {}
        public int Discount { get; set; }
        public DateTime Date { get; set; }
        public int Days { get; set; }
        /// <summary>
        /// For Discount 2 this gives "2% - " followed by Date in the current culture's short date
        /// format.
        /// </summary>
        public string ShortDate { get { return String.Format("{0}% - {1}", Discount, Date.ToShortDateString());} }
    }
    public class PaymentTermsCalculator
    {
        /// <summary>
        /// Accepts zero or more "discount/days" pairs, each optionally followed by a comma or
        /// semicolon and one whitespace, then an optional "net N" or "n/N", then an optional "
        /// eom"; for example "2/10, 1/20 net 30 eom".
        /// </summary>
        public const string MustMatchWithoutExtra = @"^((\d+\/\d+(,|;){0,1}\s{0,1})*((net|n)((\s\d+)|(\/\d+))){0,1}(\seom){0,1})$";
        /// <summary>
        /// Like the plain pattern, but it needs at least one pair and exactly one " N extra", " N
        /// ex" or " N x" before the optional " eom"; for example "2/10 net 30 10 extra".
        /// </summary>
        public const string MustMatchWithExtra = @"^((\d+\/\d+(,|;){0,1}\s{0,1})+((net|n)((\s\d+)|(\/\d+))){0,1}(\s\d+\s(extra|ex|x)){1}(\seom){0,1})$";
        public PaymentTermsCalculator()
        {}

        public bool ValidateTerms(string code)
        {
            var cleanTerms = code.Trim();
            if (string.IsNullOrWhiteSpace(cleanTerms))
            {
                return false;
            }

            // A bare "eom" needs this check because both patterns accept eom only after a
            // whitespace character.
            if (string.Compare(cleanTerms, "eom", true) == 0)
            {
                return true;
            }
            
            // The extra pattern is tried first, and a code that fails it gets a second chance
            // against the plain pattern.
            Regex reExtra = new Regex(MustMatchWithExtra, RegexOptions.IgnoreCase);
            if (reExtra.Match(cleanTerms).Success)
            {
                return true;
            }
            Regex rePlain = new Regex(MustMatchWithoutExtra, RegexOptions.IgnoreCase);
            return rePlain.Match(cleanTerms).Success;
        }

        public DateTime GetPaymentDate(DateTime invoiceDate, string termsCode)
        {
            List<DiscountDays> discounts = GetDiscounts(termsCode, invoiceDate);
            int maxDiscountDays=0;
            // The largest Days value is passed on, but CalculatePaymentDate uses it only when the
            // code has no net days.
            foreach (var discountDayse in discounts)
            {
                if(maxDiscountDays < discountDayse.Days)
                {
                    maxDiscountDays = discountDayse.Days;
                }
            }

            var hasEom = HasEOM(termsCode);
            var net = GetNetDays(termsCode);
            var extraDays = GetExtraDiscountDays(termsCode);
            return CalculatePaymentDate(hasEom, invoiceDate, maxDiscountDays, extraDays, net);
        }

        public int GetDiscount(DateTime date, DateTime invoiceDate, string termCode)
        {
            List<DiscountDays> discountDays = GetDiscounts(termCode, invoiceDate);
            if (discountDays.Count == 0)
            {
                return 0;
            }
            
            int extraDays = GetExtraDiscountDays(termCode);
            bool hasEom = HasEOM(termCode);

            // Pairs are checked in the order they appear in the code, and the first one whose last
            // day is on or after the given calendar day wins. For "2/10, 1/20", a date past both
            // deadlines returns 0.
            foreach (DiscountDays discountDay in discountDays)
            {
                if (discountDay.Date >= date.Date)
                {
                    return discountDay.Discount;
                }
            }
            return 0;
        }

        public List<DiscountDays> GetDiscounts(string termCode, DateTime invoiceDate)
        {
            List<DiscountDays> discountDayses = new List<DiscountDays>();
            Regex reDiscounts = new Regex(@"\d+\/\d+(,|;){0,1}\s{0,1}", RegexOptions.IgnoreCase);
            bool hasEom = HasEOM(termCode);
            var extraDays = GetExtraDiscountDays(termCode);

            // A match such as "2/10, " is trimmed to "2/10" and split into 2 and 10. A pair whose
            // numbers fail Int32 parsing is skipped.
            foreach (var disc in reDiscounts.Matches(termCode))
            {

                var discountParts = disc.ToString().Trim(' ', ';', ',').Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);
                if (discountParts != null)
                {
                    if (discountParts.Length == 2)
                    {
                        int discount;
                        int days;
                        var discountDays = new DiscountDays();
                        if (Int32.TryParse(discountParts[0], out discount) && Int32.TryParse(discountParts[1], out days))
                        {
                            discountDays.Discount = discount;
                            discountDays.Days = days;
                            // Every pair gets the same extra days and eom shift, so "2/10 15
                            // extra" ends 25 days after the anchor.
                            discountDays.Date = GetDiscountDate(invoiceDate, days, extraDays, hasEom);
                            discountDayses.Add(discountDays);
                        }
                    }
                }
            }
            return discountDayses;
        }

        private bool HasEOM(string termCode)
        {
            // Matches "eom" anywhere in the code, in any letter case.
            return termCode.IndexOf("eom", StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        private int GetNetDays(string termCode)
        {
            Regex regexNet = new Regex(@"(net|n)((\s\d+)|(\/\d+))", RegexOptions.IgnoreCase);
            Match m = regexNet.Match(termCode);
            if (m.Success == false)
            {
                return 0;
            }

            var splitPattern = m.ToString();
            char[] delimiters = new[] { ' ' };
            // "n/45" splits on '/' into "n" and "45", and "net 30" splits on a space into "net"
            // and "30".
            if (splitPattern.IndexOf("/") != -1)
            {
                delimiters = new[] { '/' };
            }
            int net = 0;
            
            var netParts = splitPattern.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            // The first part is normally the word "net" or "n", so the value usually comes from
            // the second parse.
            if (Int32.TryParse(netParts[0], out net))
            {
                return net;
            }
            if (Int32.TryParse(netParts[1], out net))
            {
                return net;
            }
            return 0;
        }

        private int GetExtraDiscountDays(string termCode)
        {
            Regex extra = new Regex(@"\d+\s(extra|ex|x)",RegexOptions.IgnoreCase);
            Match exMatch = extra.Match(termCode);
            if (exMatch.Success)
            {
                // For "10 extra" this gives "10" and "extra", so 10 is returned. Any other shape
                // returns 0.
                var exParts = exMatch.ToString().Split(new char[] {' '});
                if (exParts == null || exParts.Length != 2)
                {
                    return 0;
                }
                int exDays = 0;
                if (Int32.TryParse(exParts[0],out exDays))
                {
                    return exDays;
                }
            }
            return 0;
        }

        private DateTime GetDiscountDate(DateTime invoiceDate, int days, int extraDiscountDays, bool hasEom)
        {
            // The time of day is dropped, so the comparisons in GetDiscount work on whole calendar
            // days.
            var discountDate = new DateTime(invoiceDate.Year, invoiceDate.Month, invoiceDate.Day);;
            // From day 28 of a 30-day month the anchor becomes day 30. With eom it becomes the
            // last day of the following month instead.
            if (discountDate.Day > 25)
            {
                discountDate = MoveToNextMonth(discountDate);
                if (hasEom)
                {
                    discountDate = MoveToNextMonth(discountDate.AddDays(1));
                }
            }
            else if (discountDate.Day <= 25 && hasEom)
            {
                discountDate = MoveToNextMonth(discountDate);
            }

            discountDate = discountDate.AddDays(days + extraDiscountDays);
            return discountDate;
        }

        /// <summary>
        /// Returns the last day of the given date's own month: it steps forward one day at a time
        /// until the month changes, then steps back one day.
        /// </summary>
        private DateTime MoveToNextMonth(DateTime date)
        {
            DateTime movedDt = new DateTime(date.Year, date.Month, date.Day);
            while (movedDt.Month == date.Month)
            {
                movedDt = movedDt.AddDays(1);
            }
            movedDt = movedDt.AddDays(-1);
            return movedDt;
        }

        private DateTime CalculatePaymentDate(bool hasEom, DateTime invoiceDate, int discountDaysMax, int extraDays = 0, int net = 0)
        {
            var tentativePaymentDate = new DateTime(invoiceDate.Year, invoiceDate.Month, invoiceDate.Day); ;
            int addNo = extraDays;
            // With no net days the term falls back to 20 days plus the largest discount period, so
            // "2/10" yields 30 days.
            if (net == 0)
            {
                addNo += 20 + discountDaysMax;
            }
            else
            {
                addNo += net;
            }

            if (tentativePaymentDate.Day > 25)
            {
                tentativePaymentDate = MoveToNextMonth(tentativePaymentDate);
                if (hasEom)
                {
                    tentativePaymentDate = MoveToNextMonth(tentativePaymentDate.AddDays(1));
                }
            }
            else if (tentativePaymentDate.Day <= 25 && hasEom)
            {
                tentativePaymentDate = MoveToNextMonth(tentativePaymentDate);
            }

            // For an invoice on day 10 with "2/10 net 30" there is no month shift, so the result
            // is 30 days after the invoice date.
            tentativePaymentDate = tentativePaymentDate.AddDays(addNo);
            return tentativePaymentDate;
        }
        
    }
}
