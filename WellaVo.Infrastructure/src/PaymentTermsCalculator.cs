/*
 * Reads payment term codes such as "2/10, 1/20 net 45", "2/10 15 extra" or "n/30 eom" and turns
 * them into discount deadlines and a payment date. ValidateTerms checks the shape of a code with
 * two regular expressions. GetDiscounts, GetNetDays, GetExtraDiscountDays and HasEOM each rescan
 * the raw code for one part. GetDiscount and GetPaymentDate combine those parts, and both date
 * paths shift the invoice date to a month end in the same way before adding days.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WellaVo.Infrastructure
{
    public class PaymentTermsCalculator
    {
        public const String MustMatchWithoutExtra = @"^((\d+\/\d+(,|;){0,1}\s{0,1})*((net|n)((\s\d+)|(\/\d+))){0,1}(\seom){0,1})$";
        public const String MustMatchWithExtra = @"^((\d+\/\d+(,|;){0,1}\s{0,1})+((net|n)((\s\d+)|(\/\d+))){0,1}(\s\d+\s(extra|ex|x)){1}(\seom){0,1})$";
        public PaymentTermsCalculator()
        {
        }

        public bool ValidateTerms(string code)
        {
            // A null code throws here; blank input is rejected next.
            string trimmed = code.Trim();
            if (String.IsNullOrWhiteSpace(trimmed))
            {
                return false;
            }

            // A lone eom needs its own check, because both patterns accept eom only after
            // whitespace.
            if (String.Compare(trimmed, "eom", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            // The extra pattern needs at least one percent/days pair and exactly one "<days>
            // extra" clause, for example "2/10 15 x". The other pattern allows zero pairs, so "net
            // 30" alone passes it.
            Regex extraStartRegex = new Regex(MustMatchWithExtra, RegexOptions.IgnoreCase);
            if (extraStartRegex.Match(trimmed).Success)
            {
                return true;
            }

            Regex withoutExtaRegex = new Regex(MustMatchWithoutExtra, RegexOptions.IgnoreCase);
            return withoutExtaRegex.Match(trimmed).Success;
        }

        public DateTime GetPaymentDate(DateTime invoiceDate, string termsCode)
        {
            List<DiscountDays> discounts = GetDiscounts(termCode: termsCode, invoiceDate: invoiceDate);
            int maxDiscountDays = 0;
            // Takes the longest discount period, for example 20 for "2/10, 1/20"; it affects the
            // result only when the code has no net days.
            foreach (DiscountDays item in discounts)
            {
                if (maxDiscountDays < item.Days)
                {
                    maxDiscountDays = item.Days;
                }
            }

            bool hasEom = HasEOM(termsCode);
            int net = GetNetDays(termsCode);
            int extraDiscountDays = GetExtraDiscountDays(termsCode);
            return CalculatePaymentDate(hasEom, invoiceDate, maxDiscountDays, extraDiscountDays, net);
        }

        /// <summary>
        /// discounts keeps the order in which the pairs appear in the code. The first discount
        /// whose deadline falls on or after the given date wins, so codes are expected to list
        /// their shortest period first. Only the calendar day of the given date is compared, since
        /// discount dates are at midnight.
        /// </summary>
        public int GetDiscount(DateTime date, DateTime invoiceDate, string termCode)
        {
            List<DiscountDays> discounts = GetDiscounts(termCode, invoiceDate);
            if (discounts.Count == 0)
            {
                return 0;
            }

            var extraDays = GetExtraDiscountDays(termCode);
            var hasEOM = HasEOM(termCode);
            foreach (DiscountDays dis in discounts)
            {
                if (dis.Date >= date.Date)
                {
                    return dis.Discount;
                }
            }

            return 0;
        }

        public List<DiscountDays> GetDiscounts(string termCode, DateTime invoiceDate)
        {
            List<DiscountDays> result = new List<DiscountDays>();
            // Each match is one percent/days pair plus an optional comma or semicolon and one
            // whitespace character, for example "2/10, ". The Trim below strips those before the
            // split on the slash.
            Regex regularExpression = new Regex("\\d+\\/\\d+(,|;){0,1}\\s{0,1}", RegexOptions.IgnoreCase);
            bool hassEOM = HasEOM(termCode);
            int extraDays = GetExtraDiscountDays(termCode);
            foreach (object match in regularExpression.Matches(termCode))
            {
                var discountDays = match.ToString().Trim(' ', ';', ',').Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (discountDays != null && discountDays.Length == 2)
                {
                    int discount;
                    int days;
                    DiscountDays disDay = new DiscountDays();
                    // A number too large for int fails TryParse, and that pair is then dropped
                    // silently.
                    if (int.TryParse(discountDays[0], out discount) && int.TryParse(discountDays[1], out days))
                    {
                        disDay.Discount = discount;
                        disDay.Days = days;
                        disDay.Date = GetDiscountDate(invoiceDate, days, extraDays, hassEOM);
                        result.Add(disDay);
                    }
                }
            }

            return result;
        }

        public int GetNetDays(string termCode)
        {
            Regex regularExpression = new Regex("(net|n)((\\s\\d+)|(\\/\\d+))", RegexOptions.IgnoreCase);
            var match = regularExpression.Match(termCode);
            if (!match.Success)
            {
                // 0 means no net term, and CalculatePaymentDate then uses the discount-based
                // period instead.
                return 0;
            }

            // "net 30" splits on the space into net and 30, and "n/45" splits on the slash into n
            // and 45. The first piece is never numeric, so the number comes from the second.
            var data = match.ToString();
            var separator = new char[] { ' ' };
            if (data.IndexOf("/") != -1)
            {
                separator = new char[] { '/' };
            }

            int days = 0;
            var value = data.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            if (int.TryParse(value[0], out days))
            {
                return days;
            }
            else if (int.TryParse(value[1], out days))
            {
                return days;
            }

            return 0;
        }

        private bool HasEOM(string termCode)
        {
            return !(termCode.IndexOf("eom", System.StringComparison.InvariantCultureIgnoreCase) == -1);
        }

        private int GetExtraDiscountDays(string termCode)
        {
            Regex regularExpression = new Regex("\\d+\\s(extra|ex|x)", RegexOptions.IgnoreCase);
            var match = regularExpression.Match(termCode);
            if (match.Success)
            {
                var data = match.ToString();
                // Splits only on a space, so a tab between the number and the word, which \s also
                // matches, leaves one piece and gives 0.
                var value = data.Split(new char[] { ' ' });
                if (value == null || value.Length != 2)
                {
                    return 0;
                }

                int days = 0;

                if (int.TryParse(value[0], out days))
                {
                    return days;
                }
            }

            return 0;
        }

        private DateTime GetDiscountDate(DateTime invoiceDate, int days, int extraDiscountDays, bool hasEom)
        {
            // Rebuilding the date from year, month and day drops any time of day. Trace for
            // invoice 27 January with 10 days and no eom: day 27 is past 25, so the date moves to
            // 31 January and the result is 10 February. For invoice 10 January with eom, the date
            // moves to 31 January and the result is 10 February; without eom the result is 20
            // January.
            DateTime result = new DateTime(invoiceDate.Year, invoiceDate.Month, invoiceDate.Day);
            if (result.Day > 25)
            {
                result = MoveToNextMonth(result);
                if (hasEom)
                {
                    // Step into the following month and take its last day. For example, 31
                    // January becomes 28 or 29 February, and 28 February becomes 31 March.
                    result = MoveToNextMonth(result.AddDays(1));
                }
            }
            else if (result.Day <= 25 && hasEom)
            {
                result = MoveToNextMonth(result);
            }

            result = result.AddDays(days + extraDiscountDays);
            return result;
        }

        private DateTime MoveToNextMonth(DateTime date)
        {
            // Walks forward one day at a time until the month changes, then steps back one day,
            // which gives the last day of the date's own month; for example, 10 February 2024
            // gives 29 February 2024.
            DateTime result = new DateTime(date.Year, date.Month, date.Day);
            while (result.Month == date.Month)
            {
                result = result.AddDays(1);
            }

            result = result.AddDays(-1);
            return result;
        }

        private DateTime CalculatePaymentDate(bool hasEom, DateTime invoiceDate, int discountDaysMax, int extraDays = 0, int net = 0)
        {
            DateTime result = new DateTime(invoiceDate.Year, invoiceDate.Month, invoiceDate.Day);
            int calculate = extraDays;
            // With no net days, the period is the extra days + 20 + the longest discount period;
            // for example, "2/10" invoiced on 5 March gives 30 days and a result of 4 April. With
            // net days, the discount periods are ignored and the net days plus the extra days are
            // used.
            if (net == 0)
            {
                calculate = calculate + 20 + discountDaysMax;
            }
            else
            {
                calculate = calculate + net;
            }

            // Uses the same month-end shift as GetDiscountDate, so the discount deadlines and the
            // payment date count from the same base day.
            if (result.Day > 25)
            {
                result = MoveToNextMonth(result);
                if (hasEom)
                {
                    result = MoveToNextMonth(result.AddDays(1));
                }
            }
            else if (result.Day <= 25 && hasEom)
            {
                result = MoveToNextMonth(result);
            }

            result = result.AddDays(calculate);
            return result;
        }
    }
}
